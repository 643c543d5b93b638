/*
 * Runs the main menu. It switches which UI panels are active, records current and previous panel
 * pairs on an UndoManager so Escape can step back, watches network reachability and drives the
 * loading indicators. Setup is deferred: Update calls Init until no level is loading, and only
 * then does Instance return this object and the rest of Update run. GoToStart and GoToRewards
 * reset the UndoManager and toggle panels themselves, while most other navigation methods pass
 * lists to UndoManager.Set. The static connected flag is written by CheckForInternetConnection and
 * read by Update to pick error popups and the loading icon. ignoreUpdate pauses most of Update.
 */
using UnityEngine;
using System.Collections;

public class PanelManager : MonoBehaviour
{
     
    #region Variables
    // Panels for change pages
    public GameObject startPanel, settingsPanel, editPanel, loginPanel, registerPanel, tankMenuPanel, creditsPanel, tankInfoPanel, tankCustomPanel, menuPanel, moneyPanel, rewardPanel, storePanel, levelSelectPanel;
    /// <summary>
    /// Background textures kept mutually exclusive: the garage one is on for tank selection and the
    /// menu one is on for the start, credits and reward screens.
    /// </summary>
    public GameObject garageGUITexture, menuGUITexture;
    public GameObject UIBackgroundCamera, TankCamera, LoadingScreenPanel, ContentLoadingScreen;
    public UILabel loadingLabel;
    /// <summary>
    /// Set when a scene load starts; from then on Update copies the load progress into
    /// loadingScreenBar instead of driving the content spinner.
    /// </summary>
    public bool loadingLevel = false;
    /// <summary>
    /// Mirrors whether the content loading overlay is shown, and is kept in step by SetLoadingIcon.
    /// </summary>
    public bool loadingContent = false;
    /// <summary>
    /// While true, Update stops after its quit and error-popup checks, so network polling, Escape
    /// navigation and the loading indicators all pause.
    /// </summary>
    public bool ignoreUpdate = false;
    public UIProgressBar loadingScreenBar;
    public bool isConnectedToInternet;
    public UICamera UICamera;
	public UICamera NotificationCamera;
    public RewardPanel rewardPanelScript;
    /// <summary>
    /// Once this is true, or once all tanks are loaded, Update stops trying to start tank loading
    /// and instead watches for a dropped connection.
    /// </summary>
    public bool loadAsyncTanks = false;
    /// <summary>
    /// Set at the end of Init; until then Update does nothing but retry Init.
    /// </summary>
    public bool initialized = false;
    /// <summary>
    /// Assigned only at the end of Init, so Instance returns null before the first completed Init.
    /// </summary>
    private static PanelManager instance = null;
	
	private UndoManager undoManager;
    /// <summary>
    /// Static, so it keeps its value across scene loads; it holds the last result of
    /// CheckForInternetConnection when that call remembers its result.
    /// </summary>
    public static bool connected = false;
    public static bool reconnecting = false;
    public Rating rating;
    public ClearLogin clearLogin;
    
    public bool allowChildsUpdate = false;
    public bool lateUpdateReady = true;
    #endregion
    #region  myFunction
    /// <summary>
    /// Holds the running scene load so Update can read its progress; it stays null until
    /// LoadLevelAsync first runs.
    /// </summary>
    private AsyncOperation asyncOperation;
    /// <summary>
    /// Coroutine started with StartCoroutine; it yields until the scene load finishes.
    /// </summary>
    public IEnumerator LoadLevelAsync(string levelName)
    {
        asyncOperation = Application.LoadLevelAsync(levelName);
        yield return asyncOperation;
    }
    #endregion
    public static PanelManager Instance
    {
        get { return instance; }
    }

    /// <summary>
    /// Also sets ignoreUpdate, which pauses the menu's per-frame logic;
    /// ReturnFromLoadingToLevelSelect and ReturnToLoginPanel clear it again.
    /// </summary>
    public void CloseLevelSelectScreen()
    {
        levelSelectPanel.SetActive(false);
        UIBackgroundCamera.gameObject.SetActive(false);
        ignoreUpdate = true;
    }

