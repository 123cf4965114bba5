/*
 * Shakes this transform whenever one of four crash events fires, or when Shake is called directly.
 * Each frame adds a random ±1 offset per axis, scaled by a magnitude that falls quadratically to
 * zero over the duration. When not shaking, it restores the position captured in Start.
 */
using UnityEngine;

public class UIShake : MonoBehaviour {

	bool shaking;
	float shakeMagnitude;
	float shakeDuration;
	float shakeTimer;
	Vector3 shakeOffset;
	Vector3 originalPosition;

	void OnEnable () {
		CitizenMovement.OnCrash += ShakeOnCrash;
		Scooter.OnCrash += ShakeOnCrash;
		SidewalkAccessory.OnCrash += ShakeOnCrash;
		Player.OnBoundaryCrash += ShakeOnCrash;
	}

	void OnDisable () {
		CitizenMovement.OnCrash -= ShakeOnCrash;
		Scooter.OnCrash -= ShakeOnCrash;
		SidewalkAccessory.OnCrash -= ShakeOnCrash;
		Player.OnBoundaryCrash -= ShakeOnCrash;
	}

	void ShakeOnCrash ()
	{
		Shake (0.1f, 0.1f);
	}
	
	public void Shake (float magnitude, float duration)
	{
		// A new call restarts the timer, even if a shake is already in progress.
		shaking = true;
		shakeMagnitude = magnitude;
		shakeDuration = duration;
		shakeTimer = 0f;
	}

	void Start ()
	{
		shaking = false;
		shakeMagnitude = 0f;
		shakeDuration = 0f;
		shakeTimer = 0f;
		originalPosition = transform.localPosition;
	}
	
	void Update ()
	{
		if (shaking) {
			// Uses unscaled time, so the shake still plays out while the game is paused or slowed.
			shakeTimer += Time.unscaledDeltaTime;
			if (shakeTimer >= shakeDuration) {
				shaking = false;
				shakeTimer = shakeDuration;
			}
			float ratio = shakeTimer / shakeDuration;
			// For example, with magnitude 0.1 and duration 0.1, halfway through the ratio is 0.5,
			// giving 0.1 × (1 − 0.25) = 0.075. At the end the ratio is 1, so the magnitude is 0.
			float mag = shakeMagnitude * (1f - ratio * ratio);
			shakeOffset = new Vector3 (RandomSign (), RandomSign (), RandomSign ()) * mag;
			// Offsets accumulate from frame to frame instead of resetting, until the idle branch
			// snaps the transform back.
			transform.localPosition += shakeOffset;
		} else {
			transform.localPosition = originalPosition;
		}
	}

	float RandomSign ()
	{
		return Random.Range (0, 2) != 0 ? 1f : -1f;
	}
}
