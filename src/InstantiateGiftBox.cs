using UnityEngine;
using Prime31;

public class InstantiateGiftBox : MonoBehaviour 
{
	[SerializeField] private GameObject GiftBox;

	void Start()
	{
		// Offered only while the character is still locked and the player has at least 50 hearts.
		if (P31Prefs.GetInt("Grumpy Goat Unlocked", 0) == 0 && TotalHearts.Instance.TotalHeartsValue >= 50)
		{
			// Instantiate a Gift Box when it wants to be seen...
			GameObject gift = Instantiate(GiftBox);
			gift.transform.parent = transform;
			// Places the box just in front of and below this object, tilted 15 degrees toward the
			// camera.
			gift.transform.localPosition = new Vector3(0.0f, -0.4f, -2.0f);
			gift.transform.localEulerAngles = new Vector3(-15.0f, 0.0f, 0.0f);
		}
	}
}
