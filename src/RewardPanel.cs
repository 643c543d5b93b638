/*
 * Shows the post-match reward screen and settles what the player earns. Start shows the sprite for
 * the stored match result and refreshes the TankManager when online. InitStats then adds the kill,
 * victory or placement, and progress bonuses into matchBonus. One booster can raise earnings by a
 * percentage, either paid in diamonds through the small or big button or granted after a rewarded
 * video. AddBooster recomputes earnings and greys out all three buttons, and Continue commits
 * money and the diamond cost to the account before returning to tank selection.
 */
using UnityEngine;

public class RewardPanel : MonoBehaviour {

	public UISprite victorySprite;
	public UISprite defeatSprite;
	public UISprite tieSprite;
	public UILabel progressLabel;
	public UILabel victoryLabel;
	public UILabel killLabel;
	public UILabel totalLabel;
	public UILabel boosterLabel;
	public UILabel earningsLabel;
	public UIButton adsButton;
	public UIButton smallButton;
	public UIButton bigButton;
	public GameObject smallBooster;
	public GameObject bigBooster;
	
	/// <summary>
	/// These button components are looked up in Start and looked up again in Update while still
	/// null, so most uses below check for null first.
	/// </summary>
	private BoxCollider adsButtonCollider;
	private UISprite adsButtonSprite;
	private BoxCollider smallButtonCollider;
	private UISprite smallButtonSprite;
	private BoxCollider bigButtonCollider;
	private UISprite bigButtonSprite;
	
	/// <summary>
	/// Points per kill: 3 kills with a multiplier of 10 give a kill bonus of 30.
	/// </summary>
	public int killMultiplier;
	/// <summary>
	/// Scales the account's progress value into the progress bonus in InitStats.
	/// </summary>
	public int finishedMatch;
	
	private int boosterPercent;
	private int matchBonus;
	private int earnings;
	private int diamonds;
	private bool boosterUnlocked;
	private IAPManager manager;
	private TankManager tankManager;
	
	public GameObject popup;
	public GameObject tankTrack;
	public GameObject rating;
	
	public bool initialized = false;
	public bool ignoreNextInput = false;
	
	
	/// <summary>
	/// adsAvailable is polled in Update until it turns true; adWatched stops that polling and keeps
	/// the ad button grey once the video booster has been granted.
	/// </summary>
	private bool adsAvailable=false;
	private bool adWatched=false;


	// Store Panel that also can close the track 
	public TankPanel storeTankPanel;

	void OnEnable()
	{
		// Set the default popup state to disabled
		popup.SetActive(false);
	}

	void OnDisable()
	{
		// Start hides the tank track while this panel is shown, so it is shown again here.
		tankTrack.SetActive(true);
		
		//BOOSTER AD
		if(AndroidChartBoost.IsInitialised() && !boosterUnlocked)
		{
			// An interstitial is offered on leaving only when Chartboost is initialised, no
			// booster was taken and the AdsEnabled pref is not "false".
			if(PlayerPrefs.GetString("AdsEnabled")!="false")
			{
				// Chartboost's cached RewardScreen ad comes first, and Unity Ads' pictureZone is
				// the fallback.
				if(AndroidChartBoost.IsInterstitialCached("RewardScreen"))
					AndroidChartBoost.ShowInterstitialAd("RewardScreen");
				else if(UnityEngine.Advertisements.Advertisement.isReady("pictureZone"))
					UnityEngine.Advertisements.Advertisement.Show("pictureZone");
			}
		}
	}
	
	public void ClosePopUp()
	{
		popup.SetActive(false);
	}
	
	public void GoToTheStore()
	{
		Account.Instance.panelManager.GoToStore();
	}

