using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Buys the store's diamond and coin packs through Google Play billing. A paid pack is consumed at
/// once and its amount paid into the account; a purchase that fails is told to the player.
/// </summary>
public class IAPManager : MonoBehaviour
{
	// Amount each product being bought pays, by product id, read from the store button that asked.
	private static Dictionary<string, int> pending = new Dictionary<string, int>();

	/// <summary>
	/// Starts the purchase of "diamonds" or "coins" plus the index of the store button (StorePanel.Purchase).
	/// </summary>
	public static void PurchaseProduct(string productId, string payload)
	{
		ShopAttributes[] products = (ShopAttributes[])FindObjectsOfType(typeof(ShopAttributes));
		for (int i = 0; i < products.Length; i++)
		{
			if ((products[i].diamond ? "diamonds" : "coins") + products[i].index == productId)
			{
				pending[productId] = products[i].amount;
			}
		}

		GoogleIAB.purchaseProduct(productId, payload);
	}

	void OnEnable()
	{
		GoogleIABManager.purchaseSucceededEvent += purchaseSucceededEvent;
		GoogleIABManager.purchaseFailedEvent += purchaseFailedEvent;
		GoogleIABManager.consumePurchaseSucceededEvent += consumePurchaseSucceededEvent;
		GoogleIABManager.consumePurchaseFailedEvent += consumePurchaseFailedEvent;
	}

	void OnDisable()
	{
		GoogleIABManager.purchaseSucceededEvent -= purchaseSucceededEvent;
		GoogleIABManager.purchaseFailedEvent -= purchaseFailedEvent;
		GoogleIABManager.consumePurchaseSucceededEvent -= consumePurchaseSucceededEvent;
		GoogleIABManager.consumePurchaseFailedEvent -= consumePurchaseFailedEvent;
	}

	// Packs are used up when bought, so they can be bought again.
	void purchaseSucceededEvent(GooglePurchase purchase)
	{
		GoogleIAB.consumeProduct(purchase.productId);
	}

	void purchaseFailedEvent(string error, int response)
	{
		Debug.Log("purchaseFailedEvent: " + error);
		pending.Clear();
		Account.Instance.CreateErrorPopUp(Localization.Get("ErrorPurchase1"), string.Empty, false);
	}

	// The pack is paid into the account on the server.
	void consumePurchaseSucceededEvent(GooglePurchase purchase)
	{
		int amount;
		if (!pending.TryGetValue(purchase.productId, out amount))
		{
			return;
		}
		pending.Remove(purchase.productId);

		if (purchase.productId.StartsWith("diamonds"))
		{
			Account.Instance.SetDiamonds(amount.ToString());
		}
		else
		{
			Account.Instance.SetMoney(amount.ToString());
		}
	}

	void consumePurchaseFailedEvent(string error)
	{
		Debug.Log("consumePurchaseFailedEvent: " + error);
		Account.Instance.CreateErrorPopUp(Localization.Get("ErrorPurchase1"), string.Empty, false);
	}
}
