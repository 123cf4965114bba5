/*
 * Forwards the player-wreck event to the AutoCam on this object so its rotation gets clamped when
 * the player is wrecked.
 */
using UnityEngine;
using UnityStandardAssets.Cameras;

public class AutoCamClamp : MonoBehaviour
{
	AutoCam myAutoCam;
	
	//---------------------------------------------------------------

	void Awake ()
	{
		// Cached once here; ClampRotation relies on an AutoCam being on the same object.
		myAutoCam = GetComponent<AutoCam>();
	}
	 
	//---------------------------------------------------------------

	void OnEnable ()
	{
		Player.OnWreckPlayer += ClampRotation;
	}

	void OnDisable ()
	{
		Player.OnWreckPlayer -= ClampRotation;
	}

	//---------------------------------------------------------------

	void ClampRotation ()
	{
		myAutoCam.ClampRotation();
	}
}
