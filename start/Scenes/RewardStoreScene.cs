/*
 * Builds the MainMenu's reward and store panels and the scene's monetization objects, wiring each
 * button to a method on the panel component that owns it. The store and reward panels both start
 * inactive under the garage's tank menu panel. Each purchase or booster button carries its own
 * attribute component (ShopAttributes or BoostAttribute) holding the values that button stands
 * for. The reward panel reads the store panel from panelManager, so BuildStorePanel has to run and
 * its result be stored there before BuildRewardPanel is called.
 */
using UnityEngine;

namespace Start
{
	/// <summary>
	/// The MainMenu's reward screen and store (both inside the garage's tank menu panel, where
	/// RewardPanel and StorePanel find TankManager as their parent), the rating pop-up, and the ad,
	/// billing and analytics objects of the scene.
	/// </summary>
	public partial class MainMenuScene
	{
		/// <summary>
		/// AdManager keeps itself across scenes; the ad components show an interstitial when the
		/// menu opens after a match.
		/// </summary>
		void BuildMonetization()
		{
			Ui.Obj("AdManager", null).AddComponent<AdManager>();
			Ui.Obj("IAPManager", null).AddComponent<IAPManager>();
			Ui.Obj("AnalyticsManager", null).AddComponent<AnalyticsManager>();
			// Both ad components share one object and the same location string, "MainMenu".
			GameObject ads = Ui.Obj("MenuAds", null);
			ads.AddComponent<AdComponent>().location = "MainMenu";
			ads.AddComponent<ChartBoostAdComponent>().location = "MainMenu";
		}

		/// <summary>The question and the two answers Rating.ReadInput tells apart by button name.</summary>
		static Rating RatingPopUp(Transform parent)
		{
			// Starts inactive; both answers send ReadInput to this same object, which tells them
			// apart by the button's name.
			Transform rating = Ui.Obj("Rating", parent, 0, 0, false).transform;
			Rating r = rating.gameObject.AddComponent<Rating>();
			r.question = Ui.Label(rating, "Question", 0, 80, "RateQuestion");
			Ui.MessageButton(rating, "StoreReviewButton", -150, -40, "RateGame", rating.gameObject, "ReadInput");
			Ui.MessageButton(rating, "FeedbackButton", 150, -40, "Feedback", rating.gameObject, "ReadInput");
			return r;
		}

		GameObject BuildStorePanel(TankManager tm)
		{
			// Built inactive; the store stays hidden until something activates it.
			Transform panel = Ui.Obj("StorePanel", panelManager.tankMenuPanel.transform, 0, 0, false).transform;
			StorePanel store = panel.gameObject.AddComponent<StorePanel>();
			GaragePanel(panel.gameObject, tm);
			Ui.Label(panel, "Title", 0, 260, "Shop");
			// Diamonds sit in the left column (x -300) and coins in the right (x 300), with index
			// 0 on the upper row and 1 on the lower. For example, index 1 of diamonds is 50 for
			// 3.99.
			Pack(panel, store, true, 0, 10, 0.99f, -300, 120);
			Pack(panel, store, true, 1, 50, 3.99f, -300, 20);
			Pack(panel, store, false, 0, 5000, 0.99f, 300, 120);
			Pack(panel, store, false, 1, 30000, 3.99f, 300, 20);
			UIButton ad = Ui.Button(panel, "WatchAdButton", 0, -120, "WatchVideoDiamond", store, "WatchAd");
			// The store keeps the ad button's collider and sprite rather than the button itself.
			store.adButtonCollider = ad.GetComponent<BoxCollider>();
			store.adButtonSprite = ad.GetComponent<UISprite>();
			BackButton(panel);
			return panel.gameObject;
		}

		/// <summary>A store button carrying its pack (ShopAttributes) and labelled with the amount.</summary>
		static void Pack(Transform panel, StorePanel store, bool diamond, int index, int amount, float price, float x, float y)
		{
			// For example, diamond with index 1 gives "Diamonds1".
			string name = (diamond ? "Diamonds" : "Coins") + index;
			UIButton button = Ui.Button(panel, name, x, y, diamond ? "Diamonds" : "Gold", store, "Purchase");
			ShopAttributes att = button.gameObject.AddComponent<ShopAttributes>();
			att.diamond = diamond;
			att.index = index;
			att.amount = amount;
			att.realPrice = price;
			// With amount 50 and price 3.99 the text is "50 {0} - $3.99". InvariantCulture keeps
			// the point as the decimal separator whatever the machine's locale is.
			button.transform.Find("Label").GetComponent<UILocalizeExtended>().textField = amount + " {0} - $" + price.ToString(System.Globalization.CultureInfo.InvariantCulture);
		}

