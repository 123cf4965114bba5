/*
 * Each physics step, once collisions are on, checks this car's bounding box against the player's
 * for overlap. A hit flashes the car, plays a sound and shows a pooled heart. It also pushes the
 * car forward at top speed and raises OnRobberHit.
 */
using UnityEngine;
using System.Collections;

public class Robbers : AIDriver 
{
	public delegate void DefaultAction ();
	public static event DefaultAction OnRobberHit;
	private Renderer[] myRenderers;
	private Material[] myMaterials;
	[SerializeField] private Material CrashFlash;
	private bool isFlashing;
	[SerializeField] private AudioClip playerHitAudioClip;
	private Collider playerCollider;

	protected override void Awake ()
	{
		base.Awake ();
		playerCollider = player.GetComponent<Collider> ();
	}

	private void FixedUpdate ()
	{
		if (!isCollisionActive)
			return;
		
		if (myCollider.bounds.Intersects (playerCollider.bounds))
		{
			// isFlashing stays true for the 0.1-second flash, so a lasting overlap counts as one
			// hit per flash.
			if (isFlashing == false)
			{
				StartCoroutine (Flash ());
				AudioManager.Instance.PlayAudioClip (playerHitAudioClip, 1, 0.6f);
				GameObject heart = ObjectPools.CurrentObjectPool.HeartPool.GetPooledObject ();
				// When the pool returns null, no heart is shown.
				if (heart != null)
				{
					heart.transform.position = transform.position+transform.up;
					heart.transform.rotation = Quaternion.Euler (0, 90, 0);
					heart.SetActive (true);
				}
				// Moves the car 1.2 units forward along its heading.
				position+= transform.forward * 1.2f;
				drivingSpeed = MaxSpeed;
				
				if (OnRobberHit != null)
					OnRobberHit ();
			}
		}
	}

	IEnumerator Flash ()
	{
		isFlashing = true;

		// Only active child renderers are collected. Their materials are saved in matching order
		// so the second loop can restore each one.
		myRenderers = GetComponentsInChildren<Renderer> (false);
		myMaterials = new Material[myRenderers.Length];
		for (int i = 0; i < myRenderers.Length; i++)
		{
			myMaterials[i] = myRenderers[i].material;
			myRenderers[i].material = CrashFlash;
		}

		yield return new WaitForSeconds (.1f);
		
		for (int j = 0; j < myRenderers.Length; j++)
		{
			myRenderers[j].material = myMaterials[j];
		}
		isFlashing = false;
	}
}