	public void SetLoadingIcon(bool state, string message = "")
	{
        // Calls that don't change visibility are ignored, message included, so Update can call
        // this every frame without resetting the label.
        if (ContentLoadingScreen.activeSelf == state) return;

		// An empty message falls back to the localized Loading text.
		if (message == string.Empty) 
            message = Localization.Get("Loading");

        ContentLoadingScreen.SetActive(state);
        loadingContent = state;
        loadingLabel.text = message;
    }

    #region Basic Functions
    private void Awake()
    {
        // Time.timeScale is global and persists across scene loads, so it is set back to normal
        // speed here.
        Time.timeScale = 1f;
    }
    /// <summary>
    /// Returns without setting initialized while a level is loading, so Update tries again on a
    /// later frame.
    /// </summary>
    void Init()
    {
        if (Application.isLoadingLevel)
            return;

        // Coming back from a game, returning to the reward screen, or having every tank loaded
        // skips the connection probe below.
        if (Account.Instance.GetComingFromGame() || Account.Instance.GetRewardScreen() || Account.Instance.GetAllTanksLoaded())
           loadAsyncTanks = true;

        // error message
        if (Account.Instance.GetTimedOut())
        {
            Account.Instance.CreateErrorPopUp(Localization.Get("ErrorConnection5"), string.Empty, true);
            Account.Instance.SetTimedOut(false);
        }
        // Start async loading of tanks
        else if (!loadAsyncTanks)
        {
            // Only a reachable network sets loadAsyncTanks; otherwise a popup is shown, and Update
            // keeps probing each frame once the popup is closed.
            if (CheckForInternetConnection())
            {
                loadAsyncTanks = true;
            }
            else
            {
                Account.Instance.CreateErrorPopUp(Localization.Get("ErrorConnection4"), string.Empty, false);
            }
        }

        // If the player has won two rounds and not rated the app yet, show the rating window on start menu.
        // Do this in the Init method because the startPanel is not active until this method is run.
        if (!Account.Instance.GetRewardScreen())
        {
            // Example: with GamesWon at 2 and RatedApp unset, the prompt opens and RatedApp
            // becomes 1, so this check won't open it again; at 3 wins the equality test no longer
            // matches.
            var ratedApp = PlayerPrefs.GetInt("RatedApp", 0) == 1;
            var gamesWon = PlayerPrefs.GetInt("GamesWon", 0);
            if (gamesWon == 2 && !ratedApp ) // only two battles required to rate game
            {
                rating.gameObject.SetActive(true);
                PlayerPrefs.SetInt("RatedApp", 1);
                PlayerPrefs.Save();
            }
        }
        settingsPanel.GetComponent<SettingsPanel>().Setup();
        // Fetched before the GoToRewards or GoToStart call below, because both use it.
        undoManager = GetComponent<UndoManager>();

        // Back to start GUI screen.
        if (connected && Account.Instance.GetRewardScreen())       // Came from EXIT-game button at end of game
            GoToRewards();
        else if (Account.Instance.GetComingFromGame())            // Came from EXIT-game button at end of game
            GoToStart();
        else
            GoToStart();

        // Both are set last, so if anything above throws, Instance stays null and Update calls
        // Init again on later frames.
        initialized = true;
        instance = this;
    }

    /// <summary>
    /// Reachable means Unity reports a carrier data or local area network; this tests the device's
    /// network, not the server. With rememberConnection false the result is returned without
    /// touching connected.
    /// </summary>
    public static bool CheckForInternetConnection(bool rememberConnection = true)
    {
        if (rememberConnection)
        {
            connected = true;
            if (Application.internetReachability != NetworkReachability.ReachableViaCarrierDataNetwork && Application.internetReachability != NetworkReachability.ReachableViaLocalAreaNetwork)
            {
                connected = false;
            }
            return connected;
        }
        else
        {
            bool result = true;
            if (Application.internetReachability != NetworkReachability.ReachableViaCarrierDataNetwork && Application.internetReachability != NetworkReachability.ReachableViaLocalAreaNetwork)
            {
                result = false;
            }
            return result;
        }
    }

