/*
 * Grabs a 512×512 image from the main camera when energy or crash energy runs out. The image is
 * put on this object's material and sent, together with a path under persistent data, to
 * OnCaptureScreenshotShareButton subscribers. No file is written here; the path is only passed on.
 * When the game-over screen activates, the object is reparented under the main menu and slides
 * into view; TransitionOut slides it down out of view.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class CaptureScreenshot : MonoBehaviour
{
	public delegate void CaptureScreenshotAction (string imagePath, Texture2D tex);
	public static CaptureScreenshotAction OnCaptureScreenshotShareButton;

	private Vector3 destinationPosition;

	[SerializeField]
	private Transform MainMenu;

	void OnEnable ()
	{
		EnergyBar.OnEnergyDepleted += CaptureTheMoment;
		EnergyBar.OnCrashDepleted += CaptureTheMoment;
		UserInterfaceCamera.OnActivateGameOverScreen += TransitionIn;
	}

	void OnDisable ()
	{
		EnergyBar.OnEnergyDepleted -= CaptureTheMoment;
		EnergyBar.OnCrashDepleted -= CaptureTheMoment;
		UserInterfaceCamera.OnActivateGameOverScreen -= TransitionIn;
	}

	private void CaptureTheMoment ()
	{
		StartCoroutine(SaveScreenshotToSDCard());
	}

	private void GetScreenshotCallback (Texture2D texture)
	{
		texture.wrapMode = TextureWrapMode.Clamp;
		texture.filterMode = FilterMode.Bilinear;
		GetComponent<Renderer>().material.mainTexture = texture;
	}

	/// <summary>
	/// Renders the main camera into a texture at the end of the frame,
	/// shows it on this object and hands it to the share button.
	/// </summary>
	private IEnumerator SaveScreenshotToSDCard ()
	{
		// Waiting for the end of the frame lets the current frame finish rendering before the
		// camera draws again into the texture.
		yield return new WaitForEndOfFrame();

		int resWidth = 512;
        int resHeight = 512;

        RenderTexture rt = new RenderTexture(resWidth, resHeight, 24);
        // The camera draws once into rt, and ReadPixels copies from the active render texture.
        // After that the camera target and the active texture are cleared, so normal rendering
        // resumes before rt is destroyed.
        Camera.main.targetTexture = rt;
        Camera.main.Render();

        RenderTexture.active = rt;

        Texture2D tex = new Texture2D(resWidth, resHeight);
        tex.ReadPixels(new Rect(0, 0, resWidth, resHeight), 0, 0, false);
        tex.Apply();
        Camera.main.targetTexture = null;
        RenderTexture.active = null;
        Destroy(rt);
		
		GetScreenshotCallback(tex);

		string appPath = System.IO.Path.Combine(Application.persistentDataPath, "GoGoFast.png");

		if (OnCaptureScreenshotShareButton != null)
		{
			OnCaptureScreenshotShareButton.Invoke(appPath, tex);
		}
	}

	private void TransitionIn ()
	{
		transform.parent = MainMenu;
		destinationPosition = new Vector3(-5, -2, -0.2f);
		StartCoroutine(TransitionToDestination());
	}

	private void TransitionOut (List<string> activityTypes)
	{
		destinationPosition = new Vector3(-5, -10, -0.2f);
		StartCoroutine(TransitionToDestination());
	}

	/// <summary>
	/// After a short delay, moves the object towards the destination position.
	/// </summary>
	private IEnumerator TransitionToDestination ()
	{
		yield return new WaitForSeconds(1.0f);

		Vector3 currentPosition = transform.localPosition;
		Vector3 distanceAway = destinationPosition - currentPosition;

		// Each fixed step covers 5×fixedDeltaTime of the remaining distance, which gives an
		// ease-out; with a 0.02 s step that is 10% per step. The loop ends within 0.1 units (0.01
		// squared), then snaps to the destination.
		while (distanceAway.sqrMagnitude > 0.01f)
		{
			currentPosition += distanceAway * Time.fixedDeltaTime * 5;
			distanceAway = destinationPosition - currentPosition;
			transform.localPosition = currentPosition;

			yield return new WaitForFixedUpdate();
		}

		transform.localPosition = destinationPosition;
	}
}
