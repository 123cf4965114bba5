using UnityEngine;
using UnityEngine.SceneManagement;

using Prime31;

/// <summary>
/// Handles the Android back key: the listed scenes step back through an event, and every other
/// scene asks before quitting.
/// </summary>
public class EscapeButton : MonoBehaviour 
{
	public delegate void EscapeButtonAction();
	/// <summary>
	/// Listeners on the listed scenes decide what going back a screen means.
	/// </summary>
	public static event EscapeButtonAction OnEscapeButtonAction;

	void OnEnable()
	{
		// Subscribes only while enabled, so a disabled object never reacts to the quit prompt.
		EtceteraAndroidManager.alertButtonClickedEvent += AlertButtonClickedEvent;
	}
	
	void OnDisable()
	{
		EtceteraAndroidManager.alertButtonClickedEvent -= AlertButtonClickedEvent;
	}

	void Update()
	{
		// Escape button.
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			// If we are on one of those screens, go back a screen.
			if (SceneManager.GetActiveScene().name == "ModeSelectScreen" || SceneManager.GetActiveScene().name == "IAPShoppingScene")
			{
				if(OnEscapeButtonAction != null)
					OnEscapeButtonAction();
			}
			// Else, check if they want to quit.
			else
			{
				// The answer comes back through AlertButtonClickedEvent as the pressed button's
				// text.
				EtceteraAndroid.showAlert("WARNING", "Are you sure you want to quit?", "YES", "NO");
			}
		}
	}

	void AlertButtonClickedEvent(string text)
	{
		// Must match the positive button label passed to showAlert exactly.
		if (text == "YES")
		{
			Application.Quit();
		}
	}
}
