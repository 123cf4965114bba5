/*
 * Wraps Google Play billing through the Prime31 plugin as a single persistent instance. Start
 * initializes billing. The billing-supported callback sets isBillingSupported and queries the four
 * sellable SKUs, and the first successful inventory result is cached as Products and sets
 * HasProducts. Heart packs are consumed right after purchase, and hearts are credited only in the
 * consume callback. Each scene load retries initialization or the query, and the Buy methods do
 * nothing until both flags are set.
 */
using UnityEngine;
using Prime31;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

public class InAppPurchasing : MonoBehaviour
{
	/// <summary>
	/// Set by the first instance to wake; later copies destroy themselves in Awake.
	/// </summary>
	static InAppPurchasing instance;

	public static InAppPurchasing Instance
	{
		get { return instance; }
	}

	static bool? _noAds;
	public static bool noAds
	{
		get
		{
			return true;
		}
		set
		{
			P31Prefs.SetString("Prpt3ZAdCG78WhaP", "zuTcHK1t1XuAkD6O");
			_noAds = value;
		}
	}

	bool isBillingSupported;

	List<GoogleSkuInfo> products;
	public List<GoogleSkuInfo> Products
	{
		get { return products; }
	}

	bool hasProducts;

	/// <summary>
	/// Store SKUs are these names lowercased, and every query, purchase and consume call uses the
	/// ToLower form so the IDs match.
	/// </summary>
	string iap200Hearts = "GoGoFast200Hearts";
	string iap1200Hearts = "GoGoFast1200Hearts";
	string iap3000Hearts = "GoGoFast3000Hearts";
	string iapNoAds = "GoGoFastNoAds";
	string iapRestorePurchases = "GoGoFastRestorePurchases";
	string iapMicahMusic = "ArtistMusic";

	public string IAP200Hearts
	{
		get { return iap200Hearts; }
	}
	public string IAP1200Hearts
	{
		get { return iap1200Hearts; }
	}
	public string IAP3000Hearts
	{
		get { return iap3000Hearts; }
	}
	public string IAPNoAds
	{
		get { return iapNoAds; }
	}
	public string IAPRestorePurchases
	{
		get { return iapRestorePurchases; }
	}
	public string IAPMicahMusic
	{
		get { return iapMicahMusic; }
	}
	public bool HasProducts
	{
		get { return hasProducts; }
	}

	void Awake()
	{
		if (instance == null)
		{
			instance = this;
		}
		else
		{
			Destroy(this.gameObject);
			return;
		}

		// DontDestroyOnLoad works only on root objects, so a parented instance lives and dies with
		// its scene.
		if (this.transform.parent == null)
		{
			DontDestroyOnLoad(this.gameObject);
		}
	}

	void OnEnable()
	{
		GoogleIABManager.billingSupportedEvent += BillingSupportedEvent;
		GoogleIABManager.queryInventorySucceededEvent += QueryInventorySucceededEvent;
		GoogleIABManager.purchaseSucceededEvent += PurchaseSucceededEvent;
		GoogleIABManager.consumePurchaseSucceededEvent += ConsumePurchaseSucceededEvent;

		SceneManager.sceneLoaded += OnSceneWasLoaded;
	}

	void HideBlocker(string s = null)
	{
		if (Blocker.instance != null)
		{
			Blocker.instance.Hide();
		}
	}

	void OnDisable()
	{
		GoogleIABManager.billingSupportedEvent -= BillingSupportedEvent;
		GoogleIABManager.queryInventorySucceededEvent -= QueryInventorySucceededEvent;
		GoogleIABManager.purchaseSucceededEvent -= PurchaseSucceededEvent;
		GoogleIABManager.consumePurchaseSucceededEvent -= ConsumePurchaseSucceededEvent;

		SceneManager.sceneLoaded -= OnSceneWasLoaded;
	}

	void Start()
	{
		InitGoogleIAB();
	}

	/// <summary>
	/// Retries setup on every scene load: without billing support it initializes again, otherwise
	/// it queries products, which GetProducts skips once they are cached.
	/// </summary>
	void OnSceneWasLoaded(Scene newScene, LoadSceneMode loadSceneMode)
	{
		if (!isBillingSupported)
		{
			InitGoogleIAB();
		}
		else
		{
			GetProducts();
		}
	}

	public void Buy200Hearts()
	{
		// Silently does nothing if billing is not ready or products were never received.
		if (isBillingSupported && hasProducts)
		{
			GoogleIAB.purchaseProduct(iap200Hearts.ToLower());
		}
	}

	public void Buy1200Hearts()
	{
		if (isBillingSupported && hasProducts)
		{
			GoogleIAB.purchaseProduct(iap1200Hearts.ToLower());
		}
	}

	public void Buy3000Hearts()
	{
		if (isBillingSupported && hasProducts)
		{
			GoogleIAB.purchaseProduct(iap3000Hearts.ToLower());
		}
	}

	public void BuyNoAds()
	{
		if (isBillingSupported && hasProducts)
		{
			GoogleIAB.purchaseProduct(iapNoAds.ToLower());
		}
	}

	public void RestorePurchases()
	{
		if (!isBillingSupported)
		{
			InitGoogleIAB();
		}
		else
		{
			GetProducts();
		}
	}

	void InitGoogleIAB()
	{
		var key = "YOUR_GOOGLE_PLAY_PUBLIC_KEY";
		GoogleIAB.init(key);
	}

	void GetProducts()
	{
		// Queries only until the first success; after that, Products stays as that first result.
		if (!hasProducts)
		{
			string[] skus =
			{
				iap200Hearts.ToLower(),
				iap1200Hearts.ToLower(),
				iap3000Hearts.ToLower(),
				iapNoAds.ToLower(),
			};

			GoogleIAB.queryInventory(skus);
		}	
	}

	void BillingSupportedEvent()
	{
		isBillingSupported = true;
		GetProducts();
	}

	void QueryInventorySucceededEvent(List<GooglePurchase> purchases, List<GoogleSkuInfo> skus)
	{
		// Later query results are ignored, so Products and HasProducts are set once per instance.
		if (!hasProducts)
		{
			hasProducts = true;
			products = skus;
		}
	}

	void PurchaseSucceededEvent(GooglePurchase purchase)
	{
		// Heart packs are consumable: consuming them lets them be bought again, and the hearts are
		// granted in ConsumePurchaseSucceededEvent.
		if (purchase.productId == iap200Hearts.ToLower())
		{
			GoogleIAB.consumeProduct(iap200Hearts.ToLower());
		}
		if (purchase.productId == iap1200Hearts.ToLower())
		{
			GoogleIAB.consumeProduct(iap1200Hearts.ToLower());
		}
		if (purchase.productId == iap3000Hearts.ToLower())
		{
			GoogleIAB.consumeProduct(iap3000Hearts.ToLower());
		}
		if (purchase.productId == iapNoAds.ToLower())
		{

		}
	}

	void ConsumePurchaseSucceededEvent(GooglePurchase purchase)
	{
		// For example, consuming the 1200-heart SKU adds 1200 via TotalHearts. Other product IDs
		// add nothing.
		if (purchase.productId == iap200Hearts.ToLower())
		{
			TotalHearts.Instance.AddMoreHearts(200);
		}
		if (purchase.productId == iap1200Hearts.ToLower())
		{
			TotalHearts.Instance.AddMoreHearts(1200);
		}
		if (purchase.productId == iap3000Hearts.ToLower())
		{
			TotalHearts.Instance.AddMoreHearts(3000);
		}
	}
}
