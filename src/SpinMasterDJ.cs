/*
 * Keeps one persistent music player that switches between intro, gameplay and game-over tracks in
 * response to game events, fading with coroutines. The volume field holds the target level, 0 or
 * 1, taken from the saved IsMusicOn preference or the music button; fades rise to it and fall to
 * zero. Switching tracks calls StopAllCoroutines first, so a new switch cancels unfinished fades,
 * and the game-over track cuts in without a fade.
 */
using UnityEngine;
using System.Collections;

public class SpinMasterDJ : MonoBehaviour
{
	private static SpinMasterDJ instance;
	public static SpinMasterDJ Instance { get { return instance; } }

	public enum Song{Intro, Gameplay, GameOver};
	private Song currentSong;
	public Song CurrentSong { get { return currentSong; } }

	public AudioSource Intro;
	public AudioSource Gameplay;
	public AudioSource Wasted;

	float volume;
	
	//---------------------------------------------------------------
	
	void Awake ()
	{
		// A later copy destroys its own object, so the static Instance stays the first one.
		if(instance == null)
		{
			instance = this;
		}
		else
		{
			Destroy(gameObject);
			return;
		}
		// DontDestroyOnLoad works only on root objects, so a parented player is kept only for its
		// own scene.
		if(transform.parent == null)
		{
			DontDestroyOnLoad(transform.gameObject);
		}

		// volume is still 0 at this point, so the intro fade-in ends at once; Start then applies
		// the stored volume directly.
		PlayIntro();

		if(Prime31.P31Prefs.GetInt("IsMusicOn", 1) != 1)
		{
			volume = 0;
		}
		else
		{
			volume = 1;
		}
	}
	void OnEnable ()
	{
		StartGame.OnAssignGameplayMusic += PlayGameplayMusic;
		EnergyBar.OnCrashDepleted += PlayGameOverMusic;
		EnergyBar.OnEnergyDepleted += PlayGameOverMusic;
		EnergyBar.OnAnotherLife += ResumeGameplayMusic;
		LoadShoppingMusic.OnAssignShoppingMusic += PlayGameplayMusic;
		MusicButton.OnMusicButtonPressed += OnMusicButton;

		LoadingBar.OnFinishedLoading += PlayIntro;
	}

	void OnDisable ()
	{
		StartGame.OnAssignGameplayMusic -= PlayGameplayMusic;
		EnergyBar.OnCrashDepleted -= PlayGameOverMusic;
		EnergyBar.OnEnergyDepleted -= PlayGameOverMusic;
		EnergyBar.OnAnotherLife -= ResumeGameplayMusic;
		LoadShoppingMusic.OnAssignShoppingMusic -= PlayGameplayMusic;
		MusicButton.OnMusicButtonPressed -= OnMusicButton;

		LoadingBar.OnFinishedLoading -= PlayIntro;
	}

	void Start ()
	{
		currentSong = Song.Intro;

		Intro.volume = volume;
		Gameplay.volume = 0;
		Wasted.volume = 0;
	}

	void OnMusicButton (bool isOn)
	{
		// Stops running fades so they cannot pull the volumes away from the direct settings below.
		StopAllCoroutines();

		if(isOn)
		{
			volume = 1;
		}
		else
		{
			volume = 0;
		}

		if(isOn)
		{
			switch(currentSong)
			{
			case Song.Intro 	: Intro.volume = 1; break;
			case Song.Gameplay 	: Gameplay.volume = 1; break;
			case Song.GameOver 	: Wasted.volume = 1; break;
			}
		}
		else
		{
			Intro.volume = 0;
			Gameplay.volume = 0;
			Wasted.volume = 0;
		}
	}

	public void TurnOffMusic ()
	{
		OnMusicButton(false);
	}

	public void TurnOnMusic ()
	{
		// Restores the saved preference, which counts as on when none is stored.
		OnMusicButton(Prime31.P31Prefs.GetInt("IsMusicOn", 1) == 1);
	}

	//---------------------------------------------------------------

	public void PlayIntro ()
	{
		currentSong = Song.Intro;
		Intro.Play();
		StopAllCoroutines();
		StartCoroutine(FadeIn(Intro));
		StartCoroutine(FadeOut(Gameplay));
		StartCoroutine(FadeOut(Wasted));
	}

	public void PlayGameplayMusic (AudioClip music)
	{
		currentSong = Song.Gameplay;
		Gameplay.clip = music;
		Gameplay.Play();
		StopAllCoroutines();
		StartCoroutine(FadeIn(Gameplay));
		StartCoroutine(FadeOut(Wasted));
		StartCoroutine(FadeOut(Intro));
	}

	public void PlayGameplayMusic ()
	{
		currentSong = Song.Gameplay;
		Gameplay.Play();
		StopAllCoroutines();
		StartCoroutine(FadeIn(Gameplay));
		StartCoroutine(FadeOut(Wasted));
		StartCoroutine(FadeOut(Intro));
	}

	public void ResumeGameplayMusic ()
	{
		currentSong = Song.Gameplay;
		StopAllCoroutines();
		StartCoroutine(FadeIn(Gameplay));
		StartCoroutine(FadeOut(Wasted));
		StartCoroutine(FadeOut(Intro));
	}

	public void PlayGameOverMusic ()
	{
		currentSong = Song.GameOver;
		Wasted.Play();
		// Game-over music starts straight at the target volume with no fade, and the other tracks
		// are silenced at once.
		Wasted.volume = volume;
		Intro.volume = 0;
		Gameplay.volume = 0;
		StopAllCoroutines();
	}

	//---------------------------------------------------------------

	IEnumerator FadeOut (AudioSource source)
	{
		// The quarter-second delay lets the new track begin fading in first; the volume then falls
		// by 1 per second, so a full fade takes one second after the delay.
		yield return new WaitForSeconds(0.25f);
		while(source.volume > 0)
		{
			source.volume = source.volume - Time.deltaTime;
			yield return null;
		}
		source.volume = 0;
	}

	IEnumerator FadeIn (AudioSource source)
	{
		while(source.volume < volume)
		{
			// Rises 4 per second, so 0 to 1 takes about a quarter second; any overshoot is set
			// back to volume after the loop.
			source.volume = source.volume + (Time.deltaTime * 4f);
			yield return null;
		}
		source.volume = volume;
	}
}
