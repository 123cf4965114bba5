/*
 * Styles the share button from the stored AllowRecording flag. At 0 it uses the share material and
 * the Screenshot label; otherwise it uses the record material with a Record or Recording label in
 * a matching colour. The text is refreshed whenever localization changes. A press raises
 * OnShareButton and then re-labels the button unless it shows the Screenshot text.
 */
using UnityEngine;
using TMPro;

public class ShareButton : MonoBehaviour
{
	public delegate void DefaultAction ();
	public static event DefaultAction OnShareButton;

	private Renderer myRenderer;

	[SerializeField]
	private Material RecordMaterial;

	[SerializeField]
	private Material ShareMaterial;

	[SerializeField]
	private TextMeshPro MyText;

	private Color notRecording;
	private Color recording;

	void Awake ()
	{
		myRenderer = GetComponent<Renderer>();
		notRecording = new Color(0.25f, 0.53f, 0.99f);
		recording = new Color(0.88f, 0.00f, 0.34f);
	}

	void OnEnable ()
	{
		I2.Loc.LocalizationManager.OnLocalizeEvent += AssignText;
		AssignText();
		// The first AssignText runs before deactivation, so the button starts hidden with its look
		// already set.
		gameObject.SetActive(false);
	}

	void OnDisable ()
	{
		I2.Loc.LocalizationManager.OnLocalizeEvent -= AssignText;
	}

	private void AssignText ()
	{
		if (myRenderer == null)
		{
			myRenderer = GetComponent<Renderer>();
		}

		if (Prime31.P31Prefs.GetInt("AllowRecording", 0) == 0)
		{
			myRenderer.material = ShareMaterial;
			MyText.text = I2.Loc.ScriptLocalization.Main_Menu.Screenshot;
		}
		else
		{
			myRenderer.material = RecordMaterial;
			AssignButton();
		}
	}

	private void RecordingFailedToStopEvent(string error)
	{
		myRenderer.material = ShareMaterial;
		MyText.text = I2.Loc.ScriptLocalization.Main_Menu.Screenshot;
	}

	private void ButtonPress ()
	{
		if (OnShareButton != null)
		{
			OnShareButton();
		}

		// Comparing against the current localized Screenshot text shows whether the button is in
		// share mode; in that mode the label is left unchanged.
		if (MyText.text != I2.Loc.ScriptLocalization.Main_Menu.Screenshot)
		{
			AssignButton();
		}
	}

	private void AssignButton ()
	{
		if (Prime31.P31Prefs.GetInt("AllowRecording", 0) == 0)
		{
			MyText.text = I2.Loc.ScriptLocalization.Main_Menu.Record;
			MyText.color = notRecording;
			myRenderer.material.color = notRecording;
		}
		else
		{
			MyText.text = I2.Loc.ScriptLocalization.Main_Menu.Recording___;
			MyText.color = recording;
			myRenderer.material.color = recording;
		}
	}
}
