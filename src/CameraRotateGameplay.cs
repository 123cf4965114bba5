/*
 * Once the game starts, slowly sways the object's local rotation: pitch moves between its starting
 * value and 10 degrees above it, and yaw moves up to 40 degrees either side.
 */
using UnityEngine;

public class CameraRotateGameplay : MonoBehaviour
{
	bool isRotationActive;
	Vector3 localRotation;
	/// <summary>
	/// Starting at PI makes cos return -1, so the first pitch offset is zero.
	/// </summary>
	float xTimer = Mathf.PI;
    float yTimer;
	float xRotation, yRotation;

	//---------------------------

	void OnEnable ()
	{
		Player.OnStartGame += EnableRotation;
	}

	void OnDisable ()
	{
		Player.OnStartGame -= EnableRotation;
	}

	//--------------------------------------------------------–

	void EnableRotation ()
	{	
		isRotationActive = true;
	}

	//--------------------------------------------------------–

	void Start ()
	{
		localRotation = transform.localEulerAngles;
		xRotation = localRotation.x;
		yRotation = localRotation.y;
	}

	void Update ()
	{
		if(isRotationActive)
		{
			xTimer += Time.smoothDeltaTime * 0.2f;
			yTimer += Time.smoothDeltaTime * 0.1f;
			
			localRotation.x = xRotation + Mathf.Cos(xTimer)*5 + 5;
			localRotation.y = yRotation + Mathf.Sin(yTimer)*40;
			transform.localEulerAngles = localRotation;
		}
	}
}
