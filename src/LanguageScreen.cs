/*
 * Slides the language panel in and out. Each language press toggles it, while a credits or
 * settings press only sends it out if it is showing, so it never overlaps the credits panel.
 */
using UnityEngine;
public class LanguageScreen : SmoothTransition {

	bool transitionIn;
	
	void OnEnable ()
	{
		// Parks the panel at its out position on every enable, so the toggle flag and the actual
		// position start out matching.
		transitionIn = false;
		transform.localPosition = TransitionOutDestination;
		LanguageButton.OnButtonPressed += OnLanguageButton;
		CreditsButton.OnButtonPressed += OnExitButton;
		SettingsButton.OnButtonPressed += OnExitButton;
	}
	
	void OnDisable ()
	{
		LanguageButton.OnButtonPressed -= OnLanguageButton;
		CreditsButton.OnButtonPressed -= OnExitButton;
		SettingsButton.OnButtonPressed -= OnExitButton;
	}
	
	void OnLanguageButton ()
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