	void Start () 
	{
		if(!AndroidChartBoost.IsInitialised())
			AndroidChartBoost.Initialise();
		
		
		// Continue sets closeTrack back to false when the player leaves this panel.
		if (storeTankPanel != null) {
						storeTankPanel.closeTrack = true;
				}
		//RATE APP
		if(Account.Instance.GetRewardScreen())
		{
			// The rating prompt opens once, when GamesWon is exactly 2 and RatedApp is not yet 1;
			// RatedApp is then stored so the prompt does not appear again.
			bool ratedApp=PlayerPrefs.GetInt("RatedApp",0)==1;
			int gamesPlayed=PlayerPrefs.GetInt("GamesWon",0);

			if(gamesPlayed==2 &&  !ratedApp)
			{
				rating.SetActive(true);
				PlayerPrefs.SetInt("RatedApp",1); //no need to show popup again
				PlayerPrefs.Save();
			}
		}
		
		tankTrack.SetActive(false);
		boosterUnlocked=false;
		tankManager=transform.parent.GetComponent<TankManager>();
		tankManager.counter=15;
		
		// Without a connection the player is sent back to the login panel, but the rest of Start
		// still runs.
		if(PanelManager.CheckForInternetConnection(true))
		{
			tankManager.Init(false);
			tankManager.CheckForCorruption();
			tankManager.UpdateCash();
		}
		else
		{
			Account.Instance.panelManager.ReturnToLoginPanel();
		}
		
		if(Account.Instance.GetMatchResult()==Account.MatchResult.Victory)
		{
			victorySprite.gameObject.SetActive(true);
			defeatSprite.gameObject.SetActive(false);
			tieSprite.gameObject.SetActive(false);
		}
		else if(Account.Instance.GetMatchResult()==Account.MatchResult.Defeat)
		{
			victorySprite.gameObject.SetActive(false);
			defeatSprite.gameObject.SetActive(true);
			tieSprite.gameObject.SetActive(false);
		}
		else if(Account.Instance.GetMatchResult()==Account.MatchResult.Tie)
		{
			victorySprite.gameObject.SetActive(false);
			defeatSprite.gameObject.SetActive(false);
			tieSprite.gameObject.SetActive(true);
		}
		
		manager=(IAPManager)FindObjectOfType(typeof(IAPManager));

		// Vungle's ad-end event grants the 40% booster through onAdEndEvent.
		VungleAndroidManager.onAdEndEvent += onAdEndEvent;
			
		// Each time Start runs, the paid booster buttons are re-enabled and turned white.
		smallButtonCollider=smallButton.GetComponent<BoxCollider>();
		if(smallButtonCollider)
			smallButtonCollider.enabled=true;
		
		smallButtonSprite=smallButton.GetComponentInChildren<UISprite>();
		if(smallButtonSprite)
			smallButtonSprite.color=Color.white;
		
		bigButtonCollider=bigButton.GetComponent<BoxCollider>();
		if(bigButtonCollider) 
			bigButtonCollider.enabled=true;
		
		bigButtonSprite=bigButton.GetComponentInChildren<UISprite>();
		if(bigButtonSprite)
			bigButtonSprite.color=Color.white;
		
		adsAvailable=GetAdsAvailable();
		
		if(adsAvailable && !boosterUnlocked)
		{
			adsButtonCollider=adsButton.GetComponent<BoxCollider>();
			if(adsButtonCollider!=null)
				adsButtonCollider.enabled=true;
			
			adsButtonSprite=adsButton.GetComponentInChildren<UISprite>();
			if(adsButtonSprite!=null)
				adsButtonSprite.color=Color.white;
		}
		
		InitStats();
	}
	
	void Update()
	{
		if(adsButtonCollider==null)
			adsButtonCollider=adsButton.GetComponent<BoxCollider>();
		if(adsButtonSprite==null)
			adsButtonSprite=adsButton.GetComponentInChildren<UISprite>();
		
		
		if(smallButtonCollider==null)
			smallButtonCollider=smallButton.GetComponent<BoxCollider>();
		if(smallButtonSprite==null)
			smallButtonSprite=smallButton.GetComponentInChildren<UISprite>();
			
		if(bigButtonCollider==null)
			bigButtonCollider=bigButton.GetComponent<BoxCollider>();
		if(bigButtonSprite==null)
			bigButtonSprite=bigButton.GetComponentInChildren<UISprite>();
		
		// After an ad has been watched, availability is no longer polled.
		if(!adWatched && !adsAvailable)
			adsAvailable=GetAdsAvailable();

		if(adsAvailable && !boosterUnlocked)
		{
			if(adsButtonCollider)adsButtonCollider.enabled=true;
			if(adsButtonSprite)adsButtonSprite.color=Color.white;
		}
		
		
		// This block runs after the one above, so a watched or missing ad always leaves the button
		// grey, even if the first block turned it white.
		if(!adsAvailable || adWatched)
		{
			if(adsButtonCollider)adsButtonCollider.enabled=false;
			if(adsButtonSprite)adsButtonSprite.color=Color.gray;
		}
	}
	
	
	
	/// <summary>
	/// With 3 kills × 10, a victory, finishedMatch 100 and progress 0.5, the result is kill 30 +
	/// victory 50 + progress 50 = 120. This sum is shown both as the total and as the starting
	/// earnings.
	/// </summary>
	private void InitStats()
	{
		int killB=Account.Instance.GetKills()*killMultiplier;
		killLabel.text=killB.ToString();
		
		int victoryB=0;
		
		if(Account.Instance.GetMatchResult()!=Account.MatchResult.Victory)
			victoryB=0;
		else
			victoryB=50;
		
		// A deathmatch place from 1 to 5 replaces the victory value with (6 − place) × 10, so
		// place 2 gives 40; a place of 0 leaves the value unchanged.
		if(Account.Instance.GetDMPlace()!=0 && Account.Instance.GetDMPlace()<=5)
		{
			int k=6-Account.Instance.GetDMPlace();
			victoryB=k*10;
		}
		
		victoryLabel.text=victoryB.ToString();
		
		
		// The cast truncates toward zero, so 100 × 0.456 gives 45.
		int progressB=(int)(finishedMatch*Account.Instance.GetProgress());
		progressLabel.text=progressB.ToString();
		
		
		matchBonus=(progressB)+victoryB+killB;
		
		totalLabel.text=matchBonus.ToString();
		
		
		earnings=matchBonus;
		earningsLabel.text=earnings.ToString();
	}
	
