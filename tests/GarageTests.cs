/*
 * Tests the garage: the tank track and its selection, buying a tank, planning and checking out
 * upgrades, buying and applying skins, the single-player garage and purchases refused for lack of
 * money. Each test drives a Host through commands and reads the "show" lines. Gold is traced from
 * the 5000 a new account starts with. Logging in again checks that purchases were stored with the
 * account.
 */
using System.Linq;
using Start;
using Xunit;

namespace Game.Tests
{
	public class GarageTests
	{
		/// <summary>Plans levels on the upgrade screen of the selected tank (e.g. "Armour", 2).</summary>
		static void Plan(Host host, string stat, int levels)
		{
			// Each click only plans one more level. No gold is spent until checkout.
			for (int i = 0; i < levels; i++)
				host.Run("click " + stat + "Plus");
		}

		/// <summary>15 levels on the selected tank, which opens the tank after it for sale.</summary>
		static void UpgradeFifteen(Host host)
		{
			host.Run("click UpgradeButton");
			Plan(host, "Armour", 5);
			Plan(host, "Fire", 5);
			Plan(host, "Speed", 5);
			host.Run("click CheckoutButton");
			// Escape leaves the upgrade screen for the tank track. These 15 levels cost 804 gold
			// (5000 to 4196).
			host.Run("key Escape");
		}

		static string Gold(string shown)
		{
			// First throws when no gold line is shown, which fails the test.
			return shown.Split('\n').First(l => l.Contains("MoneyPanel/Gold ("));
		}

		[Fact]
		public void TanksListedAndSelected()
		{
			Host host = TestHost.LoggedIn("gar_list");
			string shown = host.Run("show");
			// The selected tank sits at x 640 and the next ones follow 230 px apart.
			Assert.Equal(15, shown.Split('\n').Count(l => l.StartsWith("tank Garage/Track/Slider/")));
			Assert.Contains("tank Garage/Track/Slider/MKVI (640,360) owned \"Default\"", shown);
			Assert.Contains("tank Garage/Track/Slider/M15_42 (870,360) owned \"Default\"", shown);
			Assert.Contains("tank Garage/Track/Slider/T-70 (1100,360) locked \"Black\"", shown);
			Assert.Contains("TankDescription (640,610) \"Light 1 : MKVI\"", shown);

			// A 320 px drag to the left brings M15_42 from 870 into the centre slot.
			host.Run("drag 960 250 640 250 0.5");
			shown = host.Run("show");
			Assert.Contains("tank Garage/Track/Slider/M15_42 (640,360) owned", shown);
			Assert.Contains("TankDescription (640,610) \"Medium 1 : M15/42\"", shown);
			Assert.Contains("DamagePreview (1040,510) 0.48", shown);
			Assert.Contains("button UI Root/MenuPanel/UpgradeButton", shown);

			host.Run("click HeavyButton");
			host.Run("wait 3");
			// The wait gives the camera time to reach the heavy tanks' view.
			Assert.Contains("Garage/TankCamera position (4.0, 1.5, -7.0)", host.Run("find TankCamera"));
		}

		[Fact]
		public void TankBought()
		{
			Host host = TestHost.LoggedIn("gar_buy");
			UpgradeFifteen(host);
			string shown = host.Run("show");
			Assert.Contains("tank Garage/Track/Slider/T-70 (1100,360) buyable \"Greyscale\"", shown);
			Assert.Contains("\"4196\"", Gold(shown));

			// This drag brings T-70 from 1100 into the centre slot.
			host.Run("drag 960 250 320 250 0.5");
			host.Run("click UnlockButton");
			host.Run("wait 2");
			shown = host.Run("show");
			// The T-70 costs 1000 gold: 4196 - 1000 = 3196.
			Assert.Contains("\"3196\"", Gold(shown));
			Assert.Contains("tank Garage/Track/Slider/T-70 (640,360) owned", shown);
			Assert.Contains("TankDescription (640,610) \"Light 2 : T-70\"", shown);

			// Logging in again reloads the account, so gold and ownership must have been stored.
			TestHost.LogIn(host, "gar_buy");
			shown = host.Run("show");
			Assert.Contains("\"3196\"", Gold(shown));
			Assert.Contains("tank Garage/Track/Slider/T-70 (640,360) owned", shown);
		}

