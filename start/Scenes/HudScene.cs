using UnityEngine;

namespace Start
{
	/// <summary>
	/// UIScene, which Game.Awake adds to every map: the match HUD (Hud with its widgets: menu, fire,
	/// zoom and move buttons, radar, crosshair, health bars, timer, team scores, kill feed and
	/// notifications), the GamePanel that lays the buttons out, the pause menu (SettingsPanel and
	/// IngameMenuPanel with the scoreboard, resume and exit) and the chat window the online match
	/// uses. Its UI root sits away from the map so the widgets' colliders never meet the tanks.
	/// </summary>
	public static class HudScene
	{
		public static void RegisterPrefabs()
		{
			Engine.RegisterPrefab("HudKillText", () => KillTextPrefab(1f));
			// Notices start transparent; Game shows the one it needs.
			Engine.RegisterPrefab("HudNotice", () => KillTextPrefab(0f));
			Engine.RegisterPrefab("HudRadarDot", RadarDotPrefab);
			Engine.RegisterPrefab("HudHitIndicator", HitIndicatorPrefab);
		}

		public static void Build()
		{
			Transform root = Ui.Obj("UI Root", null).transform;
			root.position = new Vector3(0, 1000, 0);
			UIRoot uiRoot = root.gameObject.AddComponent<UIRoot>();
			Camera uiCamera = Ui.Camera("Camera", root, -1).GetComponent<Camera>();

			GameObject hudObject = Ui.Obj("Hud", root);
			Hud hud = hudObject.AddComponent<Hud>();
			hud.uiRoot = uiRoot;
			hud.uiCamera = uiCamera;
			// Hud sends SetMobileOn to the menu button's parent, the Hud itself.
			hud.menuButton = Ui.Button(hudObject.transform, "MenuButton", 560, 320, "=II", hud, "Pause").GetComponent<UISprite>();
			BuildGamePanel(hud);
			BuildMenu(hud);
			BuildChatWindow(hud);
			if (Application.loadedLevelName == TutorialScene.Name)
				TutorialScene.BuildHud(hud);
		}

