/*
 * Moves the instructions panel aside while the credits or language panel is open, and back when
 * that panel closes. The two flags record which panel is open, so switching straight from one to
 * the other keeps this panel out and does not bounce it back in.
 */
using UnityEngine;
public class InstructionsMenu : SmoothTransition {

	bool creditsIn;
	bool languageIn;

	void OnEnable ()
	{
		CreditsButton.OnButtonPressed += OnCreditsButton;
		LanguageButton.OnButtonPressed += OnLanguageButton;
		SettingsButton.OnButtonPressed += OnSettingsButton;
	}
	
	void OnDisable ()
	{
		CreditsButton.OnButtonPressed -= OnCreditsButton;
		LanguageButton.OnButtonPressed -= OnLanguageButton;
		SettingsButton.OnButtonPressed -= OnSettingsButton;
	}
	
	void OnCreditsButton ()
	{
		if (creditsIn) {
			creditsIn = false;
			TransitionIn ();
		} else {
			creditsIn = true;
			languageIn = false;
			TransitionOut ();
		}
	}
	
	void OnLanguageButton ()
	{
		if (languageIn) {
			languageIn = false;
			TransitionIn ();
		} else {
			languageIn = true;
			creditsIn = false;
			TransitionOut ();
		}
	}
	
	/// <summary>
	/// A settings press always brings the panel back in and clears both flags, matching the side
	/// panels, which leave on settings.
	/// </summary>
	void OnSettingsButton ()
	{
		creditsIn = false;
		languageIn = false;
		TransitionIn ();
	}
}
