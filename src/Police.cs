/*
 * Police variant of the AI driver that starts at its slowest speed. When the player goes inactive,
 * it drives straight to the player's spot over two seconds and then raises OnReachDeadPlayer. If
 * the player resumes first, the drive is cancelled.
 */
using UnityEngine;
using System.Collections;

public class Police : AIDriver 
{
	public delegate void DefaultAction ();
	public static event DefaultAction OnReachDeadPlayer;

	protected override void PlayerInactive ()
	{
		base.PlayerInactive ();
		StartCoroutine (TransitionToPlayer ());
	}
	
	protected override void PlayerActive ()
	{
		base.PlayerActive ();
		StopAllCoroutines ();
	}
	
	protected override void OnTransitionIn ()
	{
		drivingSpeed = MinSpeed;
		isPlayerActive = true;
	}
	
	private IEnumerator TransitionToPlayer ()
	{
		// Grows by 0.5 per second, so the lerp takes two seconds. The target is the player
		// position captured here and does not follow later player movement.
		float transitionValue = 0;
		Vector3 policePosition = position;
		Vector3 playerPosition = player.transform.position;
		transform.LookAt (playerPosition);
		eulerAngles = transform.eulerAngles;
		// Only the yaw from LookAt is kept.
		eulerAngles.x = 0;
		eulerAngles.z = 0;
		transform.eulerAngles = eulerAngles;

		while (transitionValue < 1)
		{
			CheckGround ();

			transitionValue+= Time.deltaTime * 0.5f;
			position = Vector3.Lerp (policePosition, playerPosition, transitionValue);
			transform.position = position;
			yield return null;
		}
		
		if (OnReachDeadPlayer != null)
			OnReachDeadPlayer ();
	}
}
