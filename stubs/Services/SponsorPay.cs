// Stands in for the SponsorPay (Fyber) Unity plug-in: SponsorPayPluginMonoBehaviour and its
// SponsorPayPlugin. Requests are accepted; no offer is ever found, so nothing is shown.
using UnityEngine;

public class SponsorPayPluginMonoBehaviour : MonoBehaviour
{
	static SponsorPay.SponsorPayPlugin pluginInstance;

	public static SponsorPay.SponsorPayPlugin PluginInstance
	{
		get
		{
			if (pluginInstance == null)
				pluginInstance = new SponsorPay.SponsorPayPlugin();
			return pluginInstance;
		}
	}
}

namespace SponsorPay
{
	public class SponsorPayPlugin
	{
		public void RequestBrandEngageOffers(string currencyName, bool queryVCS)
		{
		}
	}
}
