/*
 * On Awake, when Account reports the player came from a game and ads are not disabled in
 * PlayerPrefs, an Interstitial component shows a cached Chartboost interstitial at its location.
 * Separately, it then shows a Unity Ads ad from "pictureZone" if one is ready. MoreApps components
 * show nothing.
 */
using UnityEngine;

public class ChartBoostAdComponent : MonoBehaviour
{
    public enum AdType
    {
        Interstitial,
        MoreApps
    }

    public AdType adType = AdType.Interstitial;
    public bool ignoreOnComingFromGame = false;
    public string location = "Default";


    private void Awake()
    {
        if (Account.Instance.GetComingFromGame() && PlayerPrefs.GetString("AdsEnabled") != "false")
        {

            if (adType == AdType.Interstitial)
            {
                if (AndroidChartBoost.IsInterstitialCached(location))
                {
                    AndroidChartBoost.ShowInterstitialAd(location);
                }

                //UnityAds
                if (UnityEngine.Advertisements.Advertisement.isReady("pictureZone"))
                {
                    UnityEngine.Advertisements.Advertisement.Show("pictureZone");
                }


            }
        }
        else
        {
            // do nothing   
        }
    }



}
