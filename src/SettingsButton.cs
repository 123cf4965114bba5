/*
 * Raises the static settings event on press, first logging each MonoBehaviour under the
 * grandparent transform. On Awake it looks for a TextMeshPro named Title under the grandparent and
 * gives it this button's child label font, size 80 and fixed text.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using TMPro;
public class SettingsButton : MonoBehaviour {

	public delegate void DefaultAction ();
	public static event DefaultAction OnButtonPressed;

	void ButtonPress ()
	{
		// Requires a parent and a grandparent. The true argument also includes inactive children.
		MonoBehaviour[] behaviours = transform.parent.parent.GetComponentsInChildren<MonoBehaviour>(true);
		foreach (MonoBehaviour behaviour in behaviours)
		{
			Debug.Log("##############: " + behaviour.GetType().Name + ", "+  behaviour.name);
		}

		if (OnButtonPressed != null)
			OnButtonPressed ();
	}

	public void Awake () {
		MonoBehaviour[] behaviours = transform.parent.parent.GetComponentsInChildren<MonoBehaviour>(true);
		foreach (MonoBehaviour behaviour in behaviours)
		{
			// Exact type comparison, so a subclass of TextMeshPro is not matched. Only the first
			// Title found is changed, because the method returns right after it.
			if (behaviour.GetType() == typeof(TextMeshPro) && behaviour.name == "Title")
			{
				TextMeshPro titleSource = GetComponentInChildren<TextMeshPro>();
				TextMeshPro titleDes = behaviour as TextMeshPro;
				Debug.Log("BBBBB: " + titleDes.fontSize);
				titleDes.font = titleSource.font;
				titleDes.fontSize = 80f;
				titleDes.text = "出发啦！";
				return;
			}
		}
	}
}
