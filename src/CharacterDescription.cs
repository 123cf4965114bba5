/*
 * Shows the localized description of each selected character, using the key Mode Select
 * Screen/<Name> description. In-app purchase entries are moved to a local y of 3.9, while other
 * characters return to the y the object had at Awake.
 */
using UnityEngine;
using TMPro;

public class CharacterDescription : MonoBehaviour
{
	private const float IAPPosition = 3.9f;

	private TextMeshPro myTextMesh;

	private Vector3 localPosition;
	private float yPosition;

	void Awake ()
	{
		localPosition = transform.localPosition;
		yPosition = localPosition.y;
		myTextMesh = GetComponent<TextMeshPro>();
	}

	void OnEnable ()
	{
		CharacterModel.OnCharacterSelected += SetText;
	}

	void OnDisable ()
	{
		CharacterModel.OnCharacterSelected -= SetText;
	}

	private void SetText (CharacterModel character)
	{
		if (character.IsInAppPurchase)
		{
			localPosition.y = IAPPosition;
		}
		else
		{
			localPosition.y = yPosition;
		}

		transform.localPosition = localPosition;
		myTextMesh.text = I2.Loc.ScriptLocalization.Get("Mode Select Screen/" + character.Name + " description");
	}
}
