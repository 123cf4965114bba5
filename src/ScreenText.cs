/*
 * Transient text that, on Start, slides horizontally to x = 0, holds for 2 seconds, then slides to
 * x = -25 and destroys itself about 4 seconds after starting. It is destroyed early if the energy
 * bar reports a crash or energy depletion. SetText replaces the shown string and depends on the
 * TextMeshPro cached in Awake.
 */
using UnityEngine;
using System.Collections;
using TMPro;
using I2.Loc;

public class ScreenText : MonoBehaviour {

	const float transitionSpeed = 10f;
	
	TextMeshPro textMesh;
	Vector3 localPosition;
	Vector3 destinationPosition;

	void Awake ()
	{
		textMesh = GetComponent<TextMeshPro>();
	}

	void OnEnable () {
		EnergyBar.OnCrashDepleted += RemoveFromScreen;
		EnergyBar.OnEnergyDepleted += RemoveFromScreen;
	}

	void OnDisable () {
		EnergyBar.OnCrashDepleted -= RemoveFromScreen;
		EnergyBar.OnEnergyDepleted -= RemoveFromScreen;
	}
	
	void RemoveFromScreen ()
	{
		Destroy (gameObject);
	}

	void Start ()
	{
		localPosition = transform.localPosition;
		destinationPosition = localPosition;
		destinationPosition.x = 0f;
		transform.localPosition = localPosition;
		StartCoroutine (SlideInAndOutOut ());
	}

	public void SetText (string text)
	{
		textMesh.text = text;
	}

	IEnumerator TransitionToDestination ()
	{
		Vector3 distanceToDestination = destinationPosition - localPosition;
		while (distanceToDestination.sqrMagnitude > 0.01f) {
			// Each frame covers 10 × deltaTime of the remaining gap, which gives an ease-out; at
			// 0.02 s per frame a 25-unit gap first shrinks by 5. The loop ends within 0.1 units
			// (squared 0.01), and the code after it snaps to the exact target.
			localPosition += distanceToDestination * transitionSpeed * Time.deltaTime;
			transform.localPosition = localPosition;
			distanceToDestination = destinationPosition - localPosition;
			yield return null;
		}
		localPosition = destinationPosition;
		transform.localPosition = localPosition;
	}

	IEnumerator SlideInAndOutOut ()
	{
		// Not awaited: the 2-second wait runs alongside this slide, which normally settles well
		// before the wait ends.
		StartCoroutine (TransitionToDestination ());
		yield return new WaitForSeconds (2f);
		// Both slides share the localPosition and destinationPosition fields, so the second one
		// continues from wherever the first one left the text.
		destinationPosition.x = -25f;
		StartCoroutine (TransitionToDestination ());
		yield return new WaitForSeconds (2f);
		Destroy (gameObject);
	}
}
