/*
 * Sets the camera's orthographic size once in Awake: 3 when the aspect ratio is 1.59 or more,
 * otherwise 3.5, so 4:3 (1.33) gets 3.5.
 */
using UnityEngine;

public class UserInterfaceAspectRatio : MonoBehaviour
{
	Camera myCamera;

	//---------------------------

	void Awake ()
	{
		myCamera = GetComponent<Camera>();

		if(myCamera.aspect >= 1.78f)
		{
			myCamera.orthographicSize = 3;
		}
		else if(myCamera.aspect >= 1.59f)
		{
			myCamera.orthographicSize = 3;
		}
		else
		{
			myCamera.orthographicSize = 3.5f;
		}
	}	
}
