/*
 * Static event hub for the credits button, which deactivates its own GameObject whenever it is
 * enabled.
 */
using UnityEngine;
public class CreditsButton : MonoBehaviour {

	public delegate void DefaultAction ();
	public static event DefaultAction OnButtonPressed;

	void ButtonPress ()
	{
		if (OnButtonPressed != null)
			OnButtonPressed ();
	}

	public void OnEnable ()
	{
		gameObject.SetActive (false);
	}
}
