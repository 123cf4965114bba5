/*
 * On wake, creates the Halloween gift box as an offset, tilted child while either of its two
 * character unlock flags is still 0.
 */
using UnityEngine;
using Prime31;

public class InstantiateHalloweenGift : MonoBehaviour 
{
	[SerializeField] private GameObject HalloweenGiftBox;

	void Awake()
	{
		if (P31Prefs.GetInt("Horrified Human Unlocked", 0) == 0 || P31Prefs.GetInt("Ghoul Gobbler Unlocked", 0) == 0)
		{
			// Instantiate a Gift Box when it wants to be seen...
			GameObject gift = Instantiate(HalloweenGiftBox);
			gift.transform.parent = transform;
			gift.transform.localPosition = new Vector3(0.0f, -0.4f, -2.0f);
			gift.transform.localEulerAngles = new Vector3(-15.0f, 0.0f, 0.0f);
		}
	}
}
