using UnityEngine;

namespace Start
{
	/// <summary>
	/// The MainMenu's level selection (PanelManager.levelSelectPanel with LevelManager): the game
	/// mode toggles (each a button carrying GameModeAttribute), the map grid of toggles carrying
	/// LevelSelectAttribute, and the start button. The garage's select button opens it.
	/// </summary>
	public partial class MainMenuScene
	{
		GameObject BuildLevelSelectPanel()
		{
			Transform panel = Ui.Obj("LevelSelectPanel", root, 0, 0, false).transform;
			LevelManager levels = panel.gameObject.AddComponent<LevelManager>();
			levels.panelManager = panelManager;
			levels.unavailableColor = new Color(0.3f, 0.3f, 0.3f);
			// The online search LevelManager starts; it does nothing until then. Its own object stays
			// active when the panel closes, so the Photon callbacks reach it.
			levels.multiplayerLobby = Ui.Obj("MultiplayerLobby", root).AddComponent<MultiplayerLobby>();
			levels.multiplayerLobby.enabled = false;
			Ui.Label(panel, "Title", 0, 280, "SelectMap");
			levels.dm = ModeToggle(panel, levels, "DeathMatch", -320);
			levels.tb = ModeToggle(panel, levels, "TeamBattle", 0);
			levels.kh = ModeToggle(panel, levels, "KingOfTheHill", 320);

			levels.mapGrid = Ui.Obj("MapGrid", panel);
			for (int i = 0; i <= MapScene.Maps.Length; i++)
			{
				MapScene.Map map = i < MapScene.Maps.Length ? MapScene.Maps[i] : new MapScene.Map(MapScene.ComingSoonMap, false, false, false);
				UIToggle toggle = Ui.Toggle(levels.mapGrid.transform, map.name, -480 + 240 * i, 40, map.name, levels, "ModifyMap");
				LevelSelectAttribute level = toggle.gameObject.AddComponent<LevelSelectAttribute>();
				level.levelName = map.name;
				level.supportKingOfTheHill = map.kingOfTheHill;
				level.supportTeamBattle = map.teamBattle;
				level.supportDeathMatch = map.deathMatch;
				Ui.Sprite(toggle.transform, "SelectToggle", 0, -40, "Checkmark");
			}
			Ui.Button(panel, "StartButton", 0, -200, "Play", levels, "StartGame");
			BackButton(panel);
			return panel.gameObject;
		}

		/// <summary>A radio toggle of the mode row; its click tells LevelManager the mode it carries.</summary>
		static UIToggle ModeToggle(Transform panel, LevelManager levels, string mode, float x)
		{
			UIToggle toggle = Ui.Toggle(panel, mode, x, 200, mode, null, null, 3);
			toggle.gameObject.AddComponent<GameModeAttribute>().gameMode = mode;
			Ui.OnClick(toggle.gameObject.AddComponent<UIButton>(), levels, "ChangeGameMode");
			return toggle;
		}
	}
}
