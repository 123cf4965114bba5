using UnityEngine;
using UnityEngine.SceneManagement;
using TMPro;
public class SettingsButton : MonoBehaviour {

	public delegate void DefaultAction ();
	public static event DefaultAction OnButtonPressed;

	void ButtonPress ()
	{
		// Scans every behaviour, including inactive ones, under the grandparent. This requires the
		// button to have a parent and a grandparent.
		MonoBehaviour[] myres = transform.parent.parent.GetComponentsInChildren<MonoBehaviour>(true);
		foreach (MonoBehaviour mr in myres)
		{
			Debug.Log("##############: " + mr.GetType().Name + ", "+  mr.name);
		}

		// Raises the shared settings event that drives the menu, settings, credits and language
		// panels.
		if (OnButtonPressed != null)
			OnButtonPressed ();
	}

	public void Awake () {
		MonoBehaviour[] myres = transform.parent.parent.GetComponentsInChildren<MonoBehaviour>(true);
		foreach (MonoBehaviour mr in myres)
		{
			// Only the first TextMeshPro named "Title" is restyled with this button's font, then
			// the scan stops.
			if (mr.GetType() == typeof(TextMeshPro) && mr.name == "Title")
			{
				TextMeshPro titleSource = GetComponentInChildren<TextMeshPro>();
				TextMeshPro titleDes = mr as TextMeshPro;
				Debug.Log("BBBBB: " + titleDes.fontSize);
				titleDes.font = titleSource.font;
				titleDes.fontSize = 80f;
				titleDes.text = "出发啦！";
				return;
			}
		}
	}
}
