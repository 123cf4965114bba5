/*
 * Keeps its object alive across scene loads and destroys it as soon as its AudioSource is no
 * longer playing.
 */
using UnityEngine;

public class AudioSourceDontDestroy : MonoBehaviour 
{
	AudioSource myAudioSource;

	private void Awake ()
	{	
		DontDestroyOnLoad (gameObject);
		myAudioSource = GetComponent<AudioSource> ();
	}
	
	private void Update ()
	{
		if (!myAudioSource.isPlaying)
			Destroy (gameObject);
	}

}
