/*
 * Base for sliding menu panels. Subclasses call TransitionIn or TransitionOut, which move the
 * local position toward a destination set in the inspector over several frames. Starting any
 * transition cancels the running one, so the latest call wins and its motion continues from the
 * current position.
 */
using UnityEngine;
using System.Collections;
public class SmoothTransition : MonoBehaviour {
	const float transitionSpeed = 10f;

	[SerializeField]
	protected Vector3 TransitionInDestination;
	[SerializeField]
	protected Vector3 TransitionOutDestination;

	protected void TransitionIn ()
	{
		TransitionToDestination (TransitionInDestination);
	}
	
	protected void TransitionOut ()
	{
		TransitionToDestination (TransitionOutDestination);
	}

	protected void TransitionToDestination (Vector3 destination)
	{
		// Stops every coroutine on this component, including any that a subclass started.
		StopAllCoroutines ();
		StartCoroutine (TransitionToDestinationRoutine (destination));
	}
	
	IEnumerator TransitionToDestinationRoutine (Vector3 destination)
	{
		Vector3 localPosition = transform.localPosition;
		Vector3 destinationPosition = destination;
		Vector3 distanceToDestination = destinationPosition - localPosition;
		while (distanceToDestination.sqrMagnitude > 0.01f) {
			// Covers 10 × deltaTime of the remaining gap per frame, which eases out; from 5 units
			// away at 0.02 s per frame, the first step moves 1 unit. The loop stops within 0.1
			// units, and the code after it snaps to the target.
			localPosition += distanceToDestination * transitionSpeed * Time.deltaTime;
			transform.localPosition = localPosition;
			distanceToDestination = destinationPosition - localPosition;
			yield return null;
		}
		localPosition = destinationPosition;
		transform.localPosition = localPosition;
	}
}