		[Fact]
		public void UpgradesCheckedOut()
		{
			Host host = TestHost.LoggedIn("gar_upgrade");
			host.Run("click UpgradeButton");
			Plan(host, "Fire", 1);
			// One planned reload level previews the level after it: a shorter reload, a longer bar.
			Plan(host, "Reload", 1);
			Assert.Contains("ReloadUpgradeSlider (640,360) 0.67", host.Run("show"));
			// Cancel drops every planned level, so with nothing planned the minus button is
			// disabled.
			host.Run("click CancelButton");
			Assert.Contains("FireMinus (490,540) \"-\" disabled", host.Run("show"));
			Plan(host, "Armour", 2);
			// Two armour levels cost 82, so checkout leaves 5000 - 82 = 4918.
			Assert.Contains("CompleteCost (940,100) \"82\"", host.Run("show"));
			host.Run("click CheckoutButton");
			string shown = host.Run("show");
			Assert.Contains("\"4918\"", Gold(shown));
			Assert.Contains("UpgradeCount (940,620) \"2 / 25\"", shown);

			host.Run("key Escape");
			TestHost.LogIn(host, "gar_upgrade");
			host.Run("click UpgradeButton");
			shown = host.Run("show");
			Assert.Contains("UpgradeCount (940,620) \"2 / 25\"", shown);
			Assert.Contains("ArmourValue (340,460) \"32.20 / 99.50\"", shown);
		}

		[Fact]
		public void SkinBoughtAndApplied()
		{
			Host host = TestHost.LoggedIn("gar_skin");
			// Five diamonds pay exactly for the skin. Once it is owned the buy button is gone.
			Account.Instance.SetDiamonds("5");
			host.Run("click CustomizationButton");
			host.Run("click 01Premium");
			string shown = host.Run("show");
			Assert.Contains("tank Garage/TurnTable/MKVI (640,360) \"Premium1\"", shown);
			Assert.Contains("SkinCost (640,160) \"5\"", shown);
			host.Run("click BuySkinButton");
			shown = host.Run("show");
			Assert.Contains("MoneyPanel/Diamonds (1240,680) \"0\"", shown);
			Assert.DoesNotContain("BuySkinButton", shown);

			host.Run("click ApplyButton");
			host.Run("click TankCustomPanel/BackButton");
			Assert.Contains("tank Garage/Track/Slider/MKVI (640,360) owned \"Premium1\"", host.Run("show"));
			TestHost.LogIn(host, "gar_skin");
			Assert.Contains("tank Garage/Track/Slider/MKVI (640,360) owned \"Premium1\"", host.Run("show"));
		}

		[Fact]
		public void SingleplayerGarage()
		{
			// Single player needs no login and offers three fixed owned tanks with T-70 selected.
			// It has no upgrade screen.
			Host host = TestHost.Start(TestHost.EnglishTutorialDone);
			host.Run("click SinglePlayerButton");
			string shown = host.Run("show");
			Assert.Equal(3, shown.Split('\n').Count(l => l.StartsWith("tank ")));
			Assert.Contains("tank Garage/Track/Slider/T-70 (640,360) owned", shown);
			Assert.Contains("tank Garage/Track/Slider/Panzer IV (870,360) owned", shown);
			Assert.Contains("tank Garage/Track/Slider/IS-1 (1100,360) owned", shown);
			Assert.Contains("TankDescription (640,610) \"Light 3 : T-70\"", shown);
			Assert.DoesNotContain("UpgradeButton", shown);
			Assert.Equal("T-70", Account.Instance.GetTankName());
		}

		[Fact]
		public void PurchasesRefusedWhenShort()
		{
			Host host = TestHost.LoggedIn("gar_short");
			host.Run("click CustomizationButton");
			host.Run("click 02Premium");
			host.Run("click BuySkinButton");
			// A new account cannot pay for this skin.
			Assert.Contains("\"You do not have enough diamonds.\"", host.Run("show"));
			host.Run("click OkButton");
			host.Run("click TankCustomPanel/BackButton");

			UpgradeFifteen(host);
			host.Run("click UpgradeButton");
			Plan(host, "Reload", 1);
			// A change of -4180 leaves 4196 - 4180 = 16 gold, which is too little for one reload
			// level or the 1000-gold T-70.
			Account.Instance.SetMoney("-4180");
			host.Run("wait 0.1");
			host.Run("click CheckoutButton");
			Assert.Contains("\"You do not have enough gold for these upgrades.\"", host.Run("show"));
			host.Run("click OkButton");
			host.Run("key Escape");

			host.Run("drag 960 250 320 250 0.5");
			host.Run("click UnlockButton");
			string shown = host.Run("show");
			// The refused purchase leaves the gold at 16 and the T-70 still buyable.
			Assert.Contains("\"You do not have enough gold to buy this tank.\"", shown);
			Assert.Contains("\"16\"", Gold(shown));
			Assert.Contains("T-70 (640,360) buyable", shown);
		}
	}
}
