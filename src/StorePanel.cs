/*
 * Runs the store: Purchase sends IAPManager a product id built from the clicked button. Update
 * enables and colours the free-video button according to which ad source is ready, and any
 * completed video grants one diamond through onAdEndEvent.
 */
using UnityEngine;

public class StorePanel : MonoBehaviour {

	private TankManager tankManager;

	public BoxCollider adButtonCollider;
	public UISprite adButtonSprite;

	// Use this for initialization
	void Start () 
	{
		tankManager = transform.parent.GetComponent<TankManager>();
		VungleAndroidManager.onAdEndEvent += onAdEndEvent;
	}
	
	//PURCHASE ITEMS FROM STORE
	public void Purchase()
	{
		ShopAttributes att=UIButton.current.GetComponent<ShopAttributes>();
		string productID=string.Empty;

		// The id is the prefix followed by the index, e.g. index 2 with diamond set gives
		// "diamonds2" and index 0 without it gives "coins0".
		if(att.diamond)
			productID+="diamonds";
		else
			productID+="coins";

		productID+=att.index;
		IAPManager.PurchaseProduct(productID,string.Empty);
	}
	
	void OnEnable()
	{
		// The Chartboost handler is attached only while the panel is enabled.
		ChartboostAndroidManager.didCompleteRewardedVideoEvent += didCompleteRewardedVideoEvent;
	}

	void OnDisable()
	{
		ChartboostAndroidManager.didCompleteRewardedVideoEvent -= didCompleteRewardedVideoEvent;
	}

	void Update()
	{
		// The colour shows the first ready source: blue for Chartboost, green for Vungle, yellow
		// for Unity Ads, and grey with the button disabled when none is ready.
		if(ChartboostAndroid.hasCachedRewardedVideo("Default"))
		{
			adButtonCollider.enabled=true;
			adButtonSprite.color=Color.blue;
		}
		else if(VungleAndroid.isVideoAvailable())
		{
			adButtonCollider.enabled=true;
			adButtonSprite.color=Color.green;
		}
		else if(UnityEngine.Advertisements.Advertisement.isReady("rewardedVideoZone"))
		{
			adButtonCollider.enabled=true;
			adButtonSprite.color=Color.yellow;
		}
		else
		{
			adButtonCollider.enabled=false;
			adButtonSprite.color=Color.gray;
		}
	}
	
	public void WatchAd()
	{
		// Chartboost is tried first, then Unity Ads; the Vungle branch is reached when neither is
		// ready.
		if(ChartboostAndroid.hasCachedRewardedVideo("Default"))
		{
			ChartboostAndroid.showRewardedVideo("Default");
		}
		else if(UnityEngine.Advertisements.Advertisement.isReady("rewardedVideoZone"))
		{
			UnityEngine.Advertisements.Advertisement.Show("rewardedVideoZone",new UnityEngine.Advertisements.ShowOptions()
			                        { pause = true, resultCallback = c => { if(c.ToString() == "Finished") onAdEndEvent(); }});
		}
		else
		{
			VungleAndroid.playAd();
		}
	}
	
	/// <summary>
	/// Passes "1" to SetDiamonds, the same call that Continue in the reward screen uses with a
	/// minus-prefixed cost.
	/// </summary>
	void onAdEndEvent()
	{
		Account.Instance.SetDiamonds("1");
	}
	
	void didCompleteRewardedVideoEvent( int reward )
	{
		onAdEndEvent();
		Debug.Log("didCompleteRewardedVideoEvent. Reward: " + reward);
	}
}
