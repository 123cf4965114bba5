/*
 * Settings panel that starts hidden at its out position on each enable and toggles in or out on
 * every settings press.
 */
using UnityEngine;
public class SettingsMenu : SmoothTransition {

	bool transitionIn;
	
	void OnEnable ()
	{
		transitionIn = false;
		transform.localPosition = TransitionOutDestination;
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
