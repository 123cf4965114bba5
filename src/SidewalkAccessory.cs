/*
 * Makes a pooled sidewalk prop react once to a hit by the player: it plays a sound, is knocked
 * away by an explosion impulse, raises the static OnCrash event and flashes the CrashFlash
 * material for 0.1 s. It disables itself after falling below y = -0.1, and OnEnable clears the
 * crash state and velocities so a reused prop starts still.
 */
using UnityEngine;
using System.Collections;

public class SidewalkAccessory : MonoBehaviour
{
	Rigidbody myRigidBody;
	bool crashed = false;
	bool isFlashing = false;
	Renderer[] myRenderers;
	Material[] myMaterials;

	public delegate void DefaultAction();
	public static event DefaultAction OnCrash;

	[SerializeField] Material CrashFlash;
    [SerializeField] AudioClip OnCrashAudioClip;

	void Awake()
	{
		myRigidBody = GetComponent<Rigidbody>();

		myRenderers = GetComponentsInChildren<Renderer>();

		myMaterials = new Material[myRenderers.Length];
	}

	void OnEnable()
	{
		this.crashed = false;
		this.isFlashing = false;

		myRigidBody.velocity = Vector3.zero;
		myRigidBody.angularVelocity = Vector3.zero;		
	}

	/// <summary>
	/// Disabling stops the Flash coroutine mid-wait, so the saved materials are put back here
	/// instead.
	/// </summary>
	void OnDisable()
	{        
		if (this.crashed && isFlashing)
		{
			for (int i = 0; i < myRenderers.Length; i++)
			{
				myRenderers[i].material = myMaterials[i];
			}
		}
	}

	void OnCollisionEnter(Collision collision)
	{        
		if (this.crashed)
		{
			return;
		}

		if (collision.collider.CompareTag("Player") || collision.collider.CompareTag("PlayerBody"))
		{            
			this.crashed = true;

            AudioManager.Instance.PlayAudioClip(OnCrashAudioClip, 1.0f, 0.6f);

			// Impulse of 12 from the contact point with radius 3, centred 3 units lower so the
			// prop is thrown upward.
			myRigidBody.AddExplosionForce(12.0f, collision.contacts[0].point, 3.0f, 3.0f, ForceMode.Impulse);

			if(OnCrash != null)
			{
				OnCrash();
			}

			StartCoroutine(Flash());
		}
	}

	void Update()
	{
		if(transform.position.y < -0.1f)
		{
			gameObject.SetActive(false);
		}
	}

	IEnumerator Flash()
	{
		this.isFlashing = true;

		for (int i = 0; i < myRenderers.Length; i++)
		{
			myMaterials[i] = myRenderers[i].material;

			myRenderers[i].material = CrashFlash;
		}

		yield return new WaitForSeconds(0.1f);

		for (int i = 0; i < myRenderers.Length; i++)
		{
			myRenderers[i].material = myMaterials[i];
		}

		this.isFlashing = false;
	}
}