		static void BuildGamePanel(Hud hud)
		{
			GameObject panel = Ui.Obj("GamePanel", hud.transform);
			hud.gamePanel = panel;
			GamePanel gp = panel.AddComponent<GamePanel>();
			gp.parentWidget = panel.AddComponent<UIWidget>();
			gp.parentWidget.SetDimensions(Screen.width, Screen.height);
			Transform t = panel.transform;

			// Buttons and pad are anchored to the panel; GamePanel.Load sets their fractions.
			UIButton fire = Ui.Button(t, "FireButton", 0, 0, "Fire", hud, "Shoot");
			hud.fireButtonWidget = gp.fireButton = Anchored(fire.gameObject, gp.parentWidget);
			hud.fireButton = Ui.Sprite(fire.transform, "Icon", 0, 0);
			GameObject zoom = Ui.Obj("ZoomButton", t);
			hud.zoomButtonWidget = gp.zoomButton = Anchored(zoom, gp.parentWidget);
			zoom.AddComponent<ReplaceBoxCollider>();
			Ui.OnClick(zoom.AddComponent<UIButton>(), hud, "ChangeCamera");
			Ui.Label(zoom.transform, "Label", 0, 0, "Zoom");
			hud.zoomButton = Ui.Sprite(zoom.transform, "Icon", 0, 0);
			GameObject move = Ui.Obj("MovePad", t);
			gp.moveButton = Anchored(move, gp.parentWidget);
			gp.moveButtonAnchor = move.transform;
			hud.dynamicMovePad = Ui.Sprite(move.transform, "Pad", 0, 0);
			hud.dynamicMovePad.SetDimensions(200, 200);
			gp.moveKnob = hud.movePadIndicator = Ui.Sprite(move.transform, "Knob", 0, 0);
			BuildRadar(hud, gp);

			// The crosshair: its container follows the aim height, the aim mark the cannon.
			hud.crosshairContainer = Ui.Obj("Crosshair", t);
			hud.crossHairCenter = Ui.Sprite(Ui.Obj("CenterHolder", hud.crosshairContainer.transform).transform, "Center", 0, 0);
			hud.crossHairCircle = Ui.Sprite(Ui.Obj("CircleHolder", hud.crosshairContainer.transform).transform, "Circle", 0, 0);
			hud.crossHairCircle.SetDimensions(100, 100);
			hud.crossHair = Ui.Sprite(Ui.Obj("AimHolder", t).transform, "Aim", 0, 0);
			hud.reloadIndicator = Ui.Obj("Reload", t).AddComponent<UITexture>();
			hud.reloadIndicatorBG = Ui.Sprite(t, "ReloadBackground", 0, 0);

			hud.playerHealthBarObject = Ui.Obj("HealthBar", t, -450, 320);
			hud.playerHealthBar = Bar(hud.playerHealthBarObject);
			hud.enemyHealthBar = Bar(Ui.Obj("EnemyHealthBar", t, 0, 180));
			Ui.Sprite(hud.enemyHealthBar.transform, "Background", 0, 0);
			hud.nameTag = Ui.Label(t, "NameTag", 0, 230, "=");
			hud.tankInfo = Ui.Label(t, "TankInfo", 0, 205, "=");
			hud.gameEndTimer = Ui.Label(t, "Timer", 0, 330, "=");
			hud.redTeamScore = Ui.Label(t, "RedScore", -80, 330, "=0");
			hud.blueTeamScore = Ui.Label(t, "BlueScore", 80, 330, "=0");
			hud.winText = Ui.Label(t, "WinText", 0, 60, "=");
			hud.balanceText = Ui.Label(t, "BalanceText", 0, 100, "=");
			hud.hitIndicatorObject = Engine.LoadPrefab("HudHitIndicator").GetComponent<HitIndicator>();

			hud.killTextHandler = TextList(t, "KillFeed", "HudKillText", 380, 120, 480, 160, 4);
			hud.killTextHandler.waitInSeconds = 10f;
			hud.notificationHandler = TextList(t, "Notifications", "HudNotice", 0, 120, 500, 120, 3);
			// Spawn time and capture messages stay until switched off.
			hud.notificationHandler.stayStill = true;
		}

		/// <summary>A widget anchored on all sides to the panel, which GamePanel places by fractions.</summary>
		static UIWidget Anchored(GameObject go, UIWidget parent)
		{
			UIWidget w = go.GetComponent<UIWidget>() ?? go.AddComponent<UISprite>();
			w.leftAnchor.target = w.rightAnchor.target = w.bottomAnchor.target = w.topAnchor.target = parent.transform;
			return w;
		}

		/// <summary>A health bar: a slider whose "Foreground" sprite Hud and Player colour.</summary>
		static UISlider Bar(GameObject go)
		{
			UISlider bar = go.AddComponent<UISlider>();
			bar.foregroundWidget = Ui.Sprite(go.transform, "Foreground", 0, 0);
			bar.value = 1f;
			return bar;
		}

		/// <summary>
		/// A TextHandler list: a clipped scroll panel with a grid of timed lines, which the handler
		/// instantiates from the kill text prefab.
		/// </summary>
		static TextHandler TextList(Transform parent, string name, string prefab, float x, float y, int width, int height, int lines)
		{
			GameObject area = Ui.Obj(name, parent, x, y);
			UIWidget size = area.AddComponent<UIWidget>();
			size.SetDimensions(width, height);
			area.AddComponent<UIPanel>().clipping = UIDrawCall.Clipping.SoftClip;
			area.AddComponent<UIScrollView>().movement = UIScrollView.Movement.Vertical;
			SetClippingRange clip = area.AddComponent<SetClippingRange>();
			clip.justResize = true;
			clip.clippingArea = Ui.Obj("ClipArea", area.transform).transform;
			clip.clippingArea.localScale = new Vector3(width, height, 1);
			GameObject grid = Ui.Obj("Grid", area.transform, -width / 2, height / 2);
			UIGrid g = grid.AddComponent<UIGrid>();
			g.arrangement = UIGrid.Arrangement.Vertical;
			TextHandler handler = grid.AddComponent<TextHandler>();
			handler.killTexts = new System.Collections.Generic.List<KillTextItem>();
			handler.killTextPrefab = Engine.LoadPrefab(prefab);
			handler.killTextGrid = g;
			handler.parentWidget = size;
			handler.maxYItems = lines;
			return handler;
		}

