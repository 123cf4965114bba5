/*
 * Toggles sound effects, storing the choice under the SoundEffects preference (1 on, 0 off,
 * default on). It swaps the button material to match and passes the new state to
 * OnSoundButtonPressed listeners.
 */
using UnityEngine;
using Prime31;

public class SoundEffectsButton : MonoBehaviour {

	[SerializeField]
	Material SoundEffectsOn;
	[SerializeField]
	Material SoundEffectsOff;
	
	public delegate void PressedAction (bool isOn);
	public static event PressedAction OnSoundButtonPressed;

	bool isActive;
	MeshRenderer myMeshRenderer;

	void Awake ()
	{
		myMeshRenderer = GetComponent<MeshRenderer>();
		// Sets the global listener volume to full on every Awake, whatever the stored choice is.
		AudioListener.volume = 1f;
		isActive = P31Prefs.GetInt ("SoundEffects", 1) == 1;
		if (isActive)
			myMeshRenderer.material = SoundEffectsOn;
		else
			myMeshRenderer.material = SoundEffectsOff;
	}

	public void ButtonPress ()
	{
		if (isActive) {
			isActive = false;
			myMeshRenderer.material = SoundEffectsOff;
			P31Prefs.SetInt ("SoundEffects", 0);
		} else {
			isActive = true;
			myMeshRenderer.material = SoundEffectsOn;
			P31Prefs.SetInt ("SoundEffects", 1);
		}
		
		if (OnSoundButtonPressed != null)
			OnSoundButtonPressed (isActive);
	}
}
