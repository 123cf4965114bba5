/*
 * Shares the latest captured screenshot, or toggles the AllowRecording preference, when the share
 * button is pressed. It stores the path and texture sent by CaptureScreenshot. A press in the
 * Screenshot state writes the PNG to that path and opens the Android share intent. The recording
 * handlers switch between the Screenshot and Video states and show or hide the play icon;
 * RecordingStoppedEvent picks the state from the stored preference.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class ScreenshotButton : MonoBehaviour
{
	private enum ScreenshotButtonState
	{
		Screenshot,
		Video
	}

	private ScreenshotButtonState currentState;

	[SerializeField]
	private GameObject PlayIcon;

	private string screenshotPath;
	private Texture2D image;
	private Renderer myRenderer;

	private bool isPreviewAvailable = true;

	void OnEnable ()
	{
		PlayIcon.SetActive(false);
		CaptureScreenshot.OnCaptureScreenshotShareButton += AssignScreenshot;
		ShareButton.OnShareButton += ButtonPress;
		// Deactivating here runs OnDisable, so the object starts hidden.
		gameObject.SetActive(false);
	}

	void OnDisable ()
	{
		CaptureScreenshot.OnCaptureScreenshotShareButton -= AssignScreenshot;
		ShareButton.OnShareButton -= ButtonPress;
	}

	private void AssignScreenshot (string imagePath, Texture2D tex)
	{
		screenshotPath = imagePath;
		image = tex;
	}

	private void ButtonPress ()
	{
		if (currentState == ScreenshotButtonState.Screenshot)
		{
			// Share screenshot
			string shareMessage = I2.Loc.ScriptLocalization.Mode_Select_Screen.Share_Message;
			string shareSubject = "Go Go Fast";
			string shareTitle = "Go Go Fast";

			// The file is written only when sharing, so AssignScreenshot must have run first; the
			// share intent reads the image from screenshotPath.
			byte[] bytes = image.EncodeToPNG();
			System.IO.File.WriteAllBytes(screenshotPath, bytes);

			Prime31.EtceteraAndroid.shareWithNativeShareIntent(shareMessage, shareSubject, shareTitle, screenshotPath);
		}
		else if (currentState == ScreenshotButtonState.Video)
		{
			// Toggle recording
			if (!isPreviewAvailable)
			{
				// A press only flips the stored flag between 0 and 1 once
				// PreviewControllerFinishedEvent has cleared isPreviewAvailable.
				if (Prime31.P31Prefs.GetInt("AllowRecording", 0) == 1)
				{
					// We are currently recording so stop the recording.
					Prime31.P31Prefs.SetInt("AllowRecording", 0);
				}
				else
				{
					// We are not currently recording so start the recording
					Prime31.P31Prefs.SetInt("AllowRecording", 1);
				}
			}
		}
	}

	private void RecordingFailedToStartEvent (string error)
	{
		currentState = ScreenshotButtonState.Screenshot;
		PlayIcon.SetActive(false);
	}

	private void RecordingStartedEvent ()
	{
		currentState = ScreenshotButtonState.Video;
		PlayIcon.SetActive(true);
	}

	private void RecordingFailedToStopEvent (string error)
	{
		currentState = ScreenshotButtonState.Screenshot;
		PlayIcon.SetActive(false);
	}

	private void RecordingStoppedEvent ()
	{
		if (Prime31.P31Prefs.GetInt("AllowRecording", 0) == 0)
		{
			currentState = ScreenshotButtonState.Screenshot;
			PlayIcon.SetActive(false);
		}
		else
		{
			currentState = ScreenshotButtonState.Video;
			PlayIcon.SetActive(true);
		}
	}

	private void PreviewControllerFinishedEvent (List<string> activityTypes)
	{
		isPreviewAvailable = false;
		currentState = ScreenshotButtonState.Video;
		PlayIcon.SetActive(false);
	}
}
