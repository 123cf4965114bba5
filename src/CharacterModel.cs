using UnityEngine;
using Prime31;

/// <summary>
/// One model on the character select carousel. Its GameObject's name is the character's name,
/// which is also the name of its gameplay scene.
/// </summary>
public class CharacterModel : MonoBehaviour
{
	public delegate void CharacterSelectedAction (CharacterModel character);
	public static event CharacterSelectedAction OnCharacterSelected;

	[SerializeField]
	private int heartCost;

	/// <summary>
	/// Store items (heart packs, links) sit on the carousel too; their InAppPurchaseInfo says what
	/// they sell.
	/// </summary>
	[SerializeField]
	private bool isInAppPurchase;

	/// <summary>
	/// How much larger the chosen model is shown.
	/// </summary>
	[SerializeField]
	private float selectedScale = 1.5f;

	private Vector3 defaultScale;

	public string Name { get { return name; } }

	public int HeartCost
	{
		get { return heartCost; }
		set { heartCost = value; }
	}

	public bool IsInAppPurchase { get { return isInAppPurchase; } }

	public bool IsUnlocked { get { return P31Prefs.GetInt(Name + " Unlocked", 0) == 1; } }

	void Awake ()
	{
		defaultScale = transform.localScale;
	}

	/// <summary>
	/// Pays the cost from the saved hearts and saves the unlock. Callers check the balance first.
	/// </summary>
	public void Purchase ()
	{
		TotalHearts.Instance.PurchaseCharacter(heartCost);
		P31Prefs.SetInt(Name + " Unlocked", 1);
	}

	public void ScaleUp ()
	{
		transform.localScale = defaultScale * selectedScale;
	}

	public void ScaleDown ()
	{
		transform.localScale = defaultScale;
	}

	/// <summary>
	/// Shows this model as chosen and tells the listeners; called by the carousel.
	/// </summary>
	public void Select ()
	{
		ScaleUp();
		if (OnCharacterSelected != null)
			OnCharacterSelected(this);
	}
}
