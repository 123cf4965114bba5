/*
 * Moves the camera pivot between its starting local position and a fixed center point, and sways
 * its rotation while rotation is active. Destination reached and both energy-depleted events send
 * it to the center with rotation on. A finished delivery or another life sends it back with
 * rotation off, and the rotation then stays at its last angle. Game start turns the sway on only
 * when RotateDuringGameplay is set.
 */
using UnityEngine;
using System.Collections;


public class CameraPivot : MonoBehaviour
{
	const float transitionSpeed = 1f;

	Vector3 localPosition;
	Vector3 centerPosition;
	Vector3 originalPosition;
	Vector3 destinationPivot;

	bool isRotationActive;
	Vector3 localRotation;
	float xTimer = Mathf.PI;
    float yTimer;
	float xRotation, yRotation;
	
	[SerializeField] bool RotateDuringGameplay;

	//---------------------------

	void OnEnable ()
	{
		Player.OnStartGame += EnableRotation;
		DestinationBox.OnDestinationReached += CenterPivot;
		Player.OnFinishedDelivery += OriginalPivot;
		EnergyBar.OnCrashDepleted += CenterPivot;
		EnergyBar.OnEnergyDepleted += CenterPivot;
		EnergyBar.OnAnotherLife += OriginalPivot;
	}
	
	//---------------------------
	
	void OnDisable ()
	{
		Player.OnStartGame -= EnableRotation;
		DestinationBox.OnDestinationReached -= CenterPivot;
		Player.OnFinishedDelivery -= OriginalPivot;
		EnergyBar.OnCrashDepleted -= CenterPivot;
		EnergyBar.OnEnergyDepleted -= CenterPivot;
		EnergyBar.OnAnotherLife -= OriginalPivot;
	}

	//---------------------------

	void EnableRotation ()
	{
		if(RotateDuringGameplay)
		{
			isRotationActive = true;
		}
	}

	void CenterPivot ()
	{
		isRotationActive = true;
		destinationPivot = centerPosition;
		StartCoroutine(TransitionPivotRoutine());
	}

	/// <summary>
	/// Overload matching the destination-reached event; the position argument is ignored.
	/// </summary>
	void CenterPivot (Vector3 destinationPosition)
	{
		isRotationActive = true;
		destinationPivot = centerPosition;
		StartCoroutine(TransitionPivotRoutine());
	}

	void OriginalPivot ()
	{
		isRotationActive = false;
		destinationPivot = originalPosition;
		StartCoroutine(TransitionPivotRoutine());
	}

	//---------------------------

	IEnumerator TransitionPivotRoutine ()
	{
		var distanceAway = destinationPivot - localPosition;
		// Eases toward the destination by a share of the remaining offset each frame, then snaps
		// exactly once the squared distance is 0.001 or less.
		while(distanceAway.sqrMagnitude > 0.001f)
		{
			localPosition += distanceAway * Time.smoothDeltaTime * transitionSpeed;
			distanceAway = destinationPivot - localPosition;
			transform.localPosition = localPosition;
			yield return null;
		}
		localPosition = destinationPivot;
		transform.localPosition = localPosition;
	}

	//---------------------------

	void Start ()
	{
		localPosition = transform.localPosition;
		originalPosition = transform.localPosition;

		localRotation = transform.localEulerAngles;
		xRotation = localRotation.x;
		yRotation = localRotation.y;
		
		centerPosition = new Vector3(0, 1.5f, 0);
	}

	void Update ()
	{
		if(isRotationActive)
		{
			xTimer += Time.smoothDeltaTime * 0.2f;
			yTimer += Time.smoothDeltaTime * 0.1f;
			
			// Pitch swings between the start angle and 10 degrees above it; xTimer starting at PI
			// gives cos of -1, so it begins at the start angle. Yaw swings up to 40 degrees either
			// side.
			localRotation.x = xRotation + Mathf.Cos(xTimer)*5 + 5;
			localRotation.y = yRotation + Mathf.Sin(yTimer)*40;
			transform.localEulerAngles = localRotation;
		}
	}
}