    IEnumerator Wait(float seconds = 3)
    {
        yield return new WaitForSeconds(seconds);
    }

    /// <summary>
    /// On resume in the MainMenu scene, this repeats Init's checks: a timed-out session gets a
    /// popup, a missing tank download is retried, and otherwise a lost connection is reported
    /// unless the tank menu is open.
    /// </summary>
    void OnApplicationPause(bool paused)
    {
        if (Application.loadedLevelName == "MainMenu" && !paused)
        {
            if (Account.Instance.GetTimedOut())
            {
                Account.Instance.CreateErrorPopUp("Lost connection to the server. Please check your internet connection.", string.Empty, true);
                Account.Instance.SetTimedOut(false);
            }
            // Start async loading of tanks
            else if (!tankMenuPanel.activeSelf && !Account.Instance.GetAllTanksLoaded() && !loadAsyncTanks)
            {
                if (CheckForInternetConnection())
                {
                    loadAsyncTanks = true;
                }
                else
                {
                    Account.Instance.CreateErrorPopUp("Failed to connect to the server. Please check your internet connection.", string.Empty, false);
                }
            }
            else if (!tankMenuPanel.activeSelf && !CheckForInternetConnection())
            {
                Account.Instance.CreateErrorPopUp("Failed to connect to the server. Please check your internet connection.", string.Empty, false);
            }
        }
    }
    
