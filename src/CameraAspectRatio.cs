/*
 * Sets the camera's orthographic size once in Awake from its aspect ratio: 6 at 1.59 or wider,
 * otherwise 7.
 */
using UnityEngine;

public class CameraAspectRatio : MonoBehaviour
{
	Camera myCamera;

	//---------------------------

	void Awake ()
	{
		myCamera = GetComponent<Camera>();

		if(myCamera.aspect >= 1.78f)
		{
			myCamera.orthographicSize = 6;
		}
		else if(myCamera.aspect >= 1.59f)
		{
			myCamera.orthographicSize = 6;
		}
		else
		{
			myCamera.orthographicSize = 7;
		}
	}	
}
