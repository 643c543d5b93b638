/*
 * Static front for the Chartboost Android calls: each method acts only on Android and otherwise
 * does nothing or reports false. Initialise starts the SDK and records this in a flag that
 * IsInitialised returns, which AdManager checks so setup happens once. Interstitial methods take
 * their location from the caller; the more-apps methods always use "None".
 */
using UnityEngine;

public class AndroidChartBoost : MonoBehaviour
{
    /// <summary>
    /// Set true only by a successful Initialise on Android; false before the first call and on
    /// other platforms.
    /// </summary>
    static bool isInitialised = false;

    public static void Initialise()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            ChartboostAndroid.init("YOUR_CHARTBOOST_APP_ID",
                "YOUR_CHARTBOOST_APP_SIGNATURE",
                true);

            ChartboostAndroid.setImpressionsUseActivities(true);
            isInitialised = true;

        }
        else { isInitialised = false; }
    }
    public static void CacheInterstitialAd(string location)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            ChartboostAndroid.cacheInterstitial(location);
        }
    }

    /// <summary>
    /// Off Android this reports nothing cached, so callers such as ChartBoostAdComponent never try
    /// to show.
    /// </summary>
    public static bool IsInterstitialCached(string location)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
           return ChartboostAndroid.hasCachedInterstitial(location);
        }
        return false;
    }

    public static void ShowInterstitialAd(string location)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            ChartboostAndroid.showInterstitial(location);
        }
    }

    public static void CacheMoreApps()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            // Caching, checking and showing more-apps all use the same "None" location, so the
            // three calls must stay in step.
            ChartboostAndroid.cacheMoreApps("None");
        }
    }

    public static bool HasCachedMoreApps()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
           return ChartboostAndroid.hasCachedMoreApps("None");
        }
        return false;
    }
    public static void ShowMoreApps()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            ChartboostAndroid.showMoreApps("None");
        }
    }

    public static bool IsInitialised()
    {
        return isInitialised;
    }
}
