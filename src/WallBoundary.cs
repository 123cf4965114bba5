/*
 * Gives this boundary a translucent colour. It shows the boundary's renderer for 0.2 seconds each
 * time any trigger enters it.
 */
using System.Collections;
using UnityEngine;

public class WallBoundary : MonoBehaviour
{
	private Renderer myRenderer;
	private Color color;

	void Awake()
	{
		myRenderer = GetComponent<Renderer>();
		color = new Color(0.85f, 0.16f, 0.0f, 0.39f);
		myRenderer.material.color = color;
	}

	void OnTriggerEnter()
	{
		// Overlapping entries each start their own coroutine, so the earliest one to finish hides
		// the renderer.
		StartCoroutine(FlashBoundary());
	}

	IEnumerator FlashBoundary()
	{
		myRenderer.enabled = true;
		yield return new WaitForSeconds(0.2f);
		myRenderer.enabled = false;
	}
}