		static void BuildRadar(Hud hud, GamePanel gp)
		{
			GameObject go = Ui.Obj("Radar", gp.transform);
			gp.radar = Anchored(go, gp.parentWidget);
			Radar radar = go.AddComponent<Radar>();
			hud.minimapBackground = Ui.Sprite(go.transform, "Background", 0, 0);
			radar.radarTexture = Ui.Obj("Map", go.transform).AddComponent<UITexture>();
			radar.radarTexture.SetDimensions(180, 180);
			radar.radarPanel = Ui.Obj("Dots", go.transform);
			radar.radarSpritePrefab = Engine.LoadPrefab("HudRadarDot");
			radar.radarAtlas = radar.radarSpritePrefab.GetComponent<UISprite>().atlas;
			radar.radarMaterial = MapMaterial("Radar");
			radar.hillsideMaterial = MapMaterial("TB_HillSide");
			radar.desertMaterial = MapMaterial("TB_DesertSquare");
			radar.earlyfrostMaterial = MapMaterial("TB_EarlyFrost");
			radar.ravineMaterial = MapMaterial("Ravine");
			radar.tutorialMaterial = MapMaterial("TutorialMission");
		}

		/// <summary>A blank material carrying a map's radar picture.</summary>
		static Material MapMaterial(string name)
		{
			Material m = Prefabs.MaterialNamed(name);
			m.mainTexture = new Texture2D(2, 2);
			return m;
		}

		/// <summary>
		/// The pause menu: SettingsPanel's tabs and pages as in the main menu, IngameMenuPanel's score
		/// tab with the scoreboard, resume and leave.
		/// </summary>
		static void BuildMenu(Hud hud)
		{
			GameObject menu = Ui.Obj("IngameMenu", hud.transform, 0, 0, false);
			hud.menuPanel = menu;
			SettingsPanel s = hud.settingsPanel = menu.AddComponent<SettingsPanel>();
			IngameMenuPanel m = menu.AddComponent<IngameMenuPanel>();
			m.hud = hud;
			Transform t = menu.transform;
			MainMenuScene.SettingsTabs(s, t, m, 240);
			s.scoreButton = Ui.Button(t, "ScoreTab", 480, 280, "Score", m, "SetScorePanel").gameObject;
			Ui.Button(t, "ResumeButton", -150, -290, "Resume", hud, "Pause");
			m.leaveButton = s.leaveGameButton = Ui.Button(t, "LeaveGameButton", 150, -290, "LeaveGame", hud, "ExitButtonPressed").gameObject;
			MainMenuScene.SettingsPages(s, t, null);
			// No game code calls GamePanel.AnchorWidget/UnAnchorWidget; the pad option joins them: a
			// dynamic pad leaves its anchors, so Hud can move it under the finger.
			GamePanel gp = hud.gamePanel.GetComponent<GamePanel>();
			s.dynPad.onChange.Add(new EventDelegate(() => { if (gp.presetValues == null) return; if (s.dynPad.value) gp.UnAnchorWidget(); else gp.AnchorWidget(); }));

			BuildScoreboard(hud, s, m, t);
		}