	private void UpdateStats()
	{
		// The booster is a truncated percentage of matchBonus: 120 at 40% gives 48 and earnings of
		// 168, while 117 at 40% gives 46.8, shown as 46.
		int booster=(int)((matchBonus*boosterPercent)/100.0f);
		boosterLabel.text=booster.ToString();
		
		earnings=matchBonus+booster;
		earningsLabel.text=earnings.ToString();
	}
	
	/// <summary>
	/// Reads the boost percent and diamond cost from the BoostAttribute on the clicked button.
	/// </summary>
	public void UnlockBooster()
	{
		BoostAttribute attributes=UIButton.current.GetComponent<BoostAttribute>();
		int boostPercent=attributes.boost;
		diamonds=attributes.diamonds;
		
		// A boost of 40 marks the ad button. On Android it plays a Vungle video, or else a Unity
		// Ads rewarded video, and the booster is added later by onAdEndEvent rather than here.
		if(boostPercent==40)
		{
			if(Application.platform==RuntimePlatform.Android)
			{
				if(VungleAndroid.isVideoAvailable())
				{
					VungleAndroid.playAd();
					
					adsButtonCollider.enabled=false;
					adsButtonSprite.color=Color.gray;
				}
				else if(UnityEngine.Advertisements.Advertisement.isReady("rewardedVideoZone"))
					UnityEngine.Advertisements.Advertisement.Show("rewardedVideoZone",new UnityEngine.Advertisements.ShowOptions()
               	              { pause = true, resultCallback = c => { if(c.ToString() == "Finished") onAdEndEvent(); }});
			}			
			
			return;
		}		
		
		// When the player is short of diamonds, the cost is cleared so Continue deducts nothing,
		// and the popup appears instead.
		if(Account.Instance.GetPlayerDiamonds()<diamonds)
		{
			diamonds=0;
			popup.SetActive(true);
			return;
		}
		
		// With zero earnings no booster is applied and the cost is cleared.
		if(earnings>0)
			AddBooster(boostPercent);
		else
			diamonds=0;
	}

	/// <summary>
	/// Used by both the paid buttons and the ad callback; setting boosterUnlocked and disabling all
	/// three colliders lets only one booster apply per screen.
	/// </summary>
	public void AddBooster(int boostPercent)
	{
		GA.API.Business.NewEvent("Add Booster", "Booster", boostPercent);
		boosterPercent=boostPercent;
		boosterUnlocked=true;
		
		UpdateStats();

		
		if(adsButtonCollider)
			adsButtonCollider.enabled=false;
		if(smallButtonCollider) 
			smallButtonCollider.enabled=false;
		if(bigButtonCollider) 
			bigButtonCollider.enabled=false;
		
		if(adsButtonSprite)
			adsButtonSprite.color=Color.grey;
		if(smallButtonSprite)
			smallButtonSprite.color=Color.gray;
		if(bigButtonSprite)
			bigButtonSprite.color=Color.gray;
		
		tankManager.UpdateCash();
	}
	
	void UpdateAds()
	{	
		SponsorPay.SponsorPayPlugin sponsorPayPlugin=SponsorPayPluginMonoBehaviour.PluginInstance;
		sponsorPayPlugin.RequestBrandEngageOffers("Unlock",false);
	}
	
	/// <summary>
	/// diamonds holds the cost of the last clicked booster button, or 0 after a refused purchase,
	/// and is passed to SetDiamonds with a minus sign in front.
	/// </summary>
	public void Continue()
	{
		Account.Instance.SetMoney(earnings.ToString());
		Account.Instance.SetDiamonds("-" + diamonds.ToString());
		
		Account.Instance.panelManager.StartAtTankSelection();
		
		this.gameObject.SetActive(false);

		if (storeTankPanel != null) {
			storeTankPanel.closeTrack = false;
		}
	}
	
	

	
	/// <summary>
	/// Called by the Vungle end event and by the Unity Ads callback; clearing adsAvailable and
	/// setting adWatched keep the ad button grey in Update.
	/// </summary>
	private void onAdEndEvent()
	{
		AddBooster(40);
		adWatched=true;
		adsAvailable=false;
	}
	
	/// <summary>
	/// True when Vungle or Unity Ads' rewardedVideoZone has a video ready.
	/// </summary>
	private bool GetAdsAvailable()
	{
		if(VungleAndroid.isVideoAvailable())
			return true;
		
		if(UnityEngine.Advertisements.Advertisement.isReady("rewardedVideoZone"))
			return true;
			
		return false;
	}
}
