// Stands in for Prime31's Vungle Android plug-in (VungleAndroid, VungleAndroidManager). Draws
// nothing. Like the real SDK, init starts caching an ad and a new one is cached after each play,
// so a video is available from init on. playAd plays it to its end at once, raising
// onAdStartEvent, onVideoViewEvent and onAdEndEvent in the real network's order.
using System;

public static class VungleAndroid
{
	/// <summary>
	/// Length of the stand-in's video, in milliseconds as the real plug-in reports it.
	/// </summary>
	const double videoLength = 15000;

	static bool initialised;

	public static void init(string appId)
	{
		initialised = true;
	}

	public static bool isVideoAvailable()
	{
		return initialised;
	}

	/// <summary>
	/// Without an available video nothing plays and no event is raised.
	/// </summary>
	public static void playAd(bool incentivized = false, string user = "")
	{
		if (!isVideoAvailable())
			return;

		VungleAndroidManager.RaiseAdStart();
		VungleAndroidManager.RaiseVideoView(videoLength, videoLength);
		VungleAndroidManager.RaiseAdEnd();
	}
}

public static class VungleAndroidManager
{
	public static event Action onAdStartEvent;

	public static event Action onAdEndEvent;

	/// <summary>
	/// Fired when a video finishes: the time watched and the video's length.
	/// </summary>
	public static event Action<double, double> onVideoViewEvent;

	internal static void RaiseAdStart()
	{
		if (onAdStartEvent != null)
			onAdStartEvent();
	}

	internal static void RaiseVideoView(double watched, double length)
	{
		if (onVideoViewEvent != null)
			onVideoViewEvent(watched, length);
	}

	internal static void RaiseAdEnd()
	{
		if (onAdEndEvent != null)
			onAdEndEvent();
	}
}
