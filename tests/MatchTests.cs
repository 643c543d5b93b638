using System.Linq;
using System.Reflection;
using Start;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>Single-player matches against bots, started from the single-player garage's level selection.</summary>
	public class MatchTests
	{
		static Host StartMatch(string mode)
		{
			return TestHost.StartMatch(TestHost.Start(TestHost.EnglishTutorialDone), mode);
		}

		/// <summary>A match whose bots all stand still; its player.</summary>
		static Player StillBotsMatch(string mode, out Host host)
		{
			host = StartMatch(mode);
			foreach (Bot b in Object.FindObjectsOfType<Bot>())
				b.enabled = false;
			return Object.FindObjectOfType<Hud>()._Player;
		}

		/// <summary>Runs the match frame by frame until it is decided (Game.win).</summary>
		static void WaitForResult(Host host, System.Func<bool> won)
		{
			for (int i = 0; i < 3000 && !won(); i++)
				host.Run("wait 0.03");
			Assert.True(won());
		}

		[Theory]
		[InlineData("DeathMatch")]
		[InlineData("TeamBattle")]
		[InlineData("KingOfTheHill")]
		public void MatchEndsOnTimeWithItsResultOnTheRewardScreen(string mode)
		{
			Host host = StartMatch(mode);
			// The match's Game, as the HUD finds it (the test namespace hides the name).
			var game = Object.FindObjectOfType<Hud>()._Game;
			string hud = host.Run("show");
			Assert.Contains("scene ", hud);
			Assert.Contains("slider UI Root/Hud/GamePanel/HealthBar", hud);
			Assert.Contains("label UI Root/Hud/GamePanel/Timer", hud);
			Assert.Contains("label UI Root/Hud/GamePanel/RedScore", hud);
			game.GetType().GetField("roundTime", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(game, 15.0);

			WaitForResult(host, () => game.win);
			BotDummy me = game.botDummys.Single(b => b.isPlayer);
			if (game.deathMatch)
			{
				// A bot with more kills wins; the player's place counts those who did better.
				Assert.Contains(game.botDummys, b => !b.isPlayer && b.GetKills() > me.GetKills());
				Assert.Equal(Account.MatchResult.Defeat, Account.Instance.GetMatchResult());
				Assert.InRange(Account.Instance.GetDMPlace(), 2, 10);
			}
			else
			{
				int mine = me.red ? game.RedWinCount : game.BlueWinCount, theirs = me.red ? game.BlueWinCount : game.RedWinCount;
				Assert.Equal(mine > theirs ? Account.MatchResult.Victory : mine < theirs ? Account.MatchResult.Defeat : Account.MatchResult.Tie, Account.Instance.GetMatchResult());
			}
			Assert.Equal(me.GetKills(), Account.Instance.GetKills());

			host.Run("wait 4");
			string shown = host.Run("show");
			Assert.Contains("scene MainMenu", shown);
			Assert.Contains("UI Root/TankMenuPanel/RewardPanel/", shown);
		}

		[Fact]
		public void PlayersShotDamagesThenKillsABotAndLeavingIsADefeat()
		{
			Host host = StartMatch("DeathMatch");
			var game = Object.FindObjectOfType<Hud>()._Game;
			// The other bots hold still; before each shot the target stands 25 units in front of the player's cannon.
			Bot target = Object.FindObjectsOfType<Bot>().First();
			foreach (Bot b in Object.FindObjectsOfType<Bot>())
				b.enabled = b == target;
			Player player = Object.FindObjectOfType<Hud>()._Player;
			Transform cannon = player.GetComponentsInChildren<Transform>().First(t => t.name == "cannon");
			target.life = target.initialHealth = player.damage * 2.5f;
			System.Action place = () =>
			{
				Vector3 ahead = cannon.position + cannon.forward * 25f;
				target.transform.position = new Vector3(ahead.x, 0, ahead.z);
				target.rigidbody.velocity = Vector3.zero;
			};
			System.Action fire = () =>
			{
				place();
				host.Run("click FireButton");
			};

			// A shell that crosses a track hits that track: the target stands still, facing the cannon, its left track on the shell's line.
			float trackArmor = target.leftTrackArmor;
			target.enabled = false;
			place();
			target.transform.rotation = Quaternion.LookRotation(-new Vector3(cannon.forward.x, 0, cannon.forward.z));
			Transform leftTrack = target.GetComponentsInChildren<Transform>().First(t => t.name == "Lefttrack");
			target.transform.position += cannon.position + cannon.forward * 25f - leftTrack.position;
			host.Run("click FireButton");
			host.Run("wait 2.5");
			Assert.Equal(trackArmor - player.damage * 2, target.leftTrackArmor, 3);
			Assert.Equal(trackArmor, target.rightTrackArmor, 3);
			target.enabled = true;

			fire();
			host.Run("wait 2.5");
			Assert.True(target.alive);
			Assert.Equal(player.damage * 0.5f, target.life, 3);
			Assert.Equal("Player", target.shooterID);

			fire();
			host.Run("wait 1");
			Assert.False(target.alive);
			Assert.Contains("Player[ffffff] destroyed [b22222]" + target.botName, host.Run("show"));
			Assert.Equal(1, game.botDummys.Single(b => b.isPlayer).GetKills());
			Assert.Equal(1, game.botDummys.Single(b => b.name == target.botName).GetDeaths());

			// Leaving from the pause menu is a defeat and goes back to the start panel.
			host.Run("click MenuButton");
			host.Run("click LeaveGameButton");
			Assert.Contains("StartPanel/SinglePlayerButton", host.Run("show"));
			Assert.Equal(Account.MatchResult.Defeat, Account.Instance.GetMatchResult());
		}

		[Fact]
		public void TeammatesBackInRadarRangeShowOnTheRadarAgain()
		{
			Host host;
			Player player = StillBotsMatch("TeamBattle", out host);
			Bot[] mates = Object.FindObjectsOfType<Bot>().Where(b => b.red == player.red).ToArray();
			System.Action<float> place = distance =>
			{
				for (int i = 0; i < mates.Length; i++)
					mates[i].transform.position = player.transform.position + new Vector3(distance, 0, 10 * i);
			};
			place(300);
			host.Run("wait 0.5");
			place(20);
			host.Run("wait 0.5");
			string friend = "spriteName = \"" + (player.red ? "RadarRedFriend" : "RadarBlueFriend") + "\"";
			Assert.Equal(mates.Length, host.Run("find HudRadarDot").Split('\n').Count(l => l.Contains(friend)));
		}

		[Fact]
		public void ABotThatSawThePlayerLosesSightOfItBehindABlock()
		{
			Host host = StartMatch("DeathMatch");
			Bot bot = Object.FindObjectsOfType<Bot>().First();
			foreach (Bot b in Object.FindObjectsOfType<Bot>())
				b.enabled = b == bot;
			Player player = Object.FindObjectOfType<Hud>()._Player;
			player.life = player.initialHealth = 1000;
			FieldInfo onSight = typeof(Bot).GetField("enemyOnSight", BindingFlags.NonPublic | BindingFlags.Instance);
			// The cannon's collider is off, as the game keeps it on a living tank (Player.ResetPlayerTank):
			// the stand-in's box would lie on the bot's line of sight.
			bot.GetComponentsInChildren<BoxCollider>().First(c => c.name == "cannon").enabled = false;
			bot.enemy = player;
			// The bot holds still at (-20, 0, -45) while the player drives a unit a frame through the
			// points given and stays at the last; the bot checks its sight within two seconds.
			System.Func<Vector3[], bool> seesPlayerAfter = route =>
			{
				Vector3 at = player.transform.position;
				foreach (Vector3 to in route)
					for (int i = 0, frames = 75 + (int)(to - at).magnitude; i < frames; i++)
					{
						at = Vector3.MoveTowards(at, to, 1f);
						bot.transform.position = new Vector3(-20, 0, -45);
						player.transform.position = at;
						bot.rigidbody.velocity = player.rigidbody.velocity = Vector3.zero;
						host.Run("wait 0.03");
					}
				return (bool)onSight.GetValue(bot);
			};

			player.transform.position = new Vector3(0, 0, -45);
			Assert.True(seesPlayerAfter(new[] { new Vector3(0, 0, -45) }));
			// Behind the block at (-20, 3, -20).
			Assert.False(seesPlayerAfter(new[] { new Vector3(0, 0, 5), new Vector3(-20, 0, 5) }));
		}

		[Fact]
		public void AimingAtTheSkyKeepsTheGunFiring()
		{
			Host host;
			Player player = StillBotsMatch("DeathMatch", out host);
			// Looking up over the walls the sight's ray hits nothing.
			string shown = host.Run("drag 800 300 800 600 1") + host.Run("click FireButton");
			float shot = player.lastTimeShoot;
			shown += host.Run("wait " + (player.fireRate + 0.5f).ToString(System.Globalization.CultureInfo.InvariantCulture)) + host.Run("click FireButton");
			Assert.DoesNotContain("Exception", shown);
			Assert.True(player.lastTimeShoot > shot);
		}

		[Fact]
		public void TheCameraMovedOutOfABlockStaysOut()
		{
			Host host;
			Player player = StillBotsMatch("DeathMatch", out host);
			CameraTrigger trigger = player.GetComponentInChildren<CameraTrigger>();
			// The tank looks north just right of the block at (20, 3, 20) (x 15 to 25): the third-person
			// camera, 11 units behind, runs into the block's edge and moves out towards the tank.
			player.SetCamRot(Vector3.zero);
			player.transform.position = new Vector3(25.1f, 0, 33);
			host.Run("wait 1");
			// Out again, it looks back one unit towards the block's side, finds the block and stays out.
			for (int i = 0; i < 30; i++)
			{
				host.Run("wait 0.03");
				Assert.False(trigger.colliding);
			}
		}

		[Fact]
		public void EnemyBaseHeldAloneChangesOwnerAndWinsTheBattle()
		{
			Host host = StartMatch("TeamBattle");
			var game = Object.FindObjectOfType<Hud>()._Game;
			foreach (Bot b in Object.FindObjectsOfType<Bot>())
				b.enabled = false;
			Player player = Object.FindObjectOfType<Hud>()._Player;
			CapturePoint enemyBase = game.CapturePoints.Single(p => p.red != player.red);
			player.transform.position = enemyBase.transform.position;

			host.Run("wait 20");
			Assert.True(enemyBase.isBeingCaptured);
			Assert.True(enemyBase.health < enemyBase.baseHealth - 15f);
			Assert.Contains("base falls in", host.Run("show"));
			WaitForResult(host, () => game.win);
			Assert.Equal(player.red, enemyBase.red);
			Assert.Equal(Account.MatchResult.Victory, Account.Instance.GetMatchResult());
		}
	}
}
