/*
 * Shows Windows Phone in-app purchase state on screen while the object spins. Licenses are read
 * from WP8IAP at start, on a button press and after a successful purchase or report. Each
 * purchase, receipt, report and product-load callback appends a line to msg, which OnGUI draws
 * every frame.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using WP8IAP;

public class IAPTest : MonoBehaviour {
	/// <summary>
	/// Stays null if GetLicenses returns null; OnGUI then skips the license buttons.
	/// </summary>
	private List<ProductLicense> m_licenses;
	private string m_purchasedProductId;
	/// <summary>
	/// Only ever appended to, so the on-screen log grows with each callback.
	/// </summary>
	private string msg = "Messages\n";

	// Use this for initialization
	void Start () {
		m_licenses = WP8IAP.WP8IAP.GetLicenses();
	}
	
	void productLoadSuccess()
	{
		msg += "productLoadSuccess\n";
		Debug.LogError("productLoadSuccess");
	}

	void productLoadFailure(System.Exception e)
	{
		msg += "productLoadFailure: " + e.ToString() + "\n";
		Debug.LogError("productLoadFailure: " + e.Message);
	}

	void purchaseSuccess(string details)
	{
		msg += "purchaseSuccess: "+details + "\n";
		Debug.LogError("purchaseSuccess");
		// Reloaded so the license buttons reflect the new purchase.
		m_licenses = WP8IAP.WP8IAP.GetLicenses();
	}

	void purchaseFailure(System.Exception e)
	{
		msg += "purchaseFailure: " + e.ToString() + "\n";
		Debug.LogError("purchaseFailure: " + e.Message);
	}

	void receiptSuccess(string receipt)
	{
		msg += "receipt: " + receipt + "\n";
		Debug.LogError("receipt");
	}

	void receiptFailure(System.Exception e)
	{
		msg += "receiptFailure: " + e.ToString() + "\n";
		Debug.LogError("receiptFailure: " + e.Message);
	}

	void reportSuccess()
	{
		msg += "reportSuccess\n";
		Debug.LogError("reportSuccess");
		m_licenses = WP8IAP.WP8IAP.GetLicenses();
	}

	void reportFailure(System.Exception e)
	{
		msg += "reportFailure: " + e.ToString() + "\n";
		Debug.LogError("reportFailure: " + e.Message);
	}

	// Update is called once per frame
	void Update () {
		// Multiplying by deltaTime gives 200 degrees per second about the forward axis at any
		// frame rate.
		transform.Rotate(Vector3.forward, Time.deltaTime * 200.0f);
	}

	void OnGUI()
	{
		int x = 5;
		int y = 5;
		GUI.Label(new Rect(x, y, 200, 50), "AppId: " + WP8IAP.WP8IAP.GetAppId());
		y += 50;

		GUI.Label(new Rect(x, y, 200, 50), "Products: ");
		GUI.Label(new Rect(x+200, y, 1000, 1000), msg);

		// License buttons start below the header; each adds 50, so the first sits at y 250.
		y = 200;
		if(GUI.Button(new Rect(x + 400, y, 200, 50), "Get licenses: "))
		{
			m_licenses = WP8IAP.WP8IAP.GetLicenses();
		}
		
		if(m_licenses != null)
		foreach(ProductLicense license in m_licenses)
		{
			y += 50;
			// The button shows the id, active and consumable flags and the expiry date; clicking
			// it does nothing.
			if(GUI.Button(new Rect(x + 400, y, 200, 50), license.productId+"\na:"+license.isActive+" c:"+license.isConsumable+"\ne:"+license.expirationDate))
			{
			}
		}
	}
}
