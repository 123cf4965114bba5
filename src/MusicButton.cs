/*
 * Toggles background music, storing the choice under the IsMusicOn preference (1 on, 0 off,
 * default on). Tinting covers both the button mesh and its label, and the label gets a localized
 * caption. Listeners of OnMusicButtonPressed receive the new state. UpdateText reapplies the
 * visuals, and it also runs on every localization change, so the caption follows the current
 * language.
 */
using UnityEngine;
using Prime31;
using TMPro;
using I2.Loc;

public class MusicButton : MonoBehaviour {

	public delegate void PressedAction (bool isOn);
	public static event PressedAction OnMusicButtonPressed;

	bool isActive;
	MeshRenderer myMeshRenderer;
	Color OnColor;
	Color OffColor;
	[SerializeField]
	TextMeshPro Label;

	void OnEnable () {
		LocalizationManager.OnLocalizeEvent += UpdateText;
	}

	void OnDisable () {
		LocalizationManager.OnLocalizeEvent -= UpdateText;
	}

	void Awake ()
	{
		myMeshRenderer = GetComponent<MeshRenderer>();
		isActive = P31Prefs.GetInt ("IsMusicOn", 1) == 1;
		// The material's starting colour becomes the on colour, so it is captured before any tint
		// is applied. The off colour is a fixed dark grey.
		OnColor = myMeshRenderer.material.color;
		OffColor = new Color (0.25f, 0.25f, 0.25f);
		UpdateText ();
	}

	void UpdateText ()
	{
		// Fetches the renderer if it has not been cached yet, so the visuals can still be
		// reapplied.
		if (myMeshRenderer == null) {
			myMeshRenderer = GetComponent<MeshRenderer>();
		}
		if (isActive) {
			myMeshRenderer.material.color = OnColor;
			Label.color = OnColor;
			Label.text = ScriptLocalization.Settings_Menu.Music_On;
		}
		else {
			myMeshRenderer.material.color = OffColor;
			Label.color = OffColor;
			Label.text = ScriptLocalization.Settings_Menu.Music_Off;
		}
	}
	
	public void ButtonPress ()
	{
		if (isActive) {
			isActive = false;
			myMeshRenderer.material.color = OffColor;
			P31Prefs.SetInt ("IsMusicOn", 0);
			Label.color = OffColor;
			Label.text = ScriptLocalization.Settings_Menu.Music_Off;
		} else {
			isActive = true;
			myMeshRenderer.material.color = OnColor;
			P31Prefs.SetInt ("IsMusicOn", 1);
			Label.color = OnColor;
			Label.text = ScriptLocalization.Settings_Menu.Music_On;
		}
		
		// Listeners get the state after the toggle, where true means music is now on.
		if (OnMusicButtonPressed != null)
			OnMusicButtonPressed (isActive);
	}
}
