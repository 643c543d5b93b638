/*
 * Drives the control editor and the in-game menu through the host's console commands, as a user
 * would, and reads the screen back with show and find. The first test moves the fire button,
 * enlarges the move pad, saves, checks the stored sizes, sees the layout in a match, then restores
 * the defaults. The second changes control settings from the pause menu and checks that resuming
 * applies them.
 */
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class EditorTests
	{
		[Fact]
		public void DraggedAndResizedLayoutIsSavedAndAppliedInAMatch()
		{
			var host = TestHost.Start(TestHost.EnglishTutorialDone);
			host.Run("click SettingsButton");
			host.Run("click EditControlsButton");
			Assert.Contains("EditPanel/Layout/FireButton/Label (1163,171) \"Fire\"", host.Run("show"));
			// Drags the fire button from its default spot to (700, 400) over half a second.
			host.Run("drag 1163 171 700 400 0.5");
			// Pinched far apart, the move pad stops at its largest size (0.25 x 0.45 of the screen).
			host.Run("pinch 156 131 40 700 0.5");
			host.Run("click SaveButton");
			Assert.Equal(new[] { 144, 144, 144, 144, 320, 321, 181, 179 }, PlayerPrefsX.GetIntArray("ButtonSizes", 0, 8));

			host.Run("click BackButton");
			host.Run("click BackButton");
			// The match runs on the same host, so its layout comes from what SaveButton stored.
			TestHost.StartMatch(host);
			Assert.Contains("button UI Root/Hud/GamePanel/FireButton (700,400) \"Fire\"", host.Run("show"));
			Assert.Contains("width = 320", host.Run("find GamePanel/MovePad"));
			host.Run("click MenuButton");
			host.Run("click LeaveGameButton");

			host.Run("click SettingsButton");
			host.Run("click EditControlsButton");
			Assert.Contains("FireButton/Label (700,400)", host.Run("show"));
			// Restores the default positions, including the move pad's width of 222.
			host.Run("click DefaultButton");
			Assert.Contains("FireButton/Label (1163,171)", host.Run("show"));
			Assert.Contains("width = 222", host.Run("find EditPanel/Layout/MoveButton"));
			// A pinch whose first finger lands beside the move pad (not selecting it) resizes it too.
			host.Run("pinch 100 131 160 400 0.5");
			Assert.Contains("width = 264", host.Run("find EditPanel/Layout/MoveButton"));
		}

		[Fact]
		public void IngameMenuTabsAndClosingApplyTheSettings()
		{
			var host = TestHost.StartMatch(TestHost.Start(TestHost.EnglishTutorialDone));
			host.Run("click MenuButton");
			Assert.Contains("ScorePanel/DeathMatch/Grid", host.Run("show"));
			host.Run("click SoundTab");
			Assert.Contains("IngameMenu/SoundPanel/Mute", host.Run("show"));
			host.Run("click ControlTab");
			host.Run("click CameraRotation");
			host.Run("click DynamicPad");
			host.Run("click ResumeButton");
			Assert.Contains("rotationState = Def", host.Run("find Player"));
			// The dynamic pad left its anchors and jumps to where the finger lands.
			string pad = host.Run("find GamePanel/MovePad");
			Assert.Contains("isAnchored = False", pad);
			host.Run("drag 400 300 420 330 0.5");
			// Only the first line of the find output is compared before and after the drag.
			Assert.NotEqual(pad.Split('\n')[0], host.Run("find GamePanel/MovePad").Split('\n')[0]);
		}
	}
}
