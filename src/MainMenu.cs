/*
 * Main menu panel that toggles between its in and out positions on each settings press.
 */
using UnityEngine;
public class MainMenu : SmoothTransition {

	/// <summary>
	/// Starts true, so the first settings press sends the menu out.
	/// </summary>
	bool transitionIn = true;

	void OnEnable ()
	{
		SettingsButton.OnButtonPressed += OnSettingsButton;
	}
	
	void OnDisable ()
	{
		SettingsButton.OnButtonPressed -= OnSettingsButton;
	}
	
	void OnSettingsButton ()
	{
		transitionIn = !transitionIn;
		if (transitionIn)
			TransitionIn ();
		else
			TransitionOut ();
	}
}
