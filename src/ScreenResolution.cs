/*
 * Keeps the first instance and destroys later copies, keeps that instance across scenes when it
 * has no parent, and sets the target frame rate to 60.
 */
using UnityEngine;

public class ScreenResolution : MonoBehaviour
{
	private static ScreenResolution Singleton;

	void Awake ()
	{
		if (Singleton != null)
		{
			Destroy(gameObject);
			return;
		}
		Singleton = this;
		if (transform.parent == null)
		{
			DontDestroyOnLoad(gameObject);
		}
		Application.targetFrameRate = 60;
	}
}