    /// <summary>
    /// Order matters: deferred Init, quit from the start screen, error-popup input, the
    /// ignoreUpdate gate, connection polling, Escape navigation, then the loading indicators.
    /// </summary>
    void Update()
    {
        // Fix for battle start GUI not initializing properly
        if (!initialized)              
        {
            if (!Application.isLoadingLevel)    
                Init();
            if (!initialized)    
                return;
        }

        // Quits on Escape key-down from the start screen only after the version check, and only
        // when neither the rating prompt nor an error popup is showing.
        if (Account.Instance.GetVersionChecked() && startPanel.activeSelf && !rating.gameObject.activeSelf && Account.Instance.currentErrorPopUp == null && Input.GetKeyDown(KeyCode.Escape))
            Application.Quit();

		// An open error popup takes all input: Escape closes it, and nothing further in Update
		// runs that frame.
		if (Account.Instance.currentErrorPopUp != null)
		{
			if (Input.GetKeyUp(KeyCode.Escape))
            {
                Account.Instance.CloseErrorPopUp();
            }
            return;
		}
        else if (ignoreUpdate)
            return;

        // Check internet connection
        if (!Account.Instance.GetAllTanksLoaded() && !loadAsyncTanks)
        {
            // Probes every frame until the network is reachable, then enables tank loading.
            if (CheckForInternetConnection())
                loadAsyncTanks = true;
        }
        else if (connected)
        {
            // A drop while connected raises one popup, because the probe also sets connected to
            // false; the else branch then probes quietly each frame until the network returns.
            if (!CheckForInternetConnection())
                Account.Instance.CreateErrorPopUp("Failed to connect to the server. Please check your internet connection.", string.Empty, true);
        }
        else
        {
            CheckForInternetConnection();
        }

        // To return to start menu
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            // Escape priority: quit from the start screen, close the rating prompt, close the
            // reward popup, close the reward rating, otherwise step back through UndoManager.
            if (!rating.gameObject.activeSelf && startPanel.activeSelf)
            {
                Application.Quit();
            }
            else if (rating.gameObject.activeSelf && startPanel.activeSelf)
            {
                rating.gameObject.SetActive(false);
            }
            else if (rewardPanel.activeSelf && rewardPanelScript.popup.activeSelf)
            {
                rewardPanelScript.ClosePopUp();
            }
            else if (rewardPanel.activeSelf && rewardPanelScript.rating.activeSelf)
            {
                rewardPanelScript.rating.SetActive(false);
            }
            else
            {
                // Leaving the tank menu with no customization, store or info panel open also
                // disconnects Photon before stepping back.
                if (menuPanel.activeSelf && !tankCustomPanel.activeSelf && !storePanel.activeSelf && !tankInfoPanel.activeSelf && PhotonNetwork.connected)
                {
                    PhotonNetwork.Disconnect();
        
                }
                undoManager.Back();
            }

            // After stepping back to the start or login screen, the menu texture replaces the
            // garage one.
            if (startPanel.activeSelf || loginPanel.activeSelf)
            {
                if (garageGUITexture.activeSelf) garageGUITexture.SetActive(false);
		        if (!menuGUITexture.activeSelf) menuGUITexture.SetActive(true);
            }
        }
        // Loading indicators are handled only off the start screen. Scene-load progress comes
        // first; otherwise the spinner follows Server.handlingRoutines while connected and is
        // hidden when offline, which is the only case that reaches the last branch.
        if (!startPanel.activeSelf)
        {
            if (loadingLevel && asyncOperation!=null)
            {
                // Copies the load progress, from 0 to 1, into the bar every frame.
                loadingScreenBar.value = asyncOperation.progress;
            }
            else if (connected && Server.handlingRoutines)
            {
                SetLoadingIcon(true, string.Empty);
            }
            else if (connected && !Server.handlingRoutines)
            {
                SetLoadingIcon(false, string.Empty);
            }
            else if (!connected || (!Server.handlingRoutines && loadingContent))
            {
                SetLoadingIcon(false, string.Empty);
            }
        }
    }
    #endregion
    #region Navigating Methods
    // Start Up the Main Menu
    public void GoToStart()
    {
        // The background camera and the menu texture must be on for the start screen; the garage
        // texture must be off.
        if (!UIBackgroundCamera.activeSelf) UIBackgroundCamera.SetActive(true);
        if (garageGUITexture.activeSelf) garageGUITexture.SetActive(false);
        if (!menuGUITexture.activeSelf) menuGUITexture.SetActive(true);

        // Clearing the undo history makes the start screen the root of navigation, so Escape here
        // quits instead of stepping back.
        undoManager.Reset();
        startPanel.SetActive(true);
        loginPanel.SetActive(false);
        registerPanel.SetActive(false);
        settingsPanel.SetActive(false);
        editPanel.SetActive(false);
        tankMenuPanel.SetActive(false);
        tankInfoPanel.SetActive(false);
        tankCustomPanel.SetActive(false);
        menuPanel.SetActive(false);
        moneyPanel.SetActive(false); 
        levelSelectPanel.SetActive(false);
        rewardPanel.SetActive(false);
        storePanel.SetActive(false);
        creditsPanel.SetActive(false);
    }

    /// <summary>
    /// Records credits over start for UndoManager.Back, then hides the other panels directly and
    /// shows the menu texture.
    /// </summary>
    public void GoToCredits()
    {
        var currentPanel = new System.Collections.Generic.List<GameObject>();
        var previousPanel = new System.Collections.Generic.List<GameObject>();
        currentPanel.Add(creditsPanel);
        previousPanel.Add(startPanel);
        undoManager.Set(currentPanel, previousPanel);

        creditsPanel.SetActive(true);
        loginPanel.SetActive(false);
        registerPanel.SetActive(false);
        settingsPanel.SetActive(false);
        editPanel.SetActive(false);
        tankMenuPanel.SetActive(false);
        tankInfoPanel.SetActive(false);
        tankCustomPanel.SetActive(false);
        menuPanel.SetActive(false);
        moneyPanel.SetActive(false); 
        levelSelectPanel.SetActive(false);
        rewardPanel.SetActive(false);
        storePanel.SetActive(false);
        if (garageGUITexture.activeSelf) garageGUITexture.SetActive(false);
        if (!menuGUITexture.activeSelf) menuGUITexture.SetActive(true);
    }

    /// <summary>
    /// Opens the reward panel over the tank menu with the money bar, after clearing the undo
    /// history and hiding the tank's track object.
    /// </summary>
    public void GoToRewards()
    {
        tankMenuPanel.GetComponent<TankManager>().track.SetActive(false);
        undoManager.Reset();
        
        tankMenuPanel.SetActive(true);
        rewardPanel.SetActive(true);

        if (rewardPanel != null)
        {
            // Refreshes rewardPanelScript, which the Escape handling in Update reads.
            rewardPanelScript = rewardPanel.GetComponent<RewardPanel>();
        }

        moneyPanel.SetActive(true);
        startPanel.SetActive(false);
        loginPanel.SetActive(false);
        registerPanel.SetActive(false);
        settingsPanel.SetActive(false);
        editPanel.SetActive(false);
        tankInfoPanel.SetActive(false);
        tankCustomPanel.SetActive(false);
        menuPanel.SetActive(false);
        levelSelectPanel.SetActive(false);
        storePanel.SetActive(false);
        creditsPanel.SetActive(false);

        if (garageGUITexture.activeSelf) garageGUITexture.SetActive(false);
        if (!menuGUITexture.activeSelf) menuGUITexture.SetActive(true);
    }
    
    /// <summary>
    /// Like GoToRegister, GoToEditing and OpenCustomization, this toggles no panels itself; it only
    /// passes a single current and previous pair to UndoManager.Set.
    /// </summary>
    public void OpenTankInfo()
    {
        var currentPanel = new System.Collections.Generic.List<GameObject>();
        var previousPanel = new System.Collections.Generic.List<GameObject>();
        currentPanel.Add(tankInfoPanel);
        previousPanel.Add(menuPanel);
        undoManager.Set(currentPanel, previousPanel);
    }

    // Display register menu
    public void GoToRegister()
    {
        var currentPanel = new System.Collections.Generic.List<GameObject>();
        var previousPanel = new System.Collections.Generic.List<GameObject>();
        currentPanel.Add(registerPanel);
        previousPanel.Add(loginPanel);
        undoManager.Set(currentPanel, previousPanel);
    }

    // Display account editing panel
    public void GoToEditing()
    {
        var currentPanel = new System.Collections.Generic.List<GameObject>();
        var previousPanel = new System.Collections.Generic.List<GameObject>();
        currentPanel.Add(editPanel);
        previousPanel.Add(settingsPanel); 
        undoManager.Set(currentPanel, previousPanel);
    }
    
    // Display settings
    public void GoToSettings()
    {
        var currentPanel = new System.Collections.Generic.List<GameObject>();
        var previousPanel = new System.Collections.Generic.List<GameObject>();
        currentPanel.Add(settingsPanel);
        previousPanel.Add(startPanel);
        undoManager.Set(currentPanel, previousPanel);
        // The settings panel's SetControlPanel runs after the undo pair is recorded.
        settingsPanel.GetComponent<SettingsPanel>().SetControlPanel();
    }

    // Display Tank Customization section
    public void OpenCustomization()
    {
        var currentPanel = new System.Collections.Generic.List<GameObject>();
        var previousPanel = new System.Collections.Generic.List<GameObject>();
        currentPanel.Add(tankCustomPanel);
        previousPanel.Add(menuPanel);
        undoManager.Set(currentPanel, previousPanel);

    }
   
    // Display level selection options
    public void GoToLevelSelect()
    {
        var currentPanel = new System.Collections.Generic.List<GameObject>();
        var previousPanel = new System.Collections.Generic.List<GameObject>();
        currentPanel.Add(levelSelectPanel);
        levelSelectPanel.GetComponent<LevelManager>().LoadGameLastGameMode();
        // tankMenuPanel is recorded as the previous panel, so the level selection steps back to
        // the tank menu.
        previousPanel.Add(tankMenuPanel);
        undoManager.Set(currentPanel, previousPanel);
    }

    // Display Tank select on Main Menu panel
    public void GoToTankSelection()
    {
        // Three panels make up the tank selection screen. Three predecessors are listed, covering
        // arrival from login, customization or tank info. The garage texture then replaces the
        // menu one.
        var currentPanel = new System.Collections.Generic.List<GameObject>();
        var previousPanel = new System.Collections.Generic.List<GameObject>();
        currentPanel.Add(moneyPanel);
        currentPanel.Add(menuPanel);
        currentPanel.Add(tankMenuPanel);
        previousPanel.Add(loginPanel);
        previousPanel.Add(tankCustomPanel);
        previousPanel.Add(tankInfoPanel);
        undoManager.Set(currentPanel, previousPanel);
        if (!garageGUITexture.activeSelf) garageGUITexture.SetActive(true);
        if (menuGUITexture.activeSelf) menuGUITexture.SetActive(false);

    }

    // Display store panel
    public void GoToStore()
    {
        // The previous list is built from whatever is active at this moment, so it matches the
        // screen the store was opened from, for example menuPanel together with tankCustomPanel.
        var currentPanel = new System.Collections.Generic.List<GameObject>();
        var previousPanel = new System.Collections.Generic.List<GameObject>();
        currentPanel.Add(storePanel);
        if (tankCustomPanel.activeSelf) previousPanel.Add(tankCustomPanel);
        if (tankInfoPanel.activeSelf) previousPanel.Add(tankInfoPanel);
        if (rewardPanel.activeSelf) previousPanel.Add(rewardPanel);
        if (menuPanel.activeSelf) previousPanel.Add(menuPanel);
        TankManager.Instance.track.SetActive(false);
        undoManager.Set(currentPanel, previousPanel);
    }

    ///////////////////////////////// Menu set up screens for tutorial and single player
    #region menuSetupDuringSinglePlayer
    public void StartAtTankSelection()
    {
        // Clears the history first, then records the tank selection screen, including the garage
        // texture, with start as its only predecessor.
        undoManager.Reset();

        var currentPanel = new System.Collections.Generic.List<GameObject>();
        var previousPanel = new System.Collections.Generic.List<GameObject>();
        currentPanel.Add(menuPanel);
        currentPanel.Add(tankMenuPanel);
        currentPanel.Add(garageGUITexture);
        previousPanel.Add(startPanel);
        
        undoManager.Set(currentPanel, previousPanel);
    }

    public void SetSingleplayer()
    {
        // Marks the account single-player, swaps the menu texture for the garage, records the tank
        // selection screen and initializes TankManager with false.
        Account.Instance.SetSinglePlayer();
        var currentPanel = new System.Collections.Generic.List<GameObject>();
        var previousPanel = new System.Collections.Generic.List<GameObject>();
        currentPanel.Add(menuPanel);
        currentPanel.Add(tankMenuPanel);
        currentPanel.Add(garageGUITexture);
        previousPanel.Add(tankCustomPanel);
        previousPanel.Add(tankInfoPanel);

        if (menuGUITexture.activeSelf) menuGUITexture.SetActive(false);
        previousPanel.Add(startPanel);
        previousPanel.Add(moneyPanel);
        undoManager.Set(currentPanel, previousPanel);
        tankMenuPanel.GetComponent<TankManager>().Init(false);
    }

    public void SetMultiplayer()
    {
        // Before all tanks are loaded, a fresh probe gates the login screen; this probe does not
        // update connected. On success, the routine delay is set to 60 seconds and fetching of
        // tanks and class increments begins. Once all tanks are loaded, login opens without a
        // probe.
        if (!Account.Instance.GetAllTanksLoaded())
        {
            if (CheckForInternetConnection(false))
            {
                Account.Instance.SetMultiplayer(true);
                var currentPanel = new System.Collections.Generic.List<GameObject>();
                var previousPanel = new System.Collections.Generic.List<GameObject>();
                currentPanel.Add(loginPanel);
                previousPanel.Add(startPanel);
                undoManager.Set(currentPanel, previousPanel);

                Server.routineDelayInSeconds = 60;
                Account.Instance.GetTanks();
				Account.Instance.GetClassIncrements();
            }
            else
            {
                Account.Instance.CreateErrorPopUp(Localization.Get("ErrorConnection4"), string.Empty, true);
            }
        }
        else
        {
            Account.Instance.SetMultiplayer(true);
            var currentPanel = new System.Collections.Generic.List<GameObject>();
            var previousPanel = new System.Collections.Generic.List<GameObject>();
            currentPanel.Add(loginPanel);
            previousPanel.Add(startPanel);
            undoManager.Set(currentPanel, previousPanel);
        }
    }

    /// <summary>
    /// Same login navigation as SetMultiplayer, but with no probe or fetching; the flag goes
    /// straight to Account.SetMultiplayer.
    /// </summary>
    public void SetMultiplayerAndClearStats(bool clearStats = true)
    {
        Account.Instance.SetMultiplayer(clearStats);
        var currentPanel = new System.Collections.Generic.List<GameObject>();
        var previousPanel = new System.Collections.Generic.List<GameObject>();
        currentPanel.Add(loginPanel);
        previousPanel.Add(startPanel);
        undoManager.Set(currentPanel, previousPanel);
    }

    /// <summary>
    /// startPanel is hidden first because Update only drives the progress bar when the start screen
    /// is inactive; loadingLevel then switches Update to scene progress.
    /// </summary>
    public void StartTutorial()
    {
        Account.Instance.gameMode = "Tutorial";
        Account.Instance.skinId = 0;
        startPanel.SetActive(false);
        UIBackgroundCamera.SetActive(false);
        TankCamera.SetActive(false);
        LoadingScreenPanel.SetActive(true);
        loadingLevel = true;
        StartCoroutine(LoadLevelAsync("TutorialMission"));
    }
    /// <summary>
    /// Same sequence as StartTutorial but starting from level select; the game mode is stored on
    /// Account before the load begins.
    /// </summary>
    public void LoadSinglePlayerLevelAsync(string levelName, string gameMode)
    {
        levelSelectPanel.SetActive(false);
        UIBackgroundCamera.SetActive(false);
        TankCamera.SetActive(false);
        LoadingScreenPanel.SetActive(true);
        loadingLevel = true;
        Account.Instance.gameMode = gameMode;
        // Used to load singleplayer levels
        StartCoroutine(LoadLevelAsync(levelName));
    }

    /// <summary>
    /// Replays start, login, tank selection and level select in order, so the undo history matches
    /// the usual path to level select; then it shows the camera, clears ignoreUpdate and reports
    /// the connection error.
    /// </summary>
    public void ReturnFromLoadingToLevelSelect()
    {
        // Set before the navigation calls below, and in ReturnToLoginPanel too, so ClearLogin
        // skips its next OnEnable handling once.
        clearLogin.ignoreOnEnableOnce = true;
        GoToStart();
        SetMultiplayerAndClearStats(false);
        GoToTankSelection();
        GoToLevelSelect();
        UIBackgroundCamera.SetActive(true);
        ignoreUpdate = false;
        Account.Instance.CreateErrorPopUp(Localization.Get("ErrorConnection4"), string.Empty, true);
    }

    /// <summary>
    /// Shorter version of the above that stops at the login screen.
    /// </summary>
    public void ReturnToLoginPanel()
    {
        clearLogin.ignoreOnEnableOnce = true;
        GoToStart();
        SetMultiplayerAndClearStats(false);
        UIBackgroundCamera.SetActive(true);
        ignoreUpdate = false;
        Account.Instance.CreateErrorPopUp(Localization.Get("ErrorConnection4"), string.Empty, true);
    }
    #endregion
    #endregion
}
