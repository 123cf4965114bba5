// Stand-in for Prime31's Google Play billing plug-in (GoogleIAB, GoogleIABManager and the product
// and purchase records). No store is reached: init reports billing as supported, queryInventory
// answers from the catalogue the host fills (AddProduct), and purchaseProduct answers unpaid. Only
// a test's own call (CompletePurchaseForTest) completes a purchase; consumeProduct consumes it.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Prime31
{
	public class GoogleSkuInfo
	{
		public string productId;
		public string price;
		public string priceCurrencyCode;
	}

	public class GooglePurchase
	{
		public string productId;
	}

	public static class GoogleIABManager
	{
		public static event Action billingSupportedEvent;
		public static event Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
		public static event Action<GooglePurchase> purchaseSucceededEvent;
		/// <summary>The error message and the billing response code (1: the user did not pay).</summary>
		public static event Action<string, int> purchaseFailedEvent;
		public static event Action<GooglePurchase> consumePurchaseSucceededEvent;

		internal static void ClearEvents()
		{
			billingSupportedEvent = null;
			queryInventorySucceededEvent = null;
			purchaseSucceededEvent = null;
			purchaseFailedEvent = null;
			consumePurchaseSucceededEvent = null;
		}

		internal static void RaiseBillingSupported()
		{
			if (billingSupportedEvent != null)
				billingSupportedEvent();
		}

		internal static void RaiseQueryInventorySucceeded(List<GooglePurchase> purchases, List<GoogleSkuInfo> skus)
		{
			if (queryInventorySucceededEvent != null)
				queryInventorySucceededEvent(purchases, skus);
		}

		internal static void RaisePurchaseSucceeded(GooglePurchase purchase)
		{
			if (purchaseSucceededEvent != null)
				purchaseSucceededEvent(purchase);
		}

		internal static void RaisePurchaseFailed(string error, int response)
		{
			if (purchaseFailedEvent != null)
				purchaseFailedEvent(error, response);
		}

		internal static void RaiseConsumePurchaseSucceeded(GooglePurchase purchase)
		{
			if (consumePurchaseSucceededEvent != null)
				consumePurchaseSucceededEvent(purchase);
		}
	}

	public static class GoogleIAB
	{
		// The products the host added, in the order added.
		static readonly List<GoogleSkuInfo> catalogue = new List<GoogleSkuInfo>();
		// Completed purchases that have not been consumed yet, by product id.
		static readonly Dictionary<string, GooglePurchase> owned = new Dictionary<string, GooglePurchase>();

		public static void init(string publicKey)
		{
			Debug.Log("GoogleIAB: billing supported");
			GoogleIABManager.RaiseBillingSupported();
		}

		public static void queryInventory(string[] skus)
		{
			var purchases = new List<GooglePurchase>();
			var skuInfos = new List<GoogleSkuInfo>();
			foreach (string sku in skus)
			{
				GoogleSkuInfo info = Find(sku);
				if (info != null)
					skuInfos.Add(new GoogleSkuInfo { productId = info.productId, price = info.price, priceCurrencyCode = info.priceCurrencyCode });
				GooglePurchase purchase;
				if (owned.TryGetValue(sku, out purchase))
					purchases.Add(purchase);
			}
			GoogleIABManager.RaiseQueryInventorySucceeded(purchases, skuInfos);
		}

		public static void purchaseProduct(string sku, string developerPayload = "")
		{
			string error;
			int response;
			if (Find(sku) == null)
			{
				error = "item unavailable: " + sku;
				response = 4;
			}
			else if (owned.ContainsKey(sku))
			{
				error = "item already owned: " + sku;
				response = 7;
			}
			else
			{
				error = "purchase of " + sku + " was not paid";
				response = 1;
			}
			Debug.Log("GoogleIAB: " + error);
			GoogleIABManager.RaisePurchaseFailed(error, response);
		}

		public static void consumeProduct(string sku)
		{
			GooglePurchase purchase;
			if (!owned.TryGetValue(sku, out purchase))
			{
				Debug.Log("GoogleIAB: nothing to consume for " + sku);
				return;
			}
			owned.Remove(sku);
			Debug.Log("GoogleIAB: consumed " + sku);
			GoogleIABManager.RaiseConsumePurchaseSucceeded(purchase);
		}

		/// <summary>Stand-in only (host): adds a product to the store's catalogue, or changes its price.
		/// The id is matched exactly (InAppPurchasing asks for lowercase ids).</summary>
		public static void AddProduct(string productId, string price, string currencyCode)
		{
			GoogleSkuInfo info = Find(productId);
			if (info == null)
			{
				info = new GoogleSkuInfo { productId = productId };
				catalogue.Add(info);
			}
			info.price = price;
			info.priceCurrencyCode = currencyCode;
		}

		/// <summary>Stand-in only (host): empties the catalogue; purchases already made stay owned.</summary>
		public static void ClearCatalogue()
		{
			catalogue.Clear();
		}

		/// <summary>Stand-in only (tests): the store completes a paid purchase of a product in the catalogue
		/// and raises purchaseSucceededEvent; the purchase is owned until consumed.</summary>
		public static void CompletePurchaseForTest(string productId)
		{
			if (Find(productId) == null)
				throw new ArgumentException("not a product in the catalogue: " + productId);
			var purchase = new GooglePurchase { productId = productId };
			owned[productId] = purchase;
			Debug.Log("GoogleIAB: purchased " + productId);
			GoogleIABManager.RaisePurchaseSucceeded(purchase);
		}

		/// <summary>Stand-in only (host, between runs): forgets the catalogue, every purchase and
		/// every listener of GoogleIABManager's events.</summary>
		public static void HostReset()
		{
			catalogue.Clear();
			owned.Clear();
			GoogleIABManager.ClearEvents();
		}

		static GoogleSkuInfo Find(string productId)
		{
			return catalogue.Find(info => info.productId == productId);
		}
	}
}