		GameObject BuildRewardPanel(TankManager tm)
		{
			Transform panel = Ui.Obj("RewardPanel", panelManager.tankMenuPanel.transform, 0, 0, false).transform;
			RewardPanel reward = panel.gameObject.AddComponent<RewardPanel>();
			reward.killMultiplier = 10;
			reward.finishedMatch = 100;
			reward.tankTrack = tm.track;
			// Reads panelManager.storePanel, so the store panel must already be built and assigned
			// there.
			reward.storeTankPanel = panelManager.storePanel.GetComponent<TankPanel>();
			// All three result sprites share the position (0, 240).
			reward.victorySprite = ResultSprite(panel, "Victory");
			reward.defeatSprite = ResultSprite(panel, "Defeat");
			reward.tieSprite = ResultSprite(panel, "Tie");
			// The rows step down by 50, from 160 to -90.
			reward.killLabel = RewardLine(panel, "KillBonus", 160);
			reward.victoryLabel = RewardLine(panel, "VictoryBonus", 110);
			reward.progressLabel = RewardLine(panel, "ProgressBonus", 60);
			reward.totalLabel = RewardLine(panel, "Total", 10);
			reward.boosterLabel = RewardLine(panel, "Booster", -40);
			reward.earningsLabel = RewardLine(panel, "Earnings", -90);
			// The boost grows with the cost: 40 for no diamonds, 60 for 2, and 100 for 5.
			reward.adsButton = Booster(panel, reward, "VideoBooster", -400, "BoosterVideo", 40, 0);
			reward.smallButton = Booster(panel, reward, "SmallBooster", 0, "BoosterSmall", 60, 2);
			reward.bigButton = Booster(panel, reward, "BigBooster", 400, "BoosterBig", 100, 5);
			Ui.Button(panel, "StoreButton", -400, -290, "Shop", reward, "GoToTheStore");
			Ui.Button(panel, "ContinueButton", 400, -290, "Continue", reward, "Continue");

			// This inactive pop-up offers the store or closing; both of its buttons call the
			// reward panel.
			Transform popup = Ui.Obj("PopUp", panel, 0, 0, false).transform;
			reward.popup = popup.gameObject;
			Ui.Label(popup, "Message", 0, 60, "ErrorDiamond1");
			Ui.Button(popup, "GoToStoreButton", -150, -40, "Shop", reward, "GoToTheStore");
			Ui.Button(popup, "CloseButton", 150, -40, "Close", reward, "ClosePopUp");
			reward.rating = RatingPopUp(panel).gameObject;

			// The handler's reward screen is this same panel object.
			VideoAdHandler video = panel.gameObject.AddComponent<VideoAdHandler>();
			video.rewardScreen = panel.gameObject;
			return panel.gameObject;
		}

		static UISprite ResultSprite(Transform panel, string result)
		{
			UISprite sprite = Ui.Sprite(panel, result, 0, 240, result);
			Ui.Label(sprite.transform, "Label", 0, 0, result);
			return sprite;
		}

		static UILabel RewardLine(Transform panel, string key, float y)
		{
			// The title sits at x -150 and the value at x 150 on the same y, and the value starts
			// out as "=0".
			Ui.Label(panel, key + "Title", -150, y, key);
			return Ui.Label(panel, key + "Value", 150, y, "=0");
		}

		static UIButton Booster(Transform panel, RewardPanel reward, string name, float x, string key, int boost, int diamonds)
		{
			UIButton button = Ui.Button(panel, name, x, -180, key, reward, "UnlockBooster");
			// Every booster button calls UnlockBooster, so the values stored on this attribute are
			// what set one booster apart from another.
			BoostAttribute att = button.gameObject.AddComponent<BoostAttribute>();
			att.boost = boost;
			att.diamonds = diamonds;
			return button;
		}
	}
}
