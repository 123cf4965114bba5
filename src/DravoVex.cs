/*
 * Opens a fixed web address in the system browser when ButtonPress runs.
 */
using UnityEngine;
public class DravoVex : MonoBehaviour {

	void ButtonPress ()
	{
		Application.OpenURL ("https://musician.example/");
	}
}
