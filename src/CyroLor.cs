/*
 * Opens a fixed web address in the system browser when ButtonPress runs.
 */
using UnityEngine;
public class CyroLor : MonoBehaviour {

	void ButtonPress ()
	{
		Application.OpenURL ("https://www.instagram.com/example_developer/");
	}
}
