/*
 * Stores the localized price and currency code for one store item by matching ItemID against
 * Google Play SKU details. It reads them in Awake from products InAppPurchasing has already
 * cached, or later from the inventory query event.
 */
using System.Collections.Generic;
using I2.Loc;
using UnityEngine;
using Prime31;
using TMPro;

public class InAppPurchaseInfo : MonoBehaviour
{
	public string Name;
	public string ItemID;
	public string FormattedPrice;
	public string CountryCode;

	void OnEnable()
	{
		GoogleIABManager.queryInventorySucceededEvent += ProductListReceivedEvent;
    }

	void OnDisable()
	{
		GoogleIABManager.queryInventorySucceededEvent -= ProductListReceivedEvent;
	}

	void ProductListReceivedEvent(List<GooglePurchase> purchases, List<GoogleSkuInfo> skus)
	{
		AssignPrice(skus);
	}

	void Awake()
	{
		if (InAppPurchasing.Instance.HasProducts)
		{
			AssignPrice(InAppPurchasing.Instance.Products);
		}
	}

	void AssignPrice(List<GoogleSkuInfo> productList)
	{
		for (int i = 0; i < productList.Count; i++)
		{
			// IDs are lowercased because InAppPurchasing queries SKUs in lowercase. If nothing
			// matches, the fields keep their previous values.
			if (productList[i].productId == ItemID.ToLower())
			{
				FormattedPrice = productList[i].price;
				CountryCode = productList[i].priceCurrencyCode;
			}
		}
	}
}
