/*
 * Holds one ad controller that survives scene loads. Awake removes duplicates and sets up Unity
 * Ads where supported; Start initialises Vungle, Chartboost (through AndroidChartBoost, only once)
 * and StartApp; OnEnable and OnDisable add and remove the Vungle event hooks as a pair. Every five
 * seconds Update re-caches any missing Chartboost ads, and ShowAd plays a Vungle video.
 */
using UnityEngine;

public class AdManager : MonoBehaviour
{
    private float currentTimer = 0;
    private float updateTimer = 5;


    void Awake()
    {
        DontDestroyOnLoad(this);

        // The count includes this object, so a later copy destroys its own game object and skips
        // ad setup, leaving the first as the only instance.
        if (FindObjectsOfType(GetType()).Length > 1)
        {
            Destroy(gameObject);
            return;
        }


        // Ads
        if (UnityEngine.Advertisements.Advertisement.isSupported)
        {
            UnityEngine.Advertisements.Advertisement.allowPrecache = true;

            UnityEngine.Advertisements.Advertisement.Initialize("YOUR_UNITY_ADS_GAME_ID", false);
            UnityEngine.Advertisements.Advertisement.debugLevel = UnityEngine.Advertisements.Advertisement.DebugLevel.NONE;
        }
        else
        {
            Debug.Log("Platform not supported");
        }
    }

    void Start()
    {
        VungleAndroid.init("YOUR_VUNGLE_APP_ID");

        if (!AndroidChartBoost.IsInitialised())
        {
            AndroidChartBoost.Initialise();
        }

        StartApp.StartAppWrapper.init();
        StartApp.StartAppWrapper.loadAd();
    }

    void OnEnable()
    {
        VungleAndroidManager.onVideoViewEvent += onViewEvent;
        VungleAndroidManager.onAdStartEvent += onAdStartEvent;
        VungleAndroidManager.onAdEndEvent += onAdEndEvent;
    }


    void OnDisable()
    {
        VungleAndroidManager.onVideoViewEvent -= onViewEvent;
        VungleAndroidManager.onAdStartEvent -= onAdStartEvent;
        VungleAndroidManager.onAdEndEvent -= onAdEndEvent;

    }

    public static void ToggleIcons(bool visible)
    {
    }
 

    void onViewEvent(double d, double t)
    {
    }

    void onAdStartEvent()
    {
    }

    void onAdEndEvent()
    {
    }

    public bool AdsAvailable()
    {
        return VungleAndroid.isVideoAvailable();
    }

    public void ShowAd()
    {
        VungleAndroid.playAd(false, string.Empty);
    }


    public void RemoveAd()
    {
    }

    void Update()
    {
        currentTimer += Time.deltaTime;
        // At 60 fps about 300 frames pass before a refresh; resetting to zero instead of
        // subtracting 5 drops any overshoot.
        if (currentTimer >= updateTimer)
        {
            UpdateAds(); ;
            currentTimer = 0;
        }
    }

    /// <summary>
    /// Requests only what is not already cached: a rewarded video at "Default" and interstitials at
    /// "MainMenu" and "RewardScreen", the caches AdComponent checks before showing.
    /// </summary>
    private void UpdateAds()
    {
        if (!ChartboostAndroid.hasCachedRewardedVideo("Default"))
        {
            ChartboostAndroid.cacheRewardedVideo("Default");
        }

        if (!ChartboostAndroid.hasCachedInterstitial("MainMenu"))
        {
            ChartboostAndroid.cacheInterstitial("MainMenu");
        }

        if (!ChartboostAndroid.hasCachedInterstitial("RewardScreen"))
        {
            ChartboostAndroid.cacheInterstitial("RewardScreen");
        }
    }
}
