/*
 * Deactivates its object, without destroying it, once its AudioSource stops playing.
 */
using UnityEngine;

public class AudioSourceInstance : MonoBehaviour 
{
	AudioSource myAudioSource;

	private void Awake ()
	{	
		myAudioSource = GetComponent<AudioSource> ();
	}
	
	private void Update ()
	{
		if (!myAudioSource.isPlaying)
			gameObject.SetActive (false);
	}

}
