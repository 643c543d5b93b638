// Stands in for Prime31's Chartboost Android plug-in (ChartboostAndroid, ChartboostAndroidManager).
// Draws nothing. Caching a location is immediate, and the has-cached checks answer true for it
// until an ad of that kind is shown there. A rewarded video that is shown plays to its end at
// once and raises didCompleteRewardedVideoEvent, as the real network does when a video finishes.
using System;
using System.Collections.Generic;

public static class ChartboostAndroid
{
	static HashSet<string> cachedInterstitials = new HashSet<string>();
	static HashSet<string> cachedMoreApps = new HashSet<string>();
	static HashSet<string> cachedRewardedVideos = new HashSet<string>();

	public static void init(string appId, string appSignature, bool shouldRequestInterstitialsInFirstSession)
	{
	}

	public static void setImpressionsUseActivities(bool impressionsUseActivities)
	{
	}

	public static void cacheInterstitial(string location)
	{
		cachedInterstitials.Add(location);
	}

	public static bool hasCachedInterstitial(string location)
	{
		return cachedInterstitials.Contains(location);
	}

	public static void showInterstitial(string location)
	{
		cachedInterstitials.Remove(location);
	}

	public static void cacheMoreApps(string location)
	{
		cachedMoreApps.Add(location);
	}

	public static bool hasCachedMoreApps(string location)
	{
		return cachedMoreApps.Contains(location);
	}

	public static void showMoreApps(string location)
	{
		cachedMoreApps.Remove(location);
	}

	public static void cacheRewardedVideo(string location)
	{
		cachedRewardedVideos.Add(location);
	}

	public static bool hasCachedRewardedVideo(string location)
	{
		return cachedRewardedVideos.Contains(location);
	}

	/// <summary>
	/// Like the real SDK, an uncached location is loaded and then shown. The reward is the one set
	/// for the location on the network's dashboard; there is none here, so it is 0.
	/// </summary>
	public static void showRewardedVideo(string location)
	{
		cachedRewardedVideos.Remove(location);
		ChartboostAndroidManager.RaiseDidCompleteRewardedVideo(0);
	}
}

public static class ChartboostAndroidManager
{
	/// <summary>
	/// Fired when a rewarded video has been watched to the end; carries the reward amount.
	/// </summary>
	public static event Action<int> didCompleteRewardedVideoEvent;

	internal static void RaiseDidCompleteRewardedVideo(int reward)
	{
		if (didCompleteRewardedVideoEvent != null)
			didCompleteRewardedVideoEvent(reward);
	}
}
