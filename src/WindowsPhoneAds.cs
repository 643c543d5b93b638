/*
 * Creates Windows Phone ad controls through the Prime31 WinPhoneAd proxy. The static constructor,
 * on WP8 only, sets the shared application id and attaches debug logging to the engagement, error,
 * refresh and load events. Each Show method builds a config with its own ad unit, alignment and
 * pixel size, with auto-refresh on, and passes it to createAdControl. RemoveAd calls removeAd
 * without a platform check.
 */
using UnityEngine;
using Prime31.WinPhoneAdProxy;
using System;

public class WindowsPhoneAds : MonoBehaviour
{

	/// <summary>
	/// Assigned only in the static constructor on WP8, and copied into every config as
	/// applicationId; elsewhere it stays null, but the Show methods return early there.
	/// </summary>
	static string appID;



	static WindowsPhoneAds()
	{
		if (Application.platform == RuntimePlatform.WP8Player)
		{
			appID = "YOUR_WINPHONE_AD_APP_ID";

			WinPhoneAd.adIsEngagedChangedEvent += (string adUnitId, bool isEngaged) =>
			{
				Debug.Log( adUnitId + " isEngaged: " + isEngaged );
			};

			WinPhoneAd.adErrorOccurredEvent += (string adUnitId, Exception exc, string code) =>
			{
				Debug.Log( adUnitId + " adErrorOccurredEvent: " + exc.Message + ", code: " + code );
			};

			WinPhoneAd.adRefreshedEvent += ( (string adUnitId) =>
			{
				Debug.Log( adUnitId + " adRefreshed" );
			});

			WinPhoneAd.adLoadedEvent += (string adUnitId) =>
			{
				Debug.Log(adUnitId + " adLoadedEvent" );
			};
		}
	}

	public static void ShowXXLBannerAd()
	{
		if (Application.platform == RuntimePlatform.WP8Player)
		{
			// This is a 640 by 100 control at the bottom. The other Show methods differ only in
			// unit id, size (480x80, 300x50, 320x50) and alignment, and only ShowLargeBannerAd is
			// centred.
			var adConfig = new WinPhoneAdConfig
			{
				adUnitId = "YOUR_AD_UNIT_ID_XXL_BANNER",
				applicationId = appID,
				verticalAlignment = WinPhoneAdVerticalAlignment.Bottom,
				width = 640,
				height = 100,
				isAutoRefreshEnabled = true
			};

			WinPhoneAd.createAdControl(adConfig);
		}

	}

	public static void ShowTextAd()
	{
		if (Application.platform == RuntimePlatform.WP8Player)
		{
			var adConfig = new WinPhoneAdConfig
			{
				adUnitId = "YOUR_AD_UNIT_ID_TEXT",
				applicationId = appID,
				verticalAlignment = WinPhoneAdVerticalAlignment.Bottom,
				width = 480,
				height = 80,
				isAutoRefreshEnabled = true
			};

			WinPhoneAd.createAdControl(adConfig);
		}
	}

	public static void ShowLargeBannerAd()
	{
		if (Application.platform == RuntimePlatform.WP8Player)
		{
			var adConfig = new WinPhoneAdConfig
			{
				adUnitId = "YOUR_AD_UNIT_ID_LARGE_BANNER",
				applicationId = appID,
				verticalAlignment= WinPhoneAdVerticalAlignment.Center,
				width = 300,
				height = 50,
				isAutoRefreshEnabled = true
			};

			WinPhoneAd.createAdControl(adConfig);
		}
	}

	public static void ShowLargeBannerAd2()
	{
		if (Application.platform == RuntimePlatform.WP8Player)
		{
			var adConfig = new WinPhoneAdConfig
			{
				adUnitId = "YOUR_AD_UNIT_ID_LARGE_BANNER_2",
				applicationId = appID,
				verticalAlignment = WinPhoneAdVerticalAlignment.Bottom,
				width = 320,
				height = 50,
				isAutoRefreshEnabled = true
			};

			WinPhoneAd.createAdControl(adConfig);
		}
	}

	public static void RemoveAd()
	{
        WinPhoneAd.removeAd();
	}
}
