/*
 * Loops a touch hint forever. It shows neutral for 0.25 s, the left material tilted 15° about y
 * for 0.5 s, neutral again, then the right material tilted -15° for 0.5 s. One full cycle takes
 * 1.5 s.
 */
using UnityEngine;
using System.Collections;

public class TouchInstructions : MonoBehaviour {

	[SerializeField]
	Material TouchInstructionsNeutral;
	[SerializeField]
	Material TouchInstructionsLeft;
	[SerializeField]
	Material TouchInstructionRight;

	Renderer myRenderer;
	Vector3 localEulerAngles;

	void Start ()
	{
		myRenderer = GetComponent<Renderer>();
		// Keeps the starting x and z angles, because only y is overwritten at each step.
		localEulerAngles = transform.localEulerAngles;
		
		StartCoroutine (AnimateTouchInstructions ());
	}

	IEnumerator AnimateTouchInstructions ()
	{
		while (true) {
			myRenderer.material = TouchInstructionsNeutral;
			localEulerAngles.y = 0f;
			transform.localEulerAngles = localEulerAngles;
			yield return new WaitForSeconds (0.25f);
			
			myRenderer.material = TouchInstructionsLeft;
			localEulerAngles.y = 15f;
			transform.localEulerAngles = localEulerAngles;
			yield return new WaitForSeconds (0.5f);
			
			myRenderer.material = TouchInstructionsNeutral;
			localEulerAngles.y = 0f;
			transform.localEulerAngles = localEulerAngles;
			yield return new WaitForSeconds (0.25f);
			
			myRenderer.material = TouchInstructionRight;
			localEulerAngles.y = -15f;
			transform.localEulerAngles = localEulerAngles;
			yield return new WaitForSeconds (0.5f);
		}
	}
}
