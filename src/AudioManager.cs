using UnityEngine;
using Prime31;

/// <summary>
/// Plays the sound effects. The first instance is kept across scene loads and any duplicate is
/// destroyed. Clips play through the scene's pooled audio sources, or through this object's own
/// source where the scene has no pool.
/// </summary>
public class AudioManager : MonoBehaviour
{
	private static AudioManager instance;
	public static AudioManager Instance { get { return instance; } }

	private AudioSource myAudioSource;
	/// <summary>
	/// Set while an ad is showing.
	/// </summary>
	private bool isDisabled;

	void Awake ()
	{
		if (instance != null)
		{
			Destroy(gameObject);
			return;
		}
		instance = this;
		DontDestroyOnLoad(gameObject);

		myAudioSource = GetComponent<AudioSource>();
		if (myAudioSource == null)
			myAudioSource = gameObject.AddComponent<AudioSource>();
	}

	/// <summary>
	/// Plays the clip at a random pitch between the two values (in either order). Nothing plays
	/// while the sound effects toggle is off or an ad is showing.
	/// </summary>
	public void PlayAudioClip (AudioClip clip, float minPitch, float maxPitch)
	{
		if (clip == null || isDisabled || P31Prefs.GetInt("SoundEffects", 1) == 0)
			return;

		AudioSource source = myAudioSource;
		// A destroyed pool compares equal to null, so a pool left over from an earlier scene is
		// skipped.
		ObjectPools pools = ObjectPools.CurrentObjectPool;
		if (pools != null && pools.AudioSourcePool != null)
		{
			GameObject pooled = pools.AudioSourcePool.GetPooledObject();
			// With every pooled source busy the clip plays on the manager's own source.
			if (pooled != null)
			{
				// Activated before playing; its AudioSourceInstance deactivates it, handing it
				// back to the pool, once playback stops.
				pooled.SetActive(true);
				source = pooled.GetComponent<AudioSource>();
			}
		}

		source.clip = clip;
		source.pitch = Random.Range(minPitch, maxPitch);
		source.Play();
	}

	public void DisableSoundEffects ()
	{
		isDisabled = true;
	}

	public void EnableSoundEffects ()
	{
		isDisabled = false;
	}
}