		/// <summary>
		/// The scoreboard ScorePanel fills: a line per player made from the line objects, under the
		/// red and blue grids in the team modes and the one deathmatch grid, placed by their anchors.
		/// </summary>
		static void BuildScoreboard(Hud hud, SettingsPanel s, IngameMenuPanel m, Transform menu)
		{
			GameObject go = Ui.Obj("ScorePanel", menu);
			ScorePanel score = hud.scorePanel = s.scorePanelScript = go.AddComponent<ScorePanel>();
			s.scorePanel = m.scorePanel = go;
			score.areaContainer = go.AddComponent<UIWidget>();
			score.areaContainer.SetDimensions(900, 360);
			score.teamBattleContainer = Ui.Obj("TeamBattle", go.transform);
			score.redGrid = Ui.Obj("RedGrid", score.teamBattleContainer.transform, -220, 200);
			score.blueGrid = Ui.Obj("BlueGrid", score.teamBattleContainer.transform, 220, 200);
			score.deathMatchContainer = Ui.Obj("DeathMatch", go.transform);
			score.deathMatchGrid = Ui.Obj("Grid", score.deathMatchContainer.transform, 0, 200);
			score.leftLine = Line(score.redGrid, "RedLine", -200, 200);
			score.rightLine = Line(score.blueGrid, "BlueLine", -200, 200);
			score.dLeftLine = Line(score.deathMatchGrid, "LeftLine", -420, -20);
			score.dRightLine = Line(score.deathMatchGrid, "RightLine", 20, 420);
		}

		/// <summary>A scoreboard line: name, kills and deaths, anchored to its grid between left and right.</summary>
		static GameObject Line(GameObject grid, string name, int left, int right)
		{
			GameObject go = Ui.Obj(name, grid.transform);
			UIWidget w = go.AddComponent<UIWidget>();
			w.SetDimensions(right - left, 40);
			w.leftAnchor.Set(grid.transform, 0, left);
			w.rightAnchor.Set(grid.transform, 0, right);
			w.bottomAnchor.Set(grid.transform, 0, 0);
			w.topAnchor.Set(grid.transform, 0, 0);
			PlayerLine line = go.AddComponent<PlayerLine>();
			line.nameLabel = Ui.Label(go.transform, "Name", -100, 0, "=");
			line.killLabel = Ui.Label(go.transform, "Kills", 80, 0, "=");
			line.deathLabel = Ui.Label(go.transform, "Deaths", 150, 0, "=");
			return go;
		}

		/// <summary>The room chat window; ChatWindowHandler hides it and its button offline.</summary>
		static void BuildChatWindow(Hud hud)
		{
			GameObject go = Ui.Obj("ChatWindow", hud.transform, -400, -100);
			ChatWindowHandler chat = hud.chatWindowHandler = go.AddComponent<ChatWindowHandler>();
			chat.chatPanel = go.AddComponent<UIPanel>();
			chat.clippingPanel = Ui.Obj("Messages", go.transform).AddComponent<UIPanel>();
			chat.typingAreaBox = Ui.Control("Typing", go.transform, 0, -100, 300, 40).GetComponent<BoxCollider>();
			chat.ChatButton = Ui.Button(hud.transform, "ChatButton", -560, 200, "=Chat", chat, "ToggleChatWindow").gameObject;
			OnlineScene.RoomChat(chat);
		}

		/// <summary>A line of a TextHandler list: its label under a widget the grid places.</summary>
		static GameObject KillTextPrefab(float alpha)
		{
			GameObject go = new GameObject("KillText", typeof(UIWidget), typeof(KillTextItem));
			Ui.Label(go.transform, "Label", 0, 0, "=").alpha = alpha;
			return go;
		}

		/// <summary>A radar marker; its sprite comes from the radar atlas.</summary>
		static GameObject RadarDotPrefab()
		{
			GameObject go = new GameObject("RadarDot");
			UISprite dot = go.AddComponent<UISprite>();
			dot.atlas = Ui.Obj("Atlas", go.transform).AddComponent<UIAtlas>();
			go.AddComponent<Radarpoint>();
			return go;
		}

		/// <summary>The arrow that points from the screen centre towards a shooter for two seconds.</summary>
		static GameObject HitIndicatorPrefab()
		{
			GameObject go = new GameObject("HitIndicator");
			go.AddComponent<HitIndicator>().hitIndicator = Ui.Sprite(go.transform, "Arrow", 0, 150);
			return go;
		}
	}
}
