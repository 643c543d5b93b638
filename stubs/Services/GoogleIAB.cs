// Stands in for Prime31's Google Play in-app billing plug-in (GoogleIAB, GoogleIABManager,
// GooglePurchase), the billing SDK the game's IAPManager sits on. Nothing is ever paid: a
// purchase fails unless a test has set GoogleIAB.purchasesSucceed itself. A purchase that a test
// lets through carries only what the caller gave (sku, payload); no order id, token or signature
// is made up.
using System;
using System.Collections.Generic;

public static class GoogleIAB
{
	/// <summary>
	/// Only a test may set this; while it is false every purchase fails.
	/// </summary>
	public static bool purchasesSucceed = false;

	static List<string> ownedSkus = new List<string>();

	public static void purchaseProduct(string sku, string developerPayload = "")
	{
		if (!purchasesSucceed)
		{
			GoogleIABManager.RaisePurchaseFailed("purchase not paid", 1);
			return;
		}

		GooglePurchase purchase = new GooglePurchase();
		purchase.productId = sku;
		purchase.developerPayload = developerPayload;
		ownedSkus.Add(sku);
		GoogleIABManager.RaisePurchaseSucceeded(purchase);
	}

	public static void consumeProduct(string sku)
	{
		if (!ownedSkus.Remove(sku))
		{
			GoogleIABManager.RaiseConsumePurchaseFailed("item not owned: " + sku);
			return;
		}

		GooglePurchase purchase = new GooglePurchase();
		purchase.productId = sku;
		GoogleIABManager.RaiseConsumePurchaseSucceeded(purchase);
	}
}

public static class GoogleIABManager
{
	public static event Action<GooglePurchase> purchaseSucceededEvent;

	/// <summary>
	/// The error message and the store's response code.
	/// </summary>
	public static event Action<string, int> purchaseFailedEvent;

	public static event Action<GooglePurchase> consumePurchaseSucceededEvent;

	public static event Action<string> consumePurchaseFailedEvent;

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

	internal static void RaiseConsumePurchaseFailed(string error)
	{
		if (consumePurchaseFailedEvent != null)
			consumePurchaseFailedEvent(error);
	}
}

public class GooglePurchase
{
	public string productId;
	public string developerPayload;
}
