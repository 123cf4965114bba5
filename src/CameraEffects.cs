/*
 * Drives three camera effects from gameplay events: a short rotation shake, a smooth change of
 * orthographic size, and a grayscale filter for game over and another life. Event handlers only
 * set state (shake parameters, zoom state and target size), and Update applies the shake each
 * frame and steps the zoom state machine. A shake slows Time.timeScale to 0.15 and puts it back to
 * 1 when the shake ends, so shake timing runs on unscaled time. A zoom in stops in the Zoom state
 * and holds there until a zoom out returns to the size read in Awake.
 */
using UnityEngine;
using System.Collections;
using UnityStandardAssets.ImageEffects;


public class CameraEffects : MonoBehaviour
{
	/// <summary>
	/// None and Zoom do nothing in Update; ZoomIn moves to Zoom on arrival and ZoomOut moves to
	/// None.
	/// </summary>
	private enum CameraZoomState { None, ZoomIn, Zoom, ZoomOut }
	CameraZoomState cameraState;

	//---------------------------

	const float cameraZoomSlideSpeed = 3f; 

	Camera myCamera;
	
	float currentOrthoSize;
	float destinationOrthoSize;
	float originalOrthoSize;

	bool shaking;
	float shakeMagnitude;
	float shakeDuration;
	float shakeTimer;
	Vector3 shakeOffset, originalAngle;
	Grayscale myGrayscale;
	
	//---------------------------

	void OnEnable ()
	{
		CitizenMovement.OnCrash += ShakeCitizen;
		Scooter.OnCrash += ShakeScooter;
		SidewalkAccessory.OnCrash += ShakeSidewalkAccessory;
		DestinationBox.OnDestinationReached += ZoomIn;
		Player.OnFinishedDelivery += ZoomOut;
		Player.OnBoundaryCrash += ShakeBoundary;

		StartGame.OnTransitionIn += StartGameAction;
		EnergyBar.OnCrashDepleted += GameOver;
		EnergyBar.OnEnergyDepleted += GameOver;
		EnergyBar.OnAnotherLife += AnotherLife;
	}

	//---------------------------

	void OnDisable ()
	{
		CitizenMovement.OnCrash -= ShakeCitizen;
		Scooter.OnCrash -= ShakeScooter;
		SidewalkAccessory.OnCrash -= ShakeSidewalkAccessory;
		DestinationBox.OnDestinationReached -= ZoomIn;
		Player.OnFinishedDelivery -= ZoomOut;
		Player.OnBoundaryCrash -= ShakeBoundary;

		StartGame.OnTransitionIn -= StartGameAction;
		EnergyBar.OnCrashDepleted -= GameOver;
		EnergyBar.OnEnergyDepleted -= GameOver;
		EnergyBar.OnAnotherLife -= AnotherLife;
	}

	//---------------------------

	void ZoomIn (Vector3 zoomPosition)
	{
		// The target orthographic size passed here is the constant 3.
		ActivateZoomIn(cameraZoomSlideSpeed);
	}

	void StartGameAction ()
	{
		myGrayscale.enabled = false;
		Shake(1, 0.3f);
	}

	void GameOver ()
	{
		// Grayscale is switched on one frame later through the coroutine, while the zoom starts
		// now.
		StartCoroutine(EnableGrayscale());
		ActivateZoomIn(cameraZoomSlideSpeed);
	}

	IEnumerator EnableGrayscale ()
	{
		yield return null;
		myGrayscale.enabled = true;
	}

	void AnotherLife ()
	{
		myGrayscale.enabled = false;
		ActivateZoomOut();
	}

	void ZoomOut ()
	{
		ActivateZoomOut();
	}

	void ShakeCitizen ()
	{
		Shake(0.75f, 0.15f);
	}

	void ShakeScooter ()
	{
		Shake(1f, 0.15f);
	}

	void ShakeSidewalkAccessory ()
	{
		Shake(1.4f, 0.15f);
	}

