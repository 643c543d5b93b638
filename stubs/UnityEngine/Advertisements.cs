// Stands in for the Unity Ads SDK (UnityEngine.Advertisements). Shows nothing: once initialised on
// a supported platform every zone is ready, and Show reports a finished video to its callback at
// once, as a video watched to its end does.
using System;

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed = 0, Skipped = 1, Finished = 2 }

	public class ShowOptions
	{
		public bool pause { get; set; }
		public Action<ShowResult> resultCallback { get; set; }
		public string gamerSid { get; set; }
	}

	public static class Advertisement
	{
		[Flags]
		public enum DebugLevel { NONE = 0, ERROR = 1, WARNING = 2, INFO = 4, DEBUG = 8 }

		public static DebugLevel debugLevel { get; set; }
		public static bool allowPrecache { get; set; }
		public static bool isInitialized { get; private set; }
		public static bool isShowing { get { return false; } }

		public static bool isSupported
		{
			get { return Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer; }
		}

		public static void Initialize(string appId, bool testMode = false)
		{
			if (isSupported)
				isInitialized = true;
		}

		public static bool isReady(string zoneId = null)
		{
			return isInitialized;
		}

		public static void Show(string zoneId = null, ShowOptions options = null)
		{
			ShowResult result = isReady(zoneId) ? ShowResult.Finished : ShowResult.Failed;
			if (options != null && options.resultCallback != null)
				options.resultCallback(result);
		}
	}
}
