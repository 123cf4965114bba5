/*
 * Runs the buy button shown under the selected character. For an unlocked character the button
 * moves off screen; otherwise it shows a store price, FREE, a heart cost or WAIT. A tap on a
 * locked character goes one of four ways: in-app characters go to the store, Gamer Girl goes to a
 * rewarded ad, characters that IsAvailable rejects get an alert, and the rest are bought with
 * hearts. A finished purchase raises OnPurchaseCharacter.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.SceneManagement;

public class BuyButton : MonoBehaviour
{
	public delegate void CharacterPurchasedAction (CharacterModel character);
	public static event CharacterPurchasedAction OnPurchaseCharacter;

	private enum VERSION_DEFS
	{
		VERSION_1 = 0,
		VERSION_2 = 1,
		VERSION_3 = 2
	}

	/// <summary>
	/// This is the local y while the button is visible; offScreenPosition hides the button by
	/// moving it far below.
	/// </summary>
	private const float yPosition = -4.9f;
	private const float offScreenPosition = -50;

	[SerializeField]
	private AudioClip Purchase;

	[SerializeField]
	private AudioClip NotEnoughFunds;

	[SerializeField]
	private TextMeshPro PriceText;

	[SerializeField]
	private TextMeshPro CurrencyText;

	private Vector3 localPosition;

	private CharacterModel currentCharacter;
	
	public int VERSION_DEF;

	private void Awake ()
	{
		localPosition = transform.localPosition;
		
		// Awake resets VERSION_DEF to the first version, which replaces any value set in the
		// Inspector; with this value, IsAvailable rejects four named characters.
		VERSION_DEF = (int)VERSION_DEFS.VERSION_1;
	}

	void OnEnable ()
	{
		CharacterModel.OnCharacterSelected += SetText;
		// The component listens to its own purchase event, so the text is refreshed after a buy;
		// the bought character is now unlocked, so the button moves off screen.
		OnPurchaseCharacter += SetText;
		Characters.OnLockedCharacterTapped += ButtonPress;
	}

	void OnDisable ()
	{
		CharacterModel.OnCharacterSelected -= SetText;
		OnPurchaseCharacter -= SetText;
		Characters.OnLockedCharacterTapped -= ButtonPress;
	}

	private void SetText (CharacterModel characterModel)
	{
		Debug.Log("####: " + characterModel.Name);
		
		currentCharacter = characterModel;
		// Assign the correct position
		if (currentCharacter.IsUnlocked)
		{
			localPosition.y = offScreenPosition;
			transform.localPosition = localPosition;
			return;
		}
		localPosition.y = yPosition;
		transform.localPosition = localPosition;

		// Assign the correct price
		if (currentCharacter.IsInAppPurchase)
		{
			InAppPurchaseInfo purchaseInfo = characterModel.GetComponent<InAppPurchaseInfo>();

			PriceText.text = purchaseInfo.FormattedPrice;
			CurrencyText.text = purchaseInfo.CountryCode;
			return;
		}
		
		if (characterModel.Name == "Gamer Girl")
		{
			PriceText.text = I2.Loc.ScriptLocalization.Mode_Select_Screen.Like;
			PriceText.text = "FREE";
			CurrencyText.text = string.Empty;
			return;
		}
		
		if (characterModel.Name == "Cute Couple")
		{
			// The cost is written onto the model itself, so both the label here and the heart
			// check in ButtonPress use 521.
			characterModel.HeartCost = 521;
		}
		
		// The format 000 pads the cost to three digits, so 50 shows as 050; a larger cost such as
		// 1200 shows all its digits.
		PriceText.text = characterModel.HeartCost.ToString("000");
		CurrencyText.text = "~";
		
		if ( !IsAvailable( characterModel ) ) {
			PriceText.text = "WAIT";
		}
	}

	private void PurchaseCurrentCharacter ()
	{
		currentCharacter.Purchase();
		AudioManager.Instance.PlayAudioClip(Purchase, 1.0f, 0.6f);

		if (OnPurchaseCharacter != null)
		{
			OnPurchaseCharacter(currentCharacter);
		}
	}

	private void ButtonPress ()
	{
		if (currentCharacter.IsInAppPurchase)
		{
			// The blocker is raised before the store call; of the IDs below, only the music entry
			// hides it here, because that entry opens a link instead of starting a purchase.
			if (Blocker.instance != null)
			{
				Blocker.instance.Show();
			}

			string inAppID = currentCharacter.GetComponent<InAppPurchaseInfo>().ItemID;

			if (inAppID == InAppPurchasing.Instance.IAP200Hearts)
			{
				InAppPurchasing.Instance.Buy200Hearts();
			}

			if (inAppID == InAppPurchasing.Instance.IAP1200Hearts)
			{
				InAppPurchasing.Instance.Buy1200Hearts();
			}

			if (inAppID == InAppPurchasing.Instance.IAP3000Hearts)
			{
				InAppPurchasing.Instance.Buy3000Hearts();
			}

			if (inAppID == InAppPurchasing.Instance.IAPNoAds)
			{
				InAppPurchasing.Instance.BuyNoAds();
			}

			if (inAppID == InAppPurchasing.Instance.IAPRestorePurchases)
			{
				InAppPurchasing.Instance.RestorePurchases();
			}
			
			if (inAppID == InAppPurchasing.Instance.IAPMicahMusic)
			{

				if(Blocker.instance!= null)
				{ 
					Blocker.instance.Hide();
				}

				Application.OpenURL("https://music.example/album/go-go-fast-ost");
			}
		}
		else if (!currentCharacter.IsUnlocked)
		{
			if (currentCharacter.Name == "Gamer Girl")
			{
				AdManager.instance.ShowRewardedWithBool( OnAdsResult );
				return;
			}
			
			if ( !IsAvailable( currentCharacter ) ) {
				Prime31.EtceteraAndroid.showAlert("提示", "暂未开放，敬请期待", "确定");

				return;
			}
			
			// A purchase needs at least HeartCost hearts: with 600 hearts and a cost of 521 it
			// goes ahead after an interstitial request, and with 500 the not-enough-funds clip
			// plays instead.
			if (TotalHearts.Instance.TotalHeartsValue >= currentCharacter.HeartCost)
			{
				MyAdsManager.Instance.ShowAds(eMyAdsTypes.INTERSTITIAL  );
				PurchaseCurrentCharacter();
				return;
			}
			
			AudioManager.Instance.PlayAudioClip(NotEnoughFunds, 1.0f, 0.6f);
		}
	}
	
	private IEnumerator UnlockGamerGirl ()
	{
		Application.OpenURL("https://social.example/studio-page/");
		yield return new WaitForSeconds(0.25f);
		PurchaseCurrentCharacter();
	}

	/// <summary>
	/// The rewarded ad calls this with its outcome; only true starts the unlock, which opens a page
	/// and then completes the purchase 0.25 s later.
	/// </summary>
	public void OnAdsResult(bool result)
	{
		if ( result) 
		{
			StartCoroutine(UnlockGamerGirl());
		}
	}
	
	/// <summary>
	/// Under VERSION_1 this rejects Cute Couple and three other names; under any other value it
	/// rejects only the three. Every name not listed is treated as available.
	/// </summary>
	public bool IsAvailable ( CharacterModel c ) {
		if ( VERSION_DEF == (int) VERSION_DEFS.VERSION_1 ) {
			if ( c.Name == "Cute Couple" ||  c.Name == "Rude Rhino" || c.Name == "Cozy Cart" || c.Name == "Horrified Human" ) {
				return false ;
			}
		} else {
			if ( c.Name == "Rude Rhino" || c.Name == "Cozy Cart" || c.Name == "Horrified Human" ) {
				return false ;
			}
		}
		return true ;
	}
}
