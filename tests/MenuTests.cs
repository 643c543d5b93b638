/*
 * Drives the main menu through the host's text commands and checks the printed listing of shown
 * objects, where each line holds a path, a position, an optional toggle state and a label. Every
 * test starts a fresh host on a new preferences file, so nothing carries over between tests. The
 * first test walks Escape back through pop-ups and panels until it quits, the second switches
 * language two ways and checks the labels follow, and the third saves settings, restarts from the
 * saved file and reads them back.
 */
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class MenuTests
	{
		[Fact]
		public void BackKeyClosesPopUpsWalksBackAndQuits()
		{
			// GamesWon is appended to the returning-user preferences; with it the start panel is
			// expected to show the Rating prompt.
			var host = TestHost.Start(TestHost.EnglishTutorialDone + "int\tGamesWon\t2\n");
			Assert.Contains("StartPanel/Rating/StoreReviewButton", host.Run("show"));
			// Escape here closes only the rating prompt, so Quitting must still be false.
			host.Run("key Escape");
			Assert.DoesNotContain("Rating", host.Run("show"));
			Assert.False(host.Quitting);

			host.Run("click MultiplayerButton");
			// Logging in with empty fields raises the error pop-up; the next Escape must close it
			// and keep the login panel.
			host.Run("click LoginButton");
			Assert.Contains("ErrorPopUp(Clone)/Message (640,390) \"Please fill in all fields.\"", host.Run("show"));
			host.Run("key Escape");
			string shown = host.Run("show");
			Assert.DoesNotContain("ErrorPopUp", shown);
			Assert.Contains("LoginPanel/RegisterButton", shown);

			host.Run("click RegisterButton");
			Assert.Contains("RegisterPanel/ConfirmPassword", host.Run("show"));
			// Each Escape steps back one level (register, then login, then start); only on the
			// bare start panel does it quit.
			host.Run("key Escape");
			Assert.Contains("LoginPanel/RegisterButton", host.Run("show"));
			host.Run("key Escape");
			Assert.Contains("StartPanel/SettingsButton", host.Run("show"));
			Assert.False(host.Quitting);
			host.Run("key Escape");
			Assert.True(host.Quitting);
		}

		[Fact]
		public void LanguageFollowsSettingsTogglesAndPopup()
		{
			var host = TestHost.Start(TestHost.EnglishTutorialDone);
			host.Run("click SettingsButton");
			host.Run("click LanguageTab");
			host.Run("click Russian");
			string shown = host.Run("show");
			Assert.Contains("SettingsPanel/SoundTab (640,640) \"Звук\"", shown);
			Assert.Contains("LanguagePanel/Russian (540,360) on \"Русский\"", shown);
			// The choice is kept as the string preference SelectedLanguage.
			Assert.Equal("Russian", PlayerPrefs.GetString("SelectedLanguage"));
			host.Run("click BackButton");
			Assert.Contains("SettingsButton (640,300) \"Настройки\"", host.Run("show"));

			host.Run("click SettingsButton");
			host.Run("click LanguageTab");
			// Typing into the pop-up is a second path to the language and turns the labels back to
			// English.
			host.Run("type LanguagePopup English");
			Assert.Contains("SettingsPanel/SoundTab (640,640) \"Sound\"", host.Run("show"));
		}

		[Fact]
		public void SettingsAreSavedOnCloseAndRestored()
		{
			var host = TestHost.Start(TestHost.EnglishTutorialDone);
			host.Run("click SettingsButton");
			host.Run("click InvertX");
			host.Run("click SoundTab");
			host.Run("type MusicVolume 0.8");
			host.Run("click BackButton");

			// Restart reloads the preferences file the last run wrote, so these values come back
			// only if closing settings saved them.
			host = TestHost.Restart();
			host.Run("click SettingsButton");
			Assert.Contains("ControlPanel/InvertX (340,540) on", host.Run("show"));
			host.Run("click SoundTab");
			// The typed 0.8 shows as the label "80", while the SoundManager field keeps 0.8.
			Assert.Contains("SoundPanel/MusicVolumeValue (790,350) \"80\"", host.Run("show"));
			Assert.Contains("musicVolume = 0.8", host.Run("find SoundManager"));
		}
	}
}
