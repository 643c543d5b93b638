/*
 * Checks the first screen the program shows. Empty preferences lead to the language selection with
 * no start panel. Preferences with a language and a finished tutorial go straight to the start
 * panel, where Escape quits.
 */
using Xunit;

namespace Game.Tests
{
	public class StartTests
	{
		[Fact]
		public void NewUserSeesLanguageSelection()
		{
			// With no argument the preferences file is empty, so no language or tutorial flag is
			// stored.
			var host = TestHost.Start();
			string shown = host.Run("show");
			Assert.Contains("scene MainMenu", shown);
			Assert.Contains("button UI Root/LanguageSelection/English", shown);
			Assert.Contains("button UI Root/LanguageSelection/Russian", shown);
			Assert.DoesNotContain("StartPanel", shown);
		}

		[Fact]
		public void ReturningUserSeesStartPanelAndEscapeQuits()
		{
			var host = TestHost.Start(TestHost.EnglishTutorialDone);
			string shown = host.Run("show");
			Assert.DoesNotContain("LanguageSelection", shown);
			Assert.Contains("SinglePlayerButton (640,480) \"Single player\"", shown);
			Assert.Contains("MultiplayerButton (640,390) \"Multiplayer\"", shown);
			Assert.Contains("SettingsButton (640,300) \"Settings\"", shown);
			Assert.Contains("CreditsButton (640,210) \"Credits\"", shown);
			Assert.False(host.Quitting);
			host.Run("key Escape");
			// Escape on the bare start panel sets Quitting.
			Assert.True(host.Quitting);
		}
	}
}
