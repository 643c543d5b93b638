/*
 * Checks multiplayer rooms through PhotonNetwork. Each test logs in its own new account, picks
 * team battle in the level selection and starts a room through InTeamBattleRoom, then checks what
 * follows. Room mode and map are read from the room's custom properties and compared with the
 * loaded scene and the game state. Leaving, a dropped connection and the saved region preference
 * are checked after that.
 */
using Start;
using Xunit;

namespace Game.Tests
{
	public class OnlineTests
	{
		/// <summary>A new user logged in, team battle picked in the multiplayer level selection and started.</summary>
		static Host InTeamBattleRoom(string user)
		{
			// Every test passes its own user name, because the account server is started once and
			// reused by every host in the process.
			Host host = TestHost.LoggedIn(user);
			host.Run("click SelectButton");
			host.Run("click LevelSelectPanel/TeamBattle");
			host.Run("click StartButton");
			return host;
		}

		[Fact]
		public void RoomFromLevelSelectionReachesTheMapWithItsMode()
		{
			Host host = InTeamBattleRoom("online_ann");
			// As in StartMatch, the tanks come in two seconds after the map, so three seconds
			// cover both.
			host.Run("wait 3");
			string shown = host.Run("show");
			Assert.Equal("TeamBattle", PhotonNetwork.room.customProperties["mode"]);
			// The scene that was loaded must be the one named by the room's map property.
			Assert.Contains("scene " + PhotonNetwork.room.customProperties["map"], shown);
			Assert.Contains("    teamBattle = True", host.Run("find Game"));
			Assert.Contains("label UI Root/Hud/GamePanel/RedScore (560,690) \"0\"", shown);
			Assert.Contains("tank online_ann/", shown);
			// Alone in the room, the player's score line is a red team line.
			host.Run("click MenuButton");
			// The wait gives the menu time to fill its score lines.
			host.Run("wait 2");
			Assert.Contains("    team = 1", host.Run("find RedLine"));
		}

		[Fact]
		public void ChatMessageShowsInTheRoom()
		{
			Host host = InTeamBattleRoom("online_ben");
			host.Run("click ChatButton");
			// Say returns the listing after the message is sent, so the chat line can be checked
			// at once.
			Assert.Contains("ChatWindow/Messages/Lines (240,300) \"[1] hello room\"", TestHost.Say(host, "hello room"));
		}

		[Fact]
		public void LeavingTheRoomOpensTheRewardScreen()
		{
			Host host = InTeamBattleRoom("online_cat");
			host.Run("click MenuButton");
			host.Run("click LeaveGameButton");
			string shown = host.Run("show");
			Assert.Contains("scene MainMenu", shown);
			Assert.Contains("RewardPanel/Defeat/Label (640,600) \"Defeat\"", shown);
			// With the room left, the client holds no room.
			Assert.Null(PhotonNetwork.room);
		}

		[Fact]
		public void LostConnectionReturnsToTheMenuTimedOut()
		{
			Host host = InTeamBattleRoom("online_dan");
			// The connection drops (the stand-in's server is this process, so the test drops it).
			PhotonNetwork.Disconnect();
			// One second lets the disconnect be handled and the main menu load.
			host.Run("wait 1");
			string shown = host.Run("show");
			Assert.Contains("scene MainMenu", shown);
			Assert.Contains("\"Lost connection to the server. Please check your internet connection.\"", shown);
			Assert.False(PhotonNetwork.connected);
		}

		[Fact]
		public void RegionIsKeptAfterARestart()
		{
			Host host = TestHost.Start(TestHost.EnglishTutorialDone);
			host.Run("click SettingsButton");
			host.Run("click Region/US");
			host.Run("click BackButton");
			Assert.Equal(CloudRegionCode.us, PhotonNetwork.PhotonServerSettings.PreferredRegion);
			// The US toggle is saved as the integer 1 under SelectedRegion, and the preferred
			// region in the server settings becomes us.
			Assert.Equal(1, UnityEngine.PlayerPrefs.GetInt("SelectedRegion"));
			host = TestHost.Restart();
			host.Run("click SettingsButton");
			Assert.Contains("toggle UI Root/SettingsPanel/Region/US (690,110) on", host.Run("show"));
		}
	}
}
