/*
 * Opens a fixed web address in the system browser when ButtonPress runs.
 */
using UnityEngine;
public class Publisher : MonoBehaviour {

	void ButtonPress ()
	{
		Application.OpenURL ("http://publisher.example/");
	}
}
