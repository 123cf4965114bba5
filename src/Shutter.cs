/*
 * Flashes a white overlay with a shutter sound each time a good is delivered, then fades the
 * overlay's alpha out over the following frames.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Shutter : MonoBehaviour
{
	private Renderer myRenderer;
	private Color color;

	[SerializeField]
	private AudioClip CameraShutter;

	void OnEnable ()
	{
		Player.OnDeliveredGood += FlashScreen;
	}

	void OnDisable ()
	{
		Player.OnDeliveredGood -= FlashScreen;
	}

	void Awake ()
	{
		myRenderer = GetComponent<Renderer>();
	}

	private void FlashScreen (Vector3 position)
	{
		AudioManager.Instance.PlayAudioClip(CameraShutter, 1.0f, 0.6f);
		color = Color.white;
		StartCoroutine(FlashScreenRoutine());
	}

	private IEnumerator FlashScreenRoutine ()
	{
		while (color.a > 0.0f)
		{
			yield return new WaitForEndOfFrame();
			// Alpha drops by 4×fixedDeltaTime each frame; with a 0.02 s step that is 0.08 per
			// frame, so the fade takes about 13 frames and can end slightly below zero before the
			// final assignment.
			color.a -= Time.fixedDeltaTime * 4;
			myRenderer.material.color = color;
		}
		myRenderer.material.color = color;
	}
}
