/*
 * Keeps one persistent instance: later copies destroy themselves, and the first one survives scene
 * loads.
 */
using UnityEngine;

public class Services : MonoBehaviour
{
	private static Services Singleton;

	void Awake ()
	{
		if (Singleton != null)
		{
			Destroy(gameObject);
			return;
		}
		Singleton = this;
		DontDestroyOnLoad(gameObject);
	}
}
