/*
 * Slides the credits panel in and out. Each credits press toggles it, while a language or settings
 * press only sends it out if it is showing, so just one side panel is on screen at a time.
 */
using UnityEngine;
public class CreditsScreen : SmoothTransition {

	bool transitionIn;
	
	void OnEnable ()
	{
		// Parks the panel at its out position on every enable, so the toggle flag and the actual
		// position start out matching.
		transitionIn = false;
		transform.localPosition = TransitionOutDestination;
		CreditsButton.OnButtonPressed += OnCreditsButton;
		LanguageButton.OnButtonPressed += OnExitButton;
		SettingsButton.OnButtonPressed += OnExitButton;
	}
	
	void OnDisable ()
	{
		CreditsButton.OnButtonPressed -= OnCreditsButton;
		LanguageButton.OnButtonPressed -= OnExitButton;
		SettingsButton.OnButtonPressed -= OnExitButton;
	}
	
	void OnCreditsButton ()
	{
		transitionIn = !transitionIn;
		if (transitionIn)
			TransitionIn ();
		else
			TransitionOut ();
	}
	
	void OnExitButton ()
	{
		if (transitionIn) {
			transitionIn = false;
			TransitionOut ();
		}
	}
}
