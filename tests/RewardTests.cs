/*
 * Checks the reward screen that the main menu opens after a match, and how its earnings reach the
 * account. AfterWonMatch sets the match result on the Account singleton and then loads MainMenu,
 * so the menu opens on the reward panel. The tests read the bonus breakdown, the gold paid out on
 * Continue, the diamond booster refused or charged, a store purchase refused and a diamond added
 * for a watched video.
 */
using Start;
using Xunit;

namespace Game.Tests
{
	public class RewardTests
	{
		/// <summary>The MainMenu as a won match opens it: 3 kills, the whole match played.</summary>
		static string AfterWonMatch(Host host)
		{
			// All of these must be set before the scene loads, because the menu reads them when it
			// starts; the reward screen and coming-from-game flags make it open the reward panel
			// rather than the start panel.
			Account.Instance.SetMatchResult(Account.MatchResult.Victory, 0);
			Account.Instance.SetKills(3);
			Account.Instance.SetProgress(1f);
			Account.Instance.SetRewardScreen(true);
			Account.Instance.SetComingFromGame(true);
			host.Start("MainMenu");
			return host.Run("show");
		}

		[Fact]
		public void RewardEarningsArePaidIntoTheAccount()
		{
			Host host = TestHost.LoggedIn("rewarded");
			string shown = AfterWonMatch(host);
			Assert.Contains("RewardPanel/Victory/Label (640,600) \"Victory\"", shown);
			Assert.DoesNotContain("RewardPanel/Defeat", shown);
			// 3 kills give 30, the victory 50 and the whole match played 100, so the earnings are
			// 30 + 50 + 100 = 180.
			Assert.Contains("RewardPanel/KillBonusValue (790,520) \"30\"", shown);
			Assert.Contains("RewardPanel/VictoryBonusValue (790,470) \"50\"", shown);
			Assert.Contains("RewardPanel/ProgressBonusValue (790,420) \"100\"", shown);
			Assert.Contains("RewardPanel/EarningsValue (790,270) \"180\"", shown);
			host.Run("click ContinueButton");
			shown = host.Run("show");
			Assert.DoesNotContain("RewardPanel", shown);
			Assert.Contains("MenuPanel/SelectButton", shown);
			// 5180 gold after Continue means the new account held 5000 and the 180 were added.
			Assert.Contains("MoneyPanel/Gold (1040,680) \"5180\"", shown);
		}

		[Fact]
		public void BoosterIsRefusedWithoutDiamonds()
		{
			Host host = TestHost.LoggedIn("nodiamonds");
			AfterWonMatch(host);
			host.Run("click SmallBooster");
			string shown = host.Run("show");
			Assert.Contains("RewardPanel/PopUp/Message (640,420) \"You do not have enough diamonds.\"", shown);
			// The booster stays at 0, and later the gold is the unboosted 5180.
			Assert.Contains("RewardPanel/BoosterValue (790,320) \"0\"", shown);
			host.Run("click PopUp/CloseButton");
			host.Run("click ContinueButton");
			shown = host.Run("show");
			Assert.Contains("MoneyPanel/Gold (1040,680) \"5180\"", shown);
			Assert.Contains("MoneyPanel/Diamonds (1240,680) \"0\"", shown);
		}

		[Fact]
		public void PaidBoosterIsChargedAndLocksTheVideoBooster()
		{
			Host host = TestHost.LoggedIn("boosted");
			host.Run("click ShopButton");
			// Two watched videos give two diamonds, since each one adds one.
			host.Run("click StorePanel/WatchAdButton");
			host.Run("click StorePanel/WatchAdButton");
			AfterWonMatch(host);
			host.Run("click SmallBooster");
			string shown = host.Run("show");
			// The paid booster raises 180 to 288, that is 60% more, and both diamonds are spent,
			// as the 0 after Continue shows.
			Assert.Contains("RewardPanel/EarningsValue (790,270) \"288\"", shown);
			Assert.Contains("RewardPanel/VideoBooster (240,180) \"Watch a video: +40%\" disabled", shown);
			// The video booster is disabled, so clicking it changes nothing and the gold is 5000 +
			// 288 = 5288.
			host.Run("click VideoBooster");
			host.Run("click ContinueButton");
			shown = host.Run("show");
			Assert.Contains("MoneyPanel/Gold (1040,680) \"5288\"", shown);
			Assert.Contains("MoneyPanel/Diamonds (1240,680) \"0\"", shown);
		}

		[Fact]
		public void StorePurchaseIsRefusedAsUnpaid()
		{
			Host host = TestHost.LoggedIn("unpaid");
			host.Run("click ShopButton");
			host.Run("click StorePanel/Diamonds0");
			string shown = host.Run("show");
			// The purchase is refused and no diamonds are added.
			Assert.Contains("ErrorPopUp(Clone)/Message (640,390) \"The purchase failed.\"", shown);
			Assert.Contains("MoneyPanel/Diamonds (1240,680) \"0\"", shown);
		}

		[Fact]
		public void WatchedVideoAddsADiamond()
		{
			Host host = TestHost.LoggedIn("watcher");
			host.Run("click ShopButton");
			host.Run("click StorePanel/WatchAdButton");
			Assert.Contains("MoneyPanel/Diamonds (1240,680) \"1\"", host.Run("show"));
		}
	}
}