	void ShakeBoundary ()
	{
		Shake(1.6f, 0.3f);
	}

	//---------------------------

	public void Shake (float magnitude, float duration)
	{
		// Overlapping shakes restart the timer and take the newest magnitude and duration.
		Time.timeScale = 0.15f;
		shaking = true;
		shakeMagnitude = magnitude;
		shakeDuration = duration;
		shakeTimer = 0;
	}

	public void ActivateZoomIn (float orthoSize)
	{
		cameraState = CameraZoomState.ZoomIn;
		destinationOrthoSize = orthoSize;
	}
	
	public void ActivateZoomOut ()
	{
		cameraState = CameraZoomState.ZoomOut;
		destinationOrthoSize = originalOrthoSize;
	}

	//---------------------------

	void Awake ()
	{
		myCamera = GetComponent<Camera>();
		originalAngle = transform.localEulerAngles;

		cameraState = CameraZoomState.None;
		myGrayscale = GetComponent<Grayscale>();
		currentOrthoSize = myCamera.orthographicSize;
		destinationOrthoSize = 2;
		originalOrthoSize = currentOrthoSize;
	}
	
	void Update () 
	{
		UpdateCameraShake();
		UpdateCameraZoom();
	}
	
	//---------------------------

	void UpdateCameraShake ()
	{
		if(shaking)
		{
			// Unscaled time keeps the shake length the same even though timeScale is slowed.
			shakeTimer += Time.unscaledDeltaTime;
			if(shakeTimer >= shakeDuration)
			{
				shaking = false;
				shakeTimer = shakeDuration;
				Time.timeScale = 1;
			}

			//x = 1-(t/d)^2

			var i = shakeTimer / shakeDuration;
			// Damping falls from full magnitude to zero: with magnitude 1 and duration 0.3, at
			// 0.15 s i is 0.5 and each axis is offset by plus or minus 0.75 degrees.
			var damper = shakeMagnitude * (1 - (i * i));

			shakeOffset = new Vector3(RandomSign(), RandomSign(), RandomSign()) * damper;

			// Resetting to the original angle first keeps offsets from adding up across frames.
			transform.localEulerAngles = originalAngle;
			transform.localEulerAngles += shakeOffset;
		}
		else
		{
			transform.localEulerAngles = originalAngle;
		}
	}

	void UpdateCameraZoom ()
	{	
		switch(cameraState)
		{
		case CameraZoomState.None 	: break;
		case CameraZoomState.ZoomIn	: UpdateZoomIn(); break;
		case CameraZoomState.ZoomOut: UpdateZoomOut(); break;
		case CameraZoomState.Zoom 	: break;
		}
	}

	void UpdateZoomIn ()
	{
		float distanceAway = (destinationOrthoSize - currentOrthoSize);
		// Each frame covers a share of the remaining distance, so the steps shrink as the size
		// nears the target.
		currentOrthoSize += (distanceAway * cameraZoomSlideSpeed) * Time.smoothDeltaTime;

		// Within 0.1 of the target the size snaps to it; the check uses the distance measured
		// before this frame's step.
		if(Mathf.Abs(distanceAway) <= .1f)
		{
			currentOrthoSize = destinationOrthoSize;
			ActivateZoom();
		}
		
		myCamera.orthographicSize = currentOrthoSize;
	}

	void UpdateZoomOut ()
	{
		float distanceAway = (destinationOrthoSize - currentOrthoSize);
		currentOrthoSize += (distanceAway * cameraZoomSlideSpeed) * Time.smoothDeltaTime;

		if(Mathf.Abs(distanceAway) <= .1f)
		{
			currentOrthoSize = destinationOrthoSize;
			cameraState = CameraZoomState.None;
		}
		
		myCamera.orthographicSize = currentOrthoSize;
	}

	void ActivateZoom ()
	{
		cameraState = CameraZoomState.Zoom;
	}

	float RandomSign ()
	{
		if(Random.Range(0,2) == 0){
			return 1f;
		}else{
			return -1f;
		}
	}
}
