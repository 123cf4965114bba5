/*
 * Broadcasts a static, parameterless event whenever ButtonPress runs, and does nothing if there
 * are no subscribers.
 */
using UnityEngine;
public class LanguageButton : MonoBehaviour {

	public delegate void DefaultAction ();
	public static event DefaultAction OnButtonPressed;

	void ButtonPress ()
	{
		if (OnButtonPressed != null)
			OnButtonPressed ();
	}
}
