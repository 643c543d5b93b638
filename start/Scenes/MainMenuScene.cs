/*
 * Builds the MainMenu scene in code: the world cameras, the UI root with its two UI cameras, the
 * manager objects, and every panel, wiring each button to a method on a game component. BuildAll
 * creates the shared objects first (account, root, cameras, UndoManager, PanelManager,
 * LocalisationHandler, StartLevelLoader) and stores them in fields. The panel builders then read
 * those fields and hand each built panel back to PanelManager, TankManager or SettingsPanel. Order
 * matters: the register panel reads the login panel's component, and the garage reads garageWorld
 * from BuildWorld. The static SettingsTabs and SettingsPages take the SettingsPanel and target as
 * arguments and touch none of these fields.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Start
{
	/// <summary>
	/// The MainMenu scene, built from the game's classes with the references its scripts read, as the
	/// engine's scene file would hold them. Each panel has its own builder; later work extends them.
	/// </summary>
	public partial class MainMenuScene
	{
		/// <summary>
		/// These are shared between builders: BuildAll fills them before the builders that read
		/// them run, and SocialScene.Build receives this instance with them set.
		/// </summary>
		public Account account;
		public Transform root;
		public UICamera uiCamera;
		public PanelManager panelManager;
		public UndoManager undoManager;
		public LocalisationHandler localisation;
		public StartLevelLoader startLevelLoader;
		public GameObject garageWorld;

		public static void Build()
		{
			// Each call makes a new builder, so each call creates a complete new set of scene
			// objects.
			new MainMenuScene().BuildAll();
		}

		void BuildAll()
		{
			// The account comes first so that PanelManager can be handed to it further down.
			account = Prefabs.AccountObject();
			BuildWorld();

			root = Ui.Obj("UI Root", null).transform;
			root.gameObject.AddComponent<UIRoot>();
			// The main UI camera's mask has every bit set except the notification layer's, and the
			// second camera has only that bit, so every UI layer is drawn by exactly one of the
			// two.
			uiCamera = Ui.Camera("Camera", root, ~(1 << Ui.NotificationLayer));
			UICamera notificationCamera = Ui.Camera("NotificationCamera", root, 1 << Ui.NotificationLayer);
			// The notification camera's own object is moved onto the layer it draws.
			notificationCamera.gameObject.layer = Ui.NotificationLayer;

			GameObject managers = Ui.Obj("PanelManager", root);
			// UndoManager and PanelManager share one object; UndoManager must exist before any
			// BackButton call, since every back button targets it.
			undoManager = managers.AddComponent<UndoManager>();
			panelManager = managers.AddComponent<PanelManager>();
			// LocalisationHandler enables it once a language is chosen.
			panelManager.enabled = false;
			panelManager.UICamera = uiCamera;
			panelManager.NotificationCamera = notificationCamera;
			account.panelManager = panelManager;

			localisation = Ui.Obj("LocalisationHandler", root).AddComponent<LocalisationHandler>();
			// The language table is read from disk at build time, and File.ReadAllText throws if
			// the path is missing or unreadable.
			localisation.languages = new TextAsset(System.IO.File.ReadAllText(Scenes.LanguageTablePath));
			localisation.loadSCSV = true;
			localisation.panelManager = panelManager;

			startLevelLoader = Ui.Obj("StartLevelLoader", root).AddComponent<StartLevelLoader>();
			startLevelLoader.panelManager = panelManager;

			// Panel order is a dependency order: the register panel needs the login panel's
			// LoginPanel. The garage needs garageWorld, and its level selection needs
			// PanelManager.
			BuildLanguageSelection();
			BuildStartPanel();
			BuildSettingsPanel();
			BuildEditPanel();
			BuildCreditsPanel();
			BuildLoginPanel();
			BuildRegisterPanel();
			BuildGarage();
			SocialScene.Build(this);
			BuildLoadingScreens();
			BuildMonetization();
		}

		/// <summary>The 3D side: the menu and garage backgrounds, cameras, the audio listener.</summary>
		void BuildWorld()
		{
			GameObject main = Ui.Obj("Main Camera", null);
			main.AddComponent<Camera>();
			main.AddComponent<AudioListener>();
			main.AddComponent<RegisterAudio>();
			garageWorld = Ui.Obj("Garage", null);
		}

		void BuildLanguageSelection()
		{
			Transform panel = Ui.Obj("LanguageSelection", root).transform;
			localisation.languageSelection = panel.gameObject;
			Ui.Label(panel, "Title", 0, 200, "=Choose your language / Выберите язык");
			// Both language buttons call the same SetLanguage; they differ only in object name and
			// caption.
			Ui.Button(panel, "English", 0, 40, "=English", localisation, "SetLanguage");
			Ui.Button(panel, "Russian", 0, -60, "=Русский", localisation, "SetLanguage");
		}

		void BuildStartPanel()
		{
			Transform panel = Ui.Obj("StartPanel", root, 0, 0, false).transform;
			panelManager.startPanel = panel.gameObject;
			Ui.Label(panel, "Title", 0, 260, "GameTitle").gameObject.AddComponent<FitFontToLabel>().ignoreUpdate = true;
			// Each start-panel button targets a PanelManager method by name, so renaming those
			// methods breaks the wiring.
			Ui.Button(panel, "SinglePlayerButton", 0, 120, "SinglePlayer", panelManager, "SetSingleplayer");
			Ui.Button(panel, "MultiplayerButton", 0, 30, "Multiplayer", panelManager, "SetMultiplayer");
			Ui.Button(panel, "SettingsButton", 0, -60, "Settings", panelManager, "GoToSettings");
			Ui.Button(panel, "CreditsButton", 0, -150, "Credits", panelManager, "GoToCredits");
			VersionNumber version = Ui.Obj("Version", panel, 560, -330).AddComponent<VersionNumber>();
			// The version's UILabel sits on the same object as VersionNumber, UrlButton and
			// SetVersionAddress.
			version.versionLabel = version.gameObject.AddComponent<UILabel>();
			// Tapping the version opens the game's store page.
			version.gameObject.AddComponent<BoxCollider>().size = new Vector3(100, 40, 1);
			version.gameObject.AddComponent<UrlButton>();
			version.gameObject.AddComponent<SetVersionAddress>();

			panelManager.rating = RatingPopUp(panel);
		}

		void BuildSettingsPanel()
		{
			Transform panel = Ui.Obj("SettingsPanel", root, 0, 0, false).transform;
			panelManager.settingsPanel = panel.gameObject;
			SettingsPanel s = panel.gameObject.AddComponent<SettingsPanel>();
			// With a step of 225 the four tabs land at x = -450, -225, 0 and 225, all at y 280.
			SettingsTabs(s, panel, s, 225);
			// Each tab gets its own RadioButtonColor with groupID 1 and a new empty group list;
			// only the control tab starts checked, matching the control page that starts shown.
			foreach (GameObject tab in new[] { s.controlButton, s.graphicsButton, s.soundButton, s.languageButton })
			{
				RadioButtonColor color = tab.AddComponent<RadioButtonColor>();
				color.group = new List<RadioButtonColor>();
				color.groupID = 1;
				color.target = tab;
				color.start = Color.white;
				color.selected = new Color(1f, 0.8f, 0.3f);
				color.startAsChecked = tab == s.controlButton;
			}
			// The leave-game and score objects are created inactive with no content here, so
			// SettingsPanel's fields for them are set rather than null.
			s.leaveGameButton = Ui.Obj("LeaveGameButton", panel, 0, 0, false);
			s.scoreButton = Ui.Obj("ScoreTab", panel, 0, 0, false);
			BackButton(panel);
			BuildRegionSelection(panel);
			// SettingsPages runs after the tabs and before the next two lines, which reach into
			// s.controlPanel and s.languagePanel that it sets.
			SettingsPages(s, panel, localisation);
			Ui.Button(s.controlPanel.transform, "EditControlsButton", 100, -100, "EditControls", panelManager, "GoToEditing");
			// The popup list offers the same two languages as the language toggles, and
			// LanguageSelection sits on the same object.
			GameObject popup = Ui.Control("LanguagePopup", s.languagePanel.transform, 200, 100, 200, 50);
			UIPopupList list = popup.AddComponent<UIPopupList>();
			list.items = new List<string> { "English", "Russian" };
			list.textLabel = Ui.Label(popup.transform, "Label", 0, 0, "=");
			popup.AddComponent<LanguageSelection>();
		}

		/// <summary>SettingsPanel's control, graphics, sound and language tabs, step apart, calling target's Set*Panel.</summary>
		public static void SettingsTabs(SettingsPanel s, Transform panel, MonoBehaviour target, float step)
		{
			// Tabs sit at -2·step, -step, 0 and step; each gets target's Set*Panel handler by
			// name, so target must have all four methods.
			s.controlButton = Ui.Button(panel, "ControlTab", -2 * step, 280, "Controls", target, "SetControlPanel").gameObject;
			s.graphicsButton = Ui.Button(panel, "GraphicsTab", -step, 280, "Graphics", target, "SetGraphicsPanel").gameObject;
			s.soundButton = Ui.Button(panel, "SoundTab", 0, 280, "Sound", target, "SetSoundPanel").gameObject;
			s.languageButton = Ui.Button(panel, "LanguageTab", step, 280, "Language", target, "SetLanguagePanel").gameObject;
		}

		/// <summary>
		/// SettingsPanel's control, graphics, sound and language pages, in the main menu and the
		/// in-match menu; the language toggles call language's SetLanguage when one is given.
		/// </summary>
		public static void SettingsPages(SettingsPanel s, Transform panel, MonoBehaviour language)
		{
			// The control page is created without the trailing false the other three pages pass,
			// so it starts in the state the control tab's checked colour implies.
			Transform control = Ui.Obj("ControlPanel", panel).transform;
			s.controlPanel = control.gameObject;
			s.xInvert = Ui.Toggle(control, "InvertX", -300, 180, "InvertX");
			s.yInvert = Ui.Toggle(control, "InvertY", -300, 120, "InvertY");
			s.d2Fire = Ui.Toggle(control, "DoubleTapToFire", -300, 60, "DoubleTapToFire");
			s.dynPad = Ui.Toggle(control, "DynamicPad", -300, 0, "DynamicPad");
			s.camMov = Ui.Toggle(control, "CameraRotation", -300, -60, "CameraRotation");
			Ui.Label(control, "SensitivityXTitle", 100, 180, "SensitivityX");
			// Each sensitivity slider has a value label to its right at x 350 that SettingsPanel
			// holds as aimXLabel or aimYLabel.
			s.aimXSens = Ui.Slider(control, "SensitivityX", 100, 140, 0.5f, s, "OnAimXChange");
			s.aimXLabel = Ui.Label(control, "SensitivityXValue", 350, 140, "=");
			Ui.Label(control, "SensitivityYTitle", 100, 80, "SensitivityY");
			s.aimYSens = Ui.Slider(control, "SensitivityY", 100, 40, 0.5f, s, "OnAimYChange");
			s.aimYLabel = Ui.Label(control, "SensitivityYValue", 350, 40, "=");

			Transform graphics = Ui.Obj("GraphicsPanel", panel, 0, 0, false).transform;
			s.graphicsPanel = graphics.gameObject;
			Ui.Label(graphics, "QualityTitle", -100, 150, "Quality");
			// The quality slider reports to OnGFXQualityChange on the same SettingsPanel; its
			// value label is 250 units to its right.
			s.qualitySlider = Ui.Slider(graphics, "Quality", -100, 100, 0.5f, s, "OnGFXQualityChange");
			s.qualityLabel = Ui.Label(graphics, "QualityValue", 150, 100, "=");
			s.effectsToggle = Ui.Toggle(graphics, "Effects", -100, 0, "Effects");

			Transform sound = Ui.Obj("SoundPanel", panel, 0, 0, false).transform;
			s.soundPanel = sound.gameObject;
			Ui.Label(sound, "SoundVolumeTitle", -100, 150, "SoundVolume");
			s.soundSlider = Ui.Slider(sound, "SoundVolume", -100, 100, 0.5f, s, "OnSoundVolumeChange");
			s.soundLabel = Ui.Label(sound, "SoundVolumeValue", 150, 100, "=");
			Ui.Label(sound, "MusicVolumeTitle", -100, 40, "MusicVolume");
			s.musicSlider = Ui.Slider(sound, "MusicVolume", -100, -10, 0.5f, s, "OnMusicVolumeChange");
			s.musicLabel = Ui.Label(sound, "MusicVolumeValue", 150, -10, "=");
			// Mute reports to OnMuteToggle; the two volume sliders each report to their own
			// handler on s.
			s.mutetoggle = Ui.Toggle(sound, "Mute", -100, -100, "Mute", s, "OnMuteToggle");

			Transform languages = Ui.Obj("LanguagePanel", panel, 0, 0, false).transform;
			s.languagePanel = languages.gameObject;
			// English sits at y 100 and Russian at y 0; a null language argument leaves both
			// toggles without a click handler.
			s.englishButton = LanguageToggle(languages, "English", 100, language);
			s.russianButton = LanguageToggle(languages, "Russian", 0, language);
		}

		/// <summary>A radio toggle named after its language; its button calls target's SetLanguage when given.</summary>
		static UIToggle LanguageToggle(Transform parent, string language, float y, MonoBehaviour target)
		{
			UIToggle toggle = Ui.Toggle(parent, language, -100, y, language, null, null, 7);
			// With a null target the toggle gets no UIButton at all, so clicking it only changes
			// its checked state.
			if (target != null)
				Ui.OnClick(toggle.gameObject.AddComponent<UIButton>(), target, "SetLanguage");
			return toggle;
		}

		/// <summary>The top-left button that walks back through UndoManager.</summary>
		void BackButton(Transform panel)
		{
			// Every back button goes to UndoManager.Back; which panel that returns to is up to
			// UndoManager, not this code.
			Ui.Button(panel, "BackButton", -560, 300, "Back", undoManager, "Back");
		}

		void BuildCreditsPanel()
		{
			Transform panel = Ui.Obj("CreditsPanel", root, 0, 0, false).transform;
			panelManager.creditsPanel = panel.gameObject;
			Ui.Label(panel, "Title", 0, 260, "Credits");
			BackButton(panel);
			// The address is set directly on the website button's UrlButton.
			Ui.Button(panel, "WebsiteButton", 0, -250, "Website").gameObject.AddComponent<UrlButton>().address = "http://www.gamestudio.example";

			// Two pages the AttributeHandler pages through.
			AttributeHandler pages = panel.gameObject.AddComponent<AttributeHandler>();
			// The thanks page is created inactive, so only the team page shows when the panel
			// opens.
			GameObject team = Ui.Obj("TeamPage", panel);
			GameObject thanks = Ui.Obj("ThanksPage", panel, 0, 0, false);
			Ui.Label(team.transform, "Text", 0, 0, "CreditsText");
			Ui.Label(thanks.transform, "Text", 0, 0, "CreditsThanks");
			// The team page's own Attributes describes the start state: team on, thanks off.
			Attributes first = team.AddComponent<Attributes>();
			// The More button carries the second Attributes and calls pages.Open; its lists swap
			// the two pages.
			Attributes second = Ui.Button(team.transform, "MoreButton", 0, -120, "More", pages, "Open").gameObject.AddComponent<Attributes>();
			first.enableList = new List<GameObject> { team };
			first.disableList = new List<GameObject> { thanks };
			second.enableList = new List<GameObject> { thanks };
			second.disableList = new List<GameObject> { team };
			// Both solid lists are set to empty lists rather than left null.
			first.solidList = new List<GameObject>();
			second.solidList = new List<GameObject>();
			// previous links the second state back to the first, and current starts at the first,
			// so the Previous button's Back call returns to the team page.
			second.previous = first;
			pages.current = first;
			Ui.Button(thanks.transform, "PreviousButton", 0, -120, "Previous", pages, "Back");
		}

		void BuildLoginPanel()
		{
			Transform panel = Ui.Obj("LoginPanel", root, 0, 0, false).transform;
			panelManager.loginPanel = panel.gameObject;
			LoginPanel login = panel.gameObject.AddComponent<LoginPanel>();
			// ClearLogin shares the login panel's object and is handed to PanelManager separately
			// from LoginPanel.
			panelManager.clearLogin = panel.gameObject.AddComponent<ClearLogin>();
			login.panelManager = panelManager;
			Ui.Label(panel, "Title", 0, 260, "Login");
			login.username = Ui.Input(panel, "Username", 0, 150, "Username");
			login.password = Ui.Input(panel, "Password", 0, 70, "Password");
			// The password field is switched to the Password input type, so its text is masked.
			login.password.inputType = UIInput.InputType.Password;
			login.remember = Ui.Toggle(panel, "RememberMe", 0, 0, "RememberMe", login, "OnCheckboxChange");
			// The remember toggle reports to LoginPanel.OnCheckboxChange and also carries
			// RememberCheckBox.
			login.remember.gameObject.AddComponent<RememberCheckBox>();
			Ui.Button(panel, "LoginButton", -150, -100, "Login", login, "CheckLogin");
			Ui.Button(panel, "RegisterButton", 150, -100, "Register", panelManager, "GoToRegister");
			BackButton(panel);
			// The warning label sits below the buttons and is handed to LoginPanel.
			login.warningMessage = Ui.Warning(panel, "WarningMessage", 0, -200);
		}

		void BuildRegisterPanel()
		{
			Transform panel = Ui.Obj("RegisterPanel", root, 0, 0, false).transform;
			panelManager.registerPanel = panel.gameObject;
			RegisterPanel reg = panel.gameObject.AddComponent<RegisterPanel>();
			// This needs BuildLoginPanel to have run: before that panelManager.loginPanel is null
			// and this line throws.
			reg.loginPanel = panelManager.loginPanel.GetComponent<LoginPanel>();
			reg.panelManager = panelManager;
			reg.undoManager = undoManager;
			Ui.Label(panel, "Title", 0, 260, "CreateAccount");
			reg.username = Ui.Input(panel, "Username", 0, 170, "Username");
			reg.email = Ui.Input(panel, "Email", 0, 100, "Email");
			reg.password = Ui.Input(panel, "Password", 0, 30, "Password");
			reg.confirmPassword = Ui.Input(panel, "ConfirmPassword", 0, -40, "ConfirmPassword");
			// The chained assignment masks both the password and its confirmation.
			reg.password.inputType = reg.confirmPassword.inputType = UIInput.InputType.Password;
			Ui.Button(panel, "RegisterButton", 0, -130, "Register", reg, "CheckRegistration");
			BackButton(panel);
			reg.warningMessage = Ui.Warning(panel, "WarningMessage", 0, -200);

			// The success popup starts hidden; its Login button calls RegisterPanel.Login.
			Transform popUp = Ui.Obj("PopUp", panel, 0, 0, false).transform;
			reg.popUp = popUp.gameObject;
			Ui.Label(popUp, "Message", 0, 60, "RegisterSuccess");
			Ui.Button(popUp, "LoginButton", 0, -40, "Login", reg, "Login");
		}

		void BuildLoadingScreens()
		{
			Transform loading = Ui.Obj("LoadingScreenPanel", root, 0, 0, false).transform;
			panelManager.LoadingScreenPanel = loading.gameObject;
			Ui.Label(loading, "Label", 0, 40, "Loading");
			// PanelManager gets both the loading panel and its progress bar, and drives the bar
			// itself.
			panelManager.loadingScreenBar = Ui.ProgressBar(loading, "ProgressBar", 0, -40);

			Transform content = Ui.Obj("ContentLoadingScreen", root, 0, 0, false).transform;
			panelManager.ContentLoadingScreen = content.gameObject;
			// The content loading screen has a spinning icon and a label whose text PanelManager
			// fills.
			Ui.Sprite(content, "Icon", 0, 40).gameObject.AddComponent<LoadingRotation>();
			panelManager.loadingLabel = Ui.Label(content, "Label", 0, -40, "=");
		}

		/// <summary>
		/// The garage: the tank menu panel with TankManager and TankSlider (the catalogue's tanks sit
		/// on the slider at the tank transforms), the menu, money, info, customisation, store, level
		/// selection and reward panels. The garage work completes the panels inside.
		/// </summary>
		void BuildGarage()
		{
			// The UI background camera is a root object, not under the garage, so hiding the
			// garage world leaves it alone.
			GameObject uiBackground = Ui.Obj("UIBackgroundCamera", null);
			uiBackground.AddComponent<Camera>();
			panelManager.UIBackgroundCamera = uiBackground;
			// The tank camera is a child of garageWorld and moves with it.
			GameObject tankCamera = Ui.Obj("TankCamera", garageWorld.transform);
			tankCamera.AddComponent<Camera>();
			panelManager.TankCamera = tankCamera;
			CameraMovement view = GarageViews(tankCamera);
			panelManager.menuGUITexture = Ui.Obj("MenuGUITexture", null);
			panelManager.garageGUITexture = Ui.Obj("GarageGUITexture", null, 0, 0, false);
			// Both full-screen backgrounds get a FullScreenGUITexture with a 2×2 texture named
			// after their object; the garage one starts inactive, the menu one active.
			foreach (GameObject background in new[] { panelManager.menuGUITexture, panelManager.garageGUITexture })
			{
				FullScreenGUITexture full = background.AddComponent<FullScreenGUITexture>();
				full.GUITex = background.AddComponent<GUITexture>();
				full.texture = new Texture2D(2, 2);
				full.texture.name = background.name;
			}

			Transform tankMenu = Ui.Obj("TankMenuPanel", root, 0, 0, false).transform;
			panelManager.tankMenuPanel = tankMenu.gameObject;
			TankManager tm = tankMenu.gameObject.AddComponent<TankManager>();
			TankSlider slider = tankMenu.gameObject.AddComponent<TankSlider>();
			tm.tankSlider = slider;
			tm.undoManager = undoManager;
			// The Camera is taken from the UICamera's object, since both components sit on one
			// object.
			tm.UICamera = uiCamera.GetComponent<Camera>();
			tm.TankCamera = tankCamera.GetComponent<Camera>();
			tm.track = Ui.Obj("Track", garageWorld.transform);
			tm.turnTable = Ui.Obj("TurnTable", garageWorld.transform).AddComponent<TankTurntable>();
			// new List copies the names, so changes TankManager makes to its list leave
			// Prefabs.SingleplayerTanks as it was.
			tm.singleplayerTanks = new List<string>(Prefabs.SingleplayerTanks);
			// The tanks stand on the track, which the garage hides while a panel shows one tank alone.
			slider.slider = Ui.Obj("Slider", tm.track.transform);
			slider.speed = 12f;
			slider.snapFactor = 6f;
			tm.tankTransforms = new List<Transform>();
			// Fifteen tank places are spaced 3 units apart along the slider, from TankPlace0 at x
			// 0 to TankPlace14 at x 42.
			for (int i = 0; i < 15; i++)
				tm.tankTransforms.Add(Ui.Obj("TankPlace" + i, slider.slider.transform, 3f * i, 0).transform);

			tm.tankDescLabel = Ui.Label(tankMenu, "TankDescription", 0, 250, "=");
			tm.tankPurchaseLabel = Ui.Label(tankMenu, "TankCost", 0, -200, "=");
			// The five preview sliders are stacked 40 units apart, from y 150 down to -10.
			tm.damagePrevSlider = Ui.Slider(tankMenu, "DamagePreview", 400, 150, 0);
			tm.armourPrevSlider = Ui.Slider(tankMenu, "ArmourPreview", 400, 110, 0);
			tm.reloadPrevSlider = Ui.Slider(tankMenu, "ReloadPreview", 400, 70, 0);
			tm.speedPrevSlider = Ui.Slider(tankMenu, "SpeedPreview", 400, 30, 0);
			tm.mobilityPrevSlider = Ui.Slider(tankMenu, "MobilityPreview", 400, -10, 0);
			tm.lockedTankLayout = Ui.Label(tankMenu, "LockedTank", 0, -150, "Locked", false).gameObject;
			tm.warningMessage = Ui.Warning(tankMenu, "WarningMessage", 0, -280);

			BuildMenuPanel(tm);
			// These need panelManager.menuPanel, which BuildMenuPanel has just set; each size
			// button calls a method on the CameraMovement from GarageViews.
			Ui.Button(panelManager.menuPanel.transform, "LightButton", -520, 250, "Light", view, "ToLight");
			Ui.Button(panelManager.menuPanel.transform, "MediumButton", -520, 180, "Medium", view, "ToMedium");
			Ui.Button(panelManager.menuPanel.transform, "HeavyButton", -520, 110, "Heavy", view, "ToHeavy");
			BuildMoneyPanel(tm);
			// The info and customisation builders need panelManager.tankMenuPanel, set above,
			// because they parent their panels under it.
			BuildTankInfoPanel(tm);
			BuildTankCustomPanel(tm);
			panelManager.storePanel = BuildStorePanel(tm);
			panelManager.levelSelectPanel = BuildLevelSelectPanel();
			panelManager.rewardPanel = BuildRewardPanel(tm);
		}

		void BuildMenuPanel(TankManager tm)
		{
			Transform menu = Ui.Obj("MenuPanel", root, 0, 0, false).transform;
			panelManager.menuPanel = menu.gameObject;
			// Select runs TankManager.PrepareForGame as its own handler, and GoToLevelSelect is
			// added after it, in the same order as the customize button's two handlers.
			UIButton select = Ui.Button(menu, "SelectButton", 480, -290, "Select", tm, "PrepareForGame");
			Ui.OnClick(select, panelManager, "GoToLevelSelect");
			tm.selectButton = select.gameObject;
			// Upgrade and Unlock share the spot at (0, -290); Unlock is built inactive.
			tm.upgradeButton = Ui.Button(menu, "UpgradeButton", 0, -290, "Upgrade", tm, "ShowTankUpgradeInfo").gameObject;
			// The panel opens first: the skin buttons are set up under it while it is active.
			UIButton customize = Ui.Button(menu, "CustomizationButton", -240, -290, "Customize", panelManager, "OpenCustomization");
			Ui.OnClick(customize, tm, "ShowTankCustomization");
			tm.customizationButton = customize.gameObject;
			tm.shopButton = Ui.Button(menu, "ShopButton", -480, -290, "Shop", panelManager, "GoToStore").gameObject;
			tm.unlockButton = Ui.Button(menu, "UnlockButton", 0, -290, "Unlock", tm, "BuyTank", false).gameObject;
		}

		void BuildMoneyPanel(TankManager tm)
		{
			Transform money = Ui.Obj("MoneyPanel", root, 0, 0, false).transform;
			panelManager.moneyPanel = money.gameObject;
			Ui.Label(money, "GoldTitle", 300, 320, "Gold");
			// Gold and diamond values sit just right of their titles at the top of the screen.
			tm.goldLabel = Ui.Label(money, "Gold", 400, 320, "=");
			Ui.Label(money, "DiamondsTitle", 500, 320, "Diamonds");
			tm.diamondLabel = Ui.Label(money, "Diamonds", 600, 320, "=");
		}

		/// <summary>The upgrade screen's labels, sliders and +/- buttons that TankManager fills.</summary>
		void BuildTankInfoPanel(TankManager tm)
		{
			// Built inactive under the tank menu panel, so it hides whenever that panel does.
			Transform info = Ui.Obj("TankInfoPanel", panelManager.tankMenuPanel.transform, 0, 0, false).transform;
			panelManager.tankInfoPanel = info.gameObject;
			tm.tankNameLabel = Ui.Label(info, "TankName", 0, 260, "=");
			tm.tankUpgradeCountLabel = Ui.Label(info, "UpgradeCount", 300, 260, "=");
			tm.completeCostLabel = Ui.Label(info, "CompleteCost", 300, -260, "=");
			tm.tankPanel = GaragePanel(info.gameObject, tm);
			Ui.Button(info, "CheckoutButton", 300, -310, "Checkout", tm, "Checkout");
			Ui.Button(info, "CancelButton", 0, -310, "Cancel", tm, "Cancel");
			BackButton(info);
			// stats and skills are paired by index, so both arrays must keep the same length and
			// order.
			string[] stats = { "Fire", "Armour", "Reload", "Speed", "Mobility" };
			UpgradeSkills[] skills = { UpgradeSkills.Damage, UpgradeSkills.Armour, UpgradeSkills.FireRate, UpgradeSkills.Speed, UpgradeSkills.Mobility };
			for (int i = 0; i < stats.Length; i++)
			{
				// Rows fall 80 units apart: i = 0 gives y 180, and i = 4 gives y -140 with its
				// upgrade slider at -160.
				float y = 180 - i * 80;
				string n = stats[i];
				UILabel value = Ui.Label(info, n + "Value", -300, y, "=");
				UILabel upgrade = Ui.Label(info, n + "Upgrade", 300, y, "=");
				UISlider bar = Ui.Slider(info, n + "Slider", 0, y, 0);
				UISlider upgradeBar = Ui.Slider(info, n + "UpgradeSlider", 0, y - 20, 0);
				UIButton minus = Ui.Button(info, n + "Minus", -150, y, "=-");
				UIButton plus = Ui.Button(info, n + "Plus", 150, y, "=+");
				// Minus passes false and plus true for the same skill of the row.
				UpgradeButton(minus, tm, skills[i], false);
				UpgradeButton(plus, tm, skills[i], true);
				// The switch hands each row's six widgets to TankManager's fields for that stat;
				// the default case covers the last row, Mobility.
				switch (i)
				{
					case 0: tm.fireDmgLabel = value; tm.fireUpgradeLabel = upgrade; tm.fireSlider = bar; tm.fireUpgradeSlider = upgradeBar; tm.dmgMinButton = minus; tm.dmgPlusButton = plus; break;
					case 1: tm.armourLabel = value; tm.armourUpgradeLabel = upgrade; tm.armourSlider = bar; tm.armourUpgradeSlider = upgradeBar; tm.armMinButton = minus; tm.armPlusButton = plus; break;
					case 2: tm.reloadLabel = value; tm.reloadUpgradeLabel = upgrade; tm.reloadSlider = bar; tm.reloadUpgradeSlider = upgradeBar; tm.fireMinButton = minus; tm.firePlusButton = plus; break;
					case 3: tm.speedLabel = value; tm.speedUpgradeLabel = upgrade; tm.speedSlider = bar; tm.speedUpgradeSlider = upgradeBar; tm.speedMinButton = minus; tm.speedPlusButton = plus; break;
					default: tm.mobilityLabel = value; tm.mobilityUpgradeLabel = upgrade; tm.mobilitySlider = bar; tm.mobilityUpgradeSlider = upgradeBar; tm.mobMinButton = minus; tm.mobPlusButton = plus; break;
				}
			}
		}

		void BuildTankCustomPanel(TankManager tm)
		{
			Transform custom = Ui.Obj("TankCustomPanel", panelManager.tankMenuPanel.transform, 0, 0, false).transform;
			panelManager.tankCustomPanel = custom.gameObject;
			// The customisation panel gets the same garage panel as the info panel, but its result
			// is not kept.
			GaragePanel(custom.gameObject, tm);
			BackButton(custom);
			// Apply starts inactive.
			tm.applyButton = Ui.Button(custom, "ApplyButton", 0, -260, "Apply", tm, "ApplyCustomization", false).gameObject;
			// The skin container starts hidden.
			tm.skinContainer = Ui.Obj("SkinContainer", custom, 0, -200, false);
			tm.SkinNameLabel = Ui.Label(tm.skinContainer.transform, "SkinName", -250, 0, "=");
			tm.SkinCostLabel = Ui.Label(tm.skinContainer.transform, "SkinCost", 0, 0, "=");
			Ui.Button(tm.skinContainer.transform, "BuySkinButton", 250, 0, "BuySkin", tm, "BuySelectedSkin");
			GameObject grid = Ui.Obj("SkinGrid", custom, 0, -120);
			tm.skinGrid = grid.AddComponent<ResizableGrid>();
			// The default skin button is the only cell built here; the grid uses its UISprite as
			// the child widget, with cells 220 wide.
			UIButton skin = Ui.Button(grid.transform, "DefaultSkin", 0, 0, null, tm, "ChangeSkin");
			skin.gameObject.AddComponent<SkinButtonAttr>();
			tm.skinGrid.useChildWidget = true;
			tm.skinGrid.childWidget = skin.GetComponent<UISprite>();
			tm.skinGrid.cellWidth = 220;
			tm.defaultSkinButton = skin;
		}
	}
}
