/*
 * When its object starts, shows one ad if Account reports the player came from a game and the
 * "AdsEnabled" preference is not "false". An unset preference reads as an empty string, so ads
 * stay on. Interstitial components try a cached Chartboost rewarded video, then a cached
 * Chartboost interstitial, then StartApp; MoreApps components show the Chartboost more-apps page.
 */
using UnityEngine;

public class AdComponent : MonoBehaviour
{
    public enum AdType
    {
        Interstitial,
        MoreApps
    }

    public AdType adType = AdType.Interstitial;
    public bool ignoreOnComingFromGame = false;
    public string location = "Default";



    private void Start()
    {
        if (Account.Instance.GetComingFromGame() && PlayerPrefs.GetString("AdsEnabled") != "false")
        {
            if (adType == AdType.Interstitial)
            {
                if (ChartboostAndroid.hasCachedRewardedVideo(location))
                {
                    ChartboostAndroid.showRewardedVideo(location);
                }
                else if (ChartboostAndroid.hasCachedInterstitial(location))
                {
                    ChartboostAndroid.showInterstitial(location);
                }
                else
                {
                    StartApp.StartAppWrapper.showAd();
                    // Requests another StartApp ad straight after showing one.
                    StartApp.StartAppWrapper.loadAd();
                }
            }
            else
            {
                ChartboostAndroid.showMoreApps(location);
            }
        }
        else
        {
            // do nothing   
        }
    }



}
