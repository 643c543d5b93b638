/*
 * Drives the in-game heads-up display and turns raw input into movement and look values for the
 * player. Input is read by the public UpdateValues: it snapshots touches, fills move through
 * UpdateMove, and fills mousePos from the mouse axes or from GetMouseMobile. Update handles
 * double-tap firing, the health bar, the reload ring, team tint and hit indicators, and clears
 * move again outside the menu. Pause is a toggle keyed on inGame that swaps the game and menu
 * panels and, in single player, freezes time and mutes sound. LateUpdate, UpdateSettings and
 * SetSpectateButtons keep the fire, zoom and pad controls in step with the double-tap setting,
 * tutorialPhase and spectator mode.
 */
using UnityEngine;


using System.Collections.Generic;

public class Hud : Bs

{

    /// <summary>
    /// When true, GetMouseMobile measures a finger's motion as its current position minus the
    /// position stored in ts on the previous UpdateValues call, instead of the touch's own
    /// deltaPosition.
    /// </summary>
    private bool touch2 = true;

    /// <summary>
    /// Switches GetMouseMobile from returning the first usable touch delta directly to adding it
    /// into mobilemove and returning that running sum, scaled.
    /// </summary>
    private bool EnableSmooth=false;

    /// <summary>
    /// Phase of the last look sample that passed the noise check without being returned; while the
    /// noise remover is on, GetMouseMobile only turns a sample into rotation when this is Moved.
    /// </summary>
    public TouchPhase oldTouchPhase;

    private bool EnableNoiseRemover = true;

    /// <summary>
    /// Largest allowed growth, in screen pixels, of the look delta's length over the last accepted
    /// one. For example, with oldD at 5 a delta of length 120 grows by 115 and is dropped, while
    /// any shrink passes.
    /// </summary>
    private float NoiseRemover = 100;

    /// <summary>
    /// Length of the last accepted look delta, the baseline for the noise check.
    /// </summary>
    private float oldD = 0;

    /// <summary>
    /// Touches from the previous UpdateValues call, stored at fingerId modulo 20, so fingers 3 and
    /// 23 share a slot; GetMouseMobile reads them before UpdateValues overwrites them.
    /// </summary>
    private Touch[] ts = new Touch[20];

    /// <summary>
    /// Running sum of look deltas, only used when EnableSmooth is on.
    /// </summary>
    private Vector2 mobilemove = Vector2.zero;

    private Color defaultCrosshairColor = new Color(0.5529412f, 0.94509804f, 0.26666668f, 1f);

    private Color targetedCrosshairColor = Color.red;

    /// <summary>
    /// Look input for this frame: mouse axes on desktop, a scaled touch delta on mobile, and zero
    /// when looking is blocked in the tutorial.
    /// </summary>
    internal Vector2 mousePos = Vector2.zero;

    /// <summary>
    /// Movement for this frame on the XZ plane, either normalized or zero; x is strafe and z is
    /// forward. Update clears it every frame while the menu is closed.
    /// </summary>
    internal Vector3 move = Vector3.zero;

    private Vector2 originalResolution = new Vector2(Screen.width, Screen.height);

    /// <summary>
    /// Live hit indicators that UpdateHitIndicators re-aims every frame; entries destroyed
    /// elsewhere are pruned there.
    /// </summary>
    private List<HitIndicator> hitIndicatorList;

    /// <summary>
    /// Recomputed from the pad's local x; decides which half of the screen can start movement and
    /// which part is read for looking.
    /// </summary>
    public bool padOnLeft = true;

    public HitIndicator hitIndicatorObject;

    public TextHandler killTextHandler;

    public TextHandler notificationHandler;

    public UILabel redTeamScore;

    public UILabel blueTeamScore;

    /// <summary>
    /// Screen-space zone where a new touch can start movement when the pad is on the left: the left
    /// half of the screen and the bottom seven tenths, since touch y counts up from the bottom. The
    /// screen size is read once, when the object is created.
    /// </summary>
    private Rect dynamicPadRect = new Rect(0f, 0f, Screen.width / 2f, Screen.height / 10f * 7f);

    /// <summary>
    /// The matching zone on the right half, used when padOnLeft is false.
    /// </summary>
    private Rect dynamicPadRect2 = new Rect(Screen.width / 2f, 0f, Screen.width / 2f, Screen.height / 10f * 7f);

    public Camera uiCamera;

    public ChatWindowHandler chatWindowHandler;

    public GameObject gamePanel;

    public GameObject menuPanel;

    public GameObject crosshairContainer;

    public UISprite menuButton;

    public UISprite fireButton;

    public UISprite zoomButton;

    public UISprite dynamicMovePad;

    public UISprite movePadIndicator;

    public UISprite minimapBackground;

    public UISprite crossHair;

    public UISprite crossHairCenter;

    public UISprite crossHairCircle;

    public UITexture reloadIndicator;

    public UISprite reloadIndicatorBG;

    public UILabel nameTag;

    public UILabel tankInfo;

    public UISlider enemyHealthBar;

    public UISlider playerHealthBar;

    public GameObject playerHealthBarObject;

    private UISprite playerHealthBarFG;

    public UILabel winText;

    public UILabel balanceText;

    public UILabel blueCapturePoint;

    public UILabel redCapturePoint;

    public UILabel spawnTimeCounter;

    public UILabel gameEndTimer;

    [HideInInspector]

    public bool invertX;

    [HideInInspector]

    public bool invertY;

    [HideInInspector]

    public bool doubleTap;

    [HideInInspector]

    public bool dynamicPad;

    /// <summary>
    /// True while the pause menu is showing; only Pause sets it.
    /// </summary>
    internal bool inMenu;

    public bool allowPressEscape = true;

    /// <summary>
    /// Drives the Pause toggle: true means the next Pause call opens the menu, false means it
    /// closes it. Pause flips it at the end of every call.
    /// </summary>
    private bool inGame = true;

    /// <summary>
    /// Indexed by touch fingerId; a finger whose entry is true cannot claim the move pad.
    /// </summary>
    private bool[] occupied = new bool[100];

    private Color redColor = new Color(0.69803923f, 0.13333334f, 0.13333334f, 1f);

    private Color blueColor = new Color(0.27450982f, 0.50980395f, 0.7058824f, 1f);

    private bool LastDown;

    private float screenScale;

    /// <summary>
    /// Tutorial gates: while _Game.tutorial is set, movement needs movementEnabled and shooting
    /// needs shootEnabled. Outside the tutorial these flags are not checked.
    /// </summary>
    internal bool movementEnabled;

    internal bool shootEnabled;

    internal bool lookingEnabled;

    /// <summary>
    /// When true, sideways movement is removed so only forward and back remain, for both touch and
    /// keyboard input.
    /// </summary>
    internal bool movementRestricted;

    /// <summary>
    /// Tutorial step counter that LateUpdate and SetSpectateButtons read to reveal controls step by
    /// step.
    /// </summary>
    internal int tutorialPhase = 0;

    /// <summary>
    /// fingerId of the touch that owns the move pad, or -1 when no finger does.
    /// </summary>
    private int moveFingerId;

    /// <summary>
    /// Time.time of the last frame in which the move finger was seen. The finger is only followed
    /// while this is less than two frame lengths old.
    /// </summary>
    private float moveTouchTime;

    private Vector2 padDeltaMove;

    private float padSize;

    private Vector3 padPosition;

    private int padOffset;

    /// <summary>
    /// Double-tap state: firstTouch is true while waiting for a second tap. lastTouchTime is the
    /// currentTime of the last counted tap, with 0 meaning no tap yet.
    /// </summary>
    private bool firstTouch;

    private float lastTouchTime;

    private Touch lastShootTouch;

    [HideInInspector]

    public Vector2 touchPoint;

    /// <summary>
    /// Directional flags derived from move with a 0.1 dead zone at the end of UpdateMove.
    /// </summary>
    internal bool downArrow;

    internal bool upArrow;

    internal bool leftArrow;

    internal bool rightArrow;

    /// <summary>
    /// Level time advanced by scaled deltaTime in Update, so it stops while Time.timeScale is 0;
    /// the 0.2 second double-tap window is measured on it.
    /// </summary>
    private float currentTime;

    public SettingsPanel settingsPanel;

    public bool notificationTextsInstantiated = false;

    public ScorePanel scorePanel;

    public UIWidget fireButtonWidget;

    public UIWidget zoomButtonWidget;

    /// <summary>
    /// Set by the first LateUpdate. While it is false at Start, the HUD starts in spectator layout
    /// with its menu opened.
    /// </summary>
    public bool initialized = false;

    public UIRoot uiRoot;

    public bool spectatorModeOn;

    public void UpdateScorePanel()

    {

        scorePanel.RecreateList();

    }

    public void SetPlayerRotationState()

    {

        if (_Game != null && _Game.player != null)

        {

            _Game.player.SetRotState();

        }

    }

    /// <summary>
    /// Loads settings and the initial HUD state, removes itself if another Hud exists, tints the
    /// controls with the local player's team colour, and, before the first LateUpdate, opens the
    /// menu in spectator layout.
    /// </summary>
    private void Start()

    {

        // An online connection always turns tutorial mode off.
        if (PhotonNetwork.connected)

        {

            _Game.tutorial = false;

        }

        if (settingsPanel == null)

        {

            settingsPanel = (SettingsPanel)FindObjectOfType(typeof(SettingsPanel));

        }

        settingsPanel.Setup();

        if (Mobile)

        {

            menuButton.transform.parent.SendMessage("SetMobileOn");

        }

        UpdateSettings();

        this.inMenu = false;

        this.currentTime = Time.timeSinceLevelLoad;

        this.movementEnabled = (this.shootEnabled = false);

        this.lookingEnabled = true;

        this.movementRestricted = false;

        this.screenScale = Screen.width / 900f;

        this.LastDown = false;

        // No finger owns the move pad at start.
        this.moveFingerId = -1;

        this.moveTouchTime = 0f;

        this.lastTouchTime = 0f;

        this.firstTouch = true;

        this.hitIndicatorList = new List<HitIndicator>();

        // When any other Hud exists, this one destroys its game object and skips the rest; the
        // setup above has already run.
        if (FindObjectsOfType(typeof(Hud)).Length > 1)

        {

            Destroy(base.gameObject);

        }

        else

        {

            this.winText.enabled = false;

            this.balanceText.enabled = false;

            this.playerHealthBarFG = this.playerHealthBar.transform.FindChild("Foreground").GetComponent<UISprite>();

            // Online team modes: the lobby entry owned by this client decides the colour, with
            // GetTeam returning true meaning red.
            if (PhotonNetwork.connected && this._Game.lobbyPlayers.Count > 0 && (this._Game.teamBattle || this._Game.kingOfTheHill))

            {

                for (int i = 0; i < this._Game.lobbyPlayers.Count; i++)

                {

                    if (this._Game.lobbyPlayers[i].photonView.isMine)

                    {

                        if (this._Game.lobbyPlayers[i].GetTeam())

                        {

                            this.ChangeColor(this.redColor);

                        }

                        else

                        {

                            this.ChangeColor(this.blueColor);

                        }

                    }

                }

            }

            // Offline team modes use the bot entry marked isPlayer in the same way, with red
            // deciding the colour.
            if (!PhotonNetwork.connected && this._Game.botDummys.Count > 0 && (this._Game.teamBattle || this._Game.kingOfTheHill))

            {

                for (int j = 0; j < this._Game.botDummys.Count; j++)

                {

                    if (this._Game.botDummys[j].isPlayer)

                    {

                        if (this._Game.botDummys[j].red)

                        {

                            this.ChangeColor(this.redColor);

                        }

                        else

                        {

                            this.ChangeColor(this.blueColor);

                        }

                    }

                }

            }

            // Start's Pause opens the menu because inGame begins true; the first LateUpdate then
            // calls Pause again.
            if (!initialized)

            {

                Pause();

                SetSpectateButtons(true);

                fireButton.transform.parent.gameObject.SetActive(false);

            }

        }

    }

    /// <summary>
    /// Creates the spawn countdown and the two base-attack labels through the notification handler,
    /// at most once: AddText fills the three label fields through out parameters, so the null
    /// checks fail on any later call. Skipped in the TutorialMission level and while the handler is
    /// not ready.
    /// </summary>
    public void AddNotificationLabels()

    {

        if (Application.loadedLevelName != "TutorialMission" && notificationHandler.readyForUse && spawnTimeCounter == null && redCapturePoint == null && blueCapturePoint == null)

        {

            string spawnText = "[FFFFFF]Spawning in 10 seconds[-]";

            string redBaseText = "[FF0000]Red base under attack![-]";

            string blueBaseText = "[1000FF]Blue base under attack![-]";

            notificationHandler.AddText(spawnText, out spawnTimeCounter);

            notificationHandler.AddText(redBaseText, out redCapturePoint);

            notificationHandler.AddText(blueBaseText, out blueCapturePoint);

            notificationTextsInstantiated = true;

            // Lays out the newly added labels in the handler.
            notificationHandler.RepositionActiveList();

        }

    }

    /// <summary>
    /// Steps to the next camera index but skips index 2: from 0 it selects 1, from 1 it selects 3,
    /// and from 3 it selects 4.
    /// </summary>
    public void ChangeCamera()

    {

        this._Player.SelectCam((this._Player.curCam + 1 == 2) ? (this._Player.curCam + 2) : (this._Player.curCam + 1));

    }

    /// <summary>
    /// Called by Unity after a level loads; resets double-tap state so the first tap in the new
    /// level starts a fresh pair.
    /// </summary>
    public void OnLevelWasLoaded()

    {

        this.lastTouchTime = 0f;

        this.firstTouch = true;

    }

    /// <summary>
    /// Signed bearing, in degrees from -180 to 180, of a world position relative to the player
    /// camera's facing, measured on the XZ plane; returns 0 when there is no active player.
    /// </summary>
    private float GetAngle(Vector3 m_position)

    {

        if (this._Game.player != null && this._Game.player.gameObject.activeSelf)

        {

            Vector2 forward = new Vector2(this._Game.player.camera.transform.forward.x, this._Game.player.camera.transform.forward.z);

            Vector2 playerPosition = new Vector2(this._Game.player.position.x, this._Game.player.position.z);

            Vector2 targetPosition = new Vector2(m_position.x, m_position.z);

            // Vector2.Angle is unsigned, from 0 to 180.
            float angle = Vector2.Angle(forward, targetPosition - playerPosition);

            // The Vector2s widen to Vector3 with z set to 0, so only cross.z is nonzero. Its sign
            // tells which side the target lies on, and that side is mapped to the range 180 to
            // 360.
            Vector3 cross = Vector3.Cross(forward, targetPosition - playerPosition);

            if (cross.z < 0f)

            {

                angle = 360f - angle;

            }

            // Shifting by 180 puts a target straight ahead at -180 and one straight behind at 0; a
            // target at 90 unsigned on the positive-cross side returns -90.
            return angle - 180f;

        }

        return 0f;

    }

    /// <summary>
    /// Places a point on a circle of radius 128 at the bearing from GetAngle, turned by a quarter
    /// turn. For a bearing of 0 the angle is pi/2 and the point is (0, 128). Returns zero when
    /// there is no active player.
    /// </summary>
    private Vector2 FindScreenPosition(Vector3 position)

    {

        if (this._Game.player != null && this._Game.player.gameObject.activeSelf)

        {

            // 0.017453292 converts degrees to radians and 1.5707964 is pi/2.
            float angleRad = this.GetAngle(position) * 0.017453292f + 1.5707964f;

            float radius = 128f;

            return new Vector2(Mathf.Cos(angleRad) * radius, Mathf.Sin(angleRad) * radius);

        }

        return Vector2.zero;

    }

    public bool GetInMenu()

    {

        return this.inMenu;

    }

    public UILabel GetWinText()

    {

        return this.winText;

    }

    /// <summary>
    /// In the tutorial, the TutorialCompleted preference decides the exit. A value of 0, which is
    /// also what GetInt returns when the key is missing, quits the application; any other value
    /// leaves through _Game.Exit, as outside the tutorial.
    /// </summary>
    public void ExitButtonPressed()

    {

        if (this._Game.tutorial)

        {

            if (UnityEngine.PlayerPrefs.GetInt("TutorialCompleted") == 0)

                Application.Quit();

            else

                this._Game.Exit();



        }

        else

        {

            this._Game.Exit();

        }

    }

    /// <summary>
    /// Tints the menu button, move pad and its indicator, the fire and zoom buttons and the minimap
    /// background; Start and Update call it with the team colour or white.
    /// </summary>
    public void ChangeColor(Color color)

    {

        this.menuButton.color = color;

        this.dynamicMovePad.color = color;

        this.fireButton.color = color;

        this.zoomButton.color = color;

        this.movePadIndicator.color = color;

        this.minimapBackground.color = color;

    }

    /// <summary>
    /// Outside the tutorial, firing needs a living player that CanShoot allows; inside it only
    /// shootEnabled is checked, and _Player.Shoot does the rest.
    /// </summary>
    public void Shoot()

    {

        if ((!this._Game.tutorial && this._Game.player && this._Game.player.alive && this._Game.player.CanShoot()) || (this._Game.tutorial && this.shootEnabled))

        {

            this._Player.Shoot();

        }

    }

    /// <summary>
    /// Spawns an indicator at the centre of the crosshair container and aims it at the shooter's
    /// bearing. It records the shooter's position so the indicator can be re-aimed as the player
    /// turns.
    /// </summary>
    public void CreateHitIndicator(Vector3 shooterPos, string shooterName)

    {

        HitIndicator hitIndicator = (HitIndicator)Instantiate(this.hitIndicatorObject, Vector3.zero, Quaternion.identity);

        hitIndicator.transform.parent = this.crosshairContainer.transform;

        hitIndicator.transform.localPosition = Vector3.zero;

        hitIndicator.transform.localScale = Vector3.one;

        float angle = this.GetAngle(shooterPos);

        hitIndicator.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, angle));

        hitIndicator.SetStartingPosition(shooterPos);

        this.hitIndicatorList.Add(hitIndicator);

    }

    /// <summary>
    /// Re-aims each live indicator at its stored starting position. Destroyed entries compare equal
    /// to null and are removed, with i-- so the element shifted into slot i is not skipped.
    /// </summary>
    private void UpdateHitIndicators()

    {

        for (int i = 0; i < this.hitIndicatorList.Count; i++)

        {

            if (this.hitIndicatorList[i] != null)

            {

                float angle = this.GetAngle(this.hitIndicatorList[i].GetStartingPosition());

                this.hitIndicatorList[i].transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, angle));

            }

            else

            {

                this.hitIndicatorList.RemoveAt(i--);

            }

        }

    }

    public void DisableMove()

    {

        this.move = Vector3.zero;

    }

    /// <summary>
    /// Per-frame HUD work: double-tap fire, health bar, Escape to pause, cursor lock, team tint,
    /// reload ring and hit indicators. It does not read movement input; UpdateValues does that.
    /// </summary>
    private void Update()

    {

        currentTime += Time.deltaTime;

        // Double tap to fire: a new touch outside the move pad's circle counts as a tap. A tap
        // more than 0.2 seconds after the last counted one, or the very first tap, starts a pair;
        // a second tap inside the window fires and clears firstTouch. Example: taps at 1.00 and
        // 1.15 fire at 1.15. A tap at 1.30 is then ignored and does not move lastTouchTime, and a
        // tap at 1.50 starts a new pair.
        if (this.Mobile && this.doubleTap)

        {

            for (int i = 0; i < this.touches.Length; i++)

            {

                if (this.touches[i].phase == TouchPhase.Began)

                {

                    // The pad centre and the touch are compared in screen pixels, against half the
                    // pad sprite's local width.
                    Vector2 padScreenPosition = this.uiCamera.WorldToScreenPoint(this.dynamicMovePad.transform.parent.position);

                    Vector2 offset = this.touches[i].position - padScreenPosition;

                    float sqrMagnitude = offset.sqrMagnitude;

                    if (sqrMagnitude > this.dynamicMovePad.localSize.x / 2f * (this.dynamicMovePad.localSize.x / 2f))

                    {

                        if (currentTime - lastTouchTime > 0.2f || lastTouchTime == 0f)

                        {

                            this.firstTouch = true;

                            lastShootTouch = this.touches[i];

                            lastTouchTime = currentTime;

                        }

                        else if (firstTouch)

                        {

                            this.firstTouch = false;

                            lastShootTouch = this.touches[i];

                            lastTouchTime = currentTime;

                            Shoot();

                        }

                    }

                }

            }

        }

        // winText is pinned to its parent's origin every frame.
        this.winText.transform.localPosition = Vector3.zero;

        if (this._Game != null && this._Game.player != null && this.playerHealthBarFG != null && this.playerHealthBar != null && this.playerHealthBarObject != null)

        {

            // The bar colour steps by ratio, keeping the current alpha: above 0.75 green, above
            // 0.5 yellow, above 0.25 orange, otherwise red. A ratio of 0.6 shows yellow, and
            // exactly 0.5 shows orange.
            float healthRatio = this._Game.player.life / this._Game.player.initialHealth;

            this.playerHealthBar.value = healthRatio;

            if (healthRatio > 0.75f)

            {

                this.playerHealthBarFG.color = new Color(0f, 1f, 0f, this.playerHealthBarFG.color.a);

            }

            else if (healthRatio > 0.5f)

            {

                this.playerHealthBarFG.color = new Color(1f, 1f, 0f, this.playerHealthBarFG.color.a);

            }

            else if (healthRatio > 0.25)

            {

                this.playerHealthBarFG.color = new Color(1f, 0.5f, 0f, this.playerHealthBarFG.color.a);

            }

            else

            {

                this.playerHealthBarFG.color = new Color(1f, 0f, 0f, this.playerHealthBarFG.color.a);

            }

        }

        // Escape toggles the menu, then settings are reread so changes made in the menu take
        // effect.
        if (this.allowPressEscape && Input.GetKeyDown(KeyCode.Escape))

        {

            this.Pause();

            UpdateSettings();

        }

        // On desktop the cursor is freed in the menu and locked in play. Outside the menu, move is
        // also cleared here every frame, so move only holds input that UpdateValues wrote after
        // this reset.
        if (this.GetInMenu() && !Mobile)

        {

            Screen.lockCursor = false;

        }

        else

        {

            this.move = Vector3.zero;

            if (!this.Mobile)

            {

                Screen.lockCursor = true;

            }

        }

        // Team modes tint the controls red or blue from player.red every frame, and deathmatch
        // tints them white; with no active player the last tint stays.
        if (this._Game.player != null && this._Game.player.red && (this._Game.teamBattle || this._Game.kingOfTheHill) && this._Game.player.gameObject.activeSelf)

        {

            this.ChangeColor(this.redColor);

        }

        else if (this._Game.player != null && !this._Game.player.red && (this._Game.teamBattle || this._Game.kingOfTheHill) && this._Game.player.gameObject.activeSelf)

        {

            this.ChangeColor(this.blueColor);

        }

        else if (this._Game.player != null && this._Game.deathMatch && this._Game.player.gameObject.activeSelf)

        {

            this.ChangeColor(Color.white);

        }

        // Reload ring: cutoff = clamp01(1.025 - clamp01(elapsed / fireRate)). Right after a shot
        // this is 1. With fireRate 2 and 0.5 seconds elapsed it is 1.025 - 0.25 = 0.775, and once
        // fully reloaded it settles at 0.025. The colour is green at 0.4 alpha.
        if (this.reloadIndicator != null && this.reloadIndicator.enabled && this.reloadIndicator.drawCall != null && this._Game != null && this._Game.player != null && this._Game.player.gameObject.activeSelf)

        {

            Color color = Color.green;

            color.a = 0.4f;

            this.reloadIndicator.drawCall.dynamicMaterial.SetFloat("_Cutoff", Mathf.Clamp01(1.025f - Mathf.Clamp01((Time.time - this._Game.player.lastTimeShoot) / this._Game.player.fireRate)));

            this.reloadIndicator.drawCall.dynamicMaterial.SetColor("_Color", color);

        }

        this.UpdateHitIndicators();

    }

    /// <summary>
    /// Each frame, forces the fire and zoom buttons into the state the mode expects, overriding
    /// changes made elsewhere. Outside the tutorial level and spectator mode, with a player present
    /// (and alive in multiplayer), fire is hidden under double tap and shown otherwise, and zoom is
    /// shown. In the TutorialMission level, fire appears from tutorialPhase 3 and zoom from phase
    /// 4.
    /// </summary>
    private void LateUpdate()

    {

        if (Application.loadedLevelName != "TutorialMission" && !spectatorModeOn)

        {

            if ((Account.Instance.GetSinglePlayer() && this._Game.player != null) || (Account.Instance.GetMultiplayer() && this._Game.player != null && this._Game.player.alive))

            {

                if (Application.loadedLevelName == "TutorialMission")

                {

                    doubleTap = false;

                    dynamicPad = false;

                }

                if (doubleTap)

                {

                    if (this.fireButton.transform.parent.gameObject.activeSelf)

                    {

                        this.fireButton.transform.parent.gameObject.SetActive(false);

                    }

                }

                else if (!doubleTap && !this.fireButton.transform.parent.gameObject.activeSelf)

                {

                    this.fireButton.transform.parent.gameObject.SetActive(true);

                }

                if (!zoomButton.transform.parent.gameObject.activeSelf)

                {

                    zoomButton.transform.parent.gameObject.SetActive(true);

                }

            }

        }

        else if (Application.loadedLevelName == "TutorialMission")

        {

            if (tutorialPhase >= 3)

            {

                if (!fireButton.transform.parent.gameObject.activeSelf)

                {

                    fireButton.transform.parent.gameObject.SetActive(true);

                }

            }

            else if (fireButton.transform.parent.gameObject.activeSelf)

            {

                fireButton.transform.parent.gameObject.SetActive(false);

            }



            if (tutorialPhase >= 4)

            {

                if (!zoomButton.transform.parent.gameObject.activeSelf)

                {

                    zoomButton.transform.parent.gameObject.SetActive(true);

                }

            }

            else if (zoomButton.transform.parent.gameObject.activeSelf)

            {

                zoomButton.transform.parent.gameObject.SetActive(false);

            }

        }

        // Runs once. Paired with the Pause in Start, this second toggle closes the menu again,
        // since inGame was flipped to false there. It also rereads settings and, in single player,
        // restores time scale 1.
        if (!initialized)

        {

            initialized = true;

            Pause();

        }

    }

    /// <summary>
    /// Rereads input preferences and syncs the fire button. In tutorial mode it only leaves
    /// spectator layout, which reveals controls according to tutorialPhase.
    /// </summary>
    public void UpdateSettings()

    {

        if (this._Game.tutorial)

        {

            SetSpectateButtons(false);

        }

        else

        {

            this.invertX = PlayerPrefsX.GetBool("InvertX", false);

            this.invertY = PlayerPrefsX.GetBool("InvertY", false);

            if (Application.loadedLevelName != "TutorialMission")

            {

                this.doubleTap = PlayerPrefsX.GetBool("DoubleTapToFire", false);

                this.dynamicPad = PlayerPrefsX.GetBool("DynamicPad", false);

            }

            else

            {

                // Double tap and the dynamic pad are forced off in the TutorialMission level.
                this.doubleTap = false;

                this.dynamicPad = false;

            }

            if (this._Player != null)

            {

                this._Player.SetRotState();

                // Sensitivity defaults to 0.5 and is raised to at least 0.25, so a stored 0.1
                // becomes 0.25.
                this._Player.sensitivityX = PlayerPrefs.GetFloat("SensitivityX", 0.5f);

                this._Player.sensitivityY = PlayerPrefs.GetFloat("SensitivityY", 0.5f);

                if (this._Player.sensitivityX <= 0.25f)

                {

                    this._Player.sensitivityX = 0.25f;

                }

                if (this._Player.sensitivityY <= 0.25f)

                {

                    this._Player.sensitivityY = 0.25f;

                }

            }

            // The pad's local x is measured from the screen centre in UI space, so x ≤ 0,
            // including exactly centred, puts the pad on the left.
            if (this.dynamicMovePad.transform.parent.localPosition.x <= 0f)

            {

                this.padOnLeft = true;

            }

            else

            {

                this.padOnLeft = false;

            }

            // Same fire-button rule as LateUpdate, applied at once instead of on the next frame.
            if (!spectatorModeOn)

            {

                if ((Account.Instance.GetSinglePlayer() && this._Game.player != null) || (Account.Instance.GetMultiplayer() && this._Game.player != null && this._Game.player.alive))

                {

                    if (this.doubleTap)

                    {

                        if (this.fireButton.transform.parent.gameObject.activeSelf)

                        {

                            this.fireButton.transform.parent.gameObject.SetActive(false);

                        }

                    }

                    else if (!this.doubleTap && !this.fireButton.transform.parent.gameObject.activeSelf)

                    {

                        this.fireButton.transform.parent.gameObject.SetActive(true);

                    }

                }

            }

        }

    }

    /// <summary>
    /// Builds a kill feed line with colour indices. Indices 0 and 1 follow the teams: the killed
    /// name gets 0 when killedRed, and the killer gets the other. Index 2 marks the local player.
    /// Nothing happens if either name is null.
    /// </summary>
    public void CreateKillText(string killerName, string killedName, bool killedRed)

    {

        if (killerName != null && killedName != null)

        {

            int colorIndex = killedRed ? 0 : 1;

            int killerColorIndex = killedRed ? 1 : 0;

            // Offline, the local player is recognised by botName; the killer check comes first, so
            // only one side can be marked.
            if (!PhotonNetwork.connected)

            {

                if (killerName.Equals(this._Game.player.botName))

                {

                    killerColorIndex = 2;

                }

                else if (killedName.Equals(this._Game.player.botName))

                {

                    colorIndex = 2;

                }

            }

            else if (PhotonNetwork.connected)

            {

                // Online, the lobby entry owned by this client supplies the local name, and the
                // loop stops at the first match.
                for (int i = 0; i < this._Game.lobbyPlayers.Count; i++)

                {

                    if (this._Game.lobbyPlayers[i].photonView.isMine)

                    {

                        if (this._Game.lobbyPlayers[i].photonView.owner.name.Equals(killerName))

                        {

                            killerColorIndex = 2;

                            break;

                        }

                        if (this._Game.lobbyPlayers[i].photonView.owner.name.Equals(killedName))

                        {

                            colorIndex = 2;

                            break;

                        }

                    }

                }

            }

            // Names longer than 10 characters keep their first 10 plus three dots: a 13-character
            // name becomes 10 characters and "...", while a 10-character name is unchanged.
            if (killerName.Length > 10)

                killerName = killerName.Substring(0, 10) + "...";



            if (killedName.Length > 10)

                killedName = killedName.Substring(0, 10) + "...";



            this.killTextHandler.AddText(killerName, killedName, killerColorIndex, colorIndex);

        }

    }

    /// <summary>
    /// Input entry point that fills touches, move and mousePos. The ts snapshot is written last, so
    /// GetMouseMobile, called earlier, still compares against the previous call's positions.
    /// </summary>
    public void UpdateValues()

    {

        this.padOnLeft = ((this.dynamicMovePad.transform.parent.localPosition.x <= 0f) ? true : false);

        if (this.Mobile)

        {

            this.touches = Input.touches;

        }

        else

        {

            // Off mobile, touches holds a single default Touch, so the loops below run once with
            // fingerId 0 and position zero.
            this.touches = new Touch[1];

        }

        // Outside the tutorial movement is always read; inside it, only when movementEnabled is
        // set.
        if (!this._Game.tutorial || (this._Game.tutorial && this.movementEnabled))

        {

            this.UpdateMove();

        }

        // Look input follows the same rule with lookingEnabled; otherwise mousePos is zeroed.
        if (!this._Game.tutorial || this.lookingEnabled && this._Game.tutorial)

        {

            if (!this.Mobile)

            {

                this.mousePos = new Vector2(Input.GetAxis("Mouse X"), Input.GetAxis("Mouse Y"));

            }

            else

            {

                this.mousePos = this.GetMouseMobile();

            }

        }

        else

        {

            this.mousePos = new Vector2(0f, 0f);

        }

        for (int i = 0; i < this.touches.Length; i++)

        {

            // fingerId modulo 20 keeps the index within the bounds of ts.
            this.ts[this.touches[i].fingerId % 20] = this.touches[i];

        }

    }

    /// <summary>
    /// Turns touches or keys into move and the four arrow flags. On mobile with touches, the first
    /// matching touch decides: a new touch in the pad zone claims the pad, the owning finger keeps
    /// steering while seen within two frames, and its end releases the pad. Without touches, WASD
    /// and the arrow keys are read instead, which is also the path on mobile when no finger is
    /// down.
    /// </summary>
    public void UpdateMove()

    {

        if (!Input.GetMouseButtonDown(1))

        {

            this.LastDown = false;

        }

        // move starts at zero, so a frame with no matching touch leaves no movement.
        this.move = Vector3.zero;

        if (this.Mobile && Input.touchCount > 0)

        {

            for (int i = 0; i < this.touches.Length; i++)

            {

                // A touch can claim the pad only in its Began frame, inside the active half's
                // zone, and when its finger is not marked occupied.
                if ((this.padOnLeft ? this.dynamicPadRect.Contains(this.touches[i].position) : this.dynamicPadRect2.Contains(this.touches[i].position)) && !this.occupied[this.touches[i].fingerId] && this.touches[i].phase == TouchPhase.Began)

                {

                    this.moveFingerId = this.touches[i].fingerId;

                    this.moveTouchTime = Time.time;

                    Vector2 padCenter = Vector2.zero;

                    Vector3 padLocalPosition = Vector3.zero;

                    if (!this.dynamicPad)

                    {

                        padLocalPosition = this.dynamicMovePad.transform.parent.localPosition;

                        padCenter = new Vector2(padLocalPosition.x, padLocalPosition.y);

                    }

                    else

                    {

                        padLocalPosition = this.dynamicMovePad.transform.parent.localPosition;

                        padCenter = new Vector2(padLocalPosition.x, padLocalPosition.y);

                    }

                    // Converts screen pixels to UI coordinates centred on the screen: scale by
                    // pixelSizeAdjustment, then subtract half the scaled screen size. On a 1920 by
                    // 1080 screen with adjustment 1, a touch at (300, 200) maps to (-660, -340).
                    float halfWidth = this.uiRoot.pixelSizeAdjustment * Screen.width / 2f;

                    float halfHeight = this.uiRoot.pixelSizeAdjustment * Screen.height / 2f;

                    Vector2 touchLocal = this.touches[i].position * this.uiRoot.pixelSizeAdjustment - new Vector2(halfWidth, halfHeight);

                    if (this.touches[i].phase == TouchPhase.Began && this.dynamicPad)

                    {

                        // With the dynamic pad, the pad jumps to where the finger landed, so later
                        // offsets are measured from that point.
                        this.dynamicMovePad.transform.parent.localPosition = touchLocal;

                    }

                    if (this.touches[i].phase == TouchPhase.Moved || this.touches[i].phase == TouchPhase.Stationary)

                    {

                        if (this.dynamicPad)

                        {

                            this.move = touchLocal - padCenter;

                            Vector3 offset = this.move;

                            if (this.movementRestricted)

                            {

                                offset.x = 0f;

                                this.move.x = 0f;

                            }

                            this.move.z = this.move.y;

                            this.move.y = 0f;

                            float padRadius = this.dynamicMovePad.localSize.x / 2f;

                            float sqrDistance = offset.x * offset.x + offset.y * offset.y;

                            this.move = this.move.normalized;

                            if (sqrDistance <= padRadius * padRadius)

                            {

                                this.movePadIndicator.transform.localPosition = new Vector3(offset.x, offset.y, 0f);

                            }

                            else

                            {

                                float angle = Mathf.Atan2(offset.y, offset.x);

                                Vector3 localPosition = new Vector3(Mathf.Cos(angle) * padRadius, Mathf.Sin(angle) * padRadius, 0f);

                                this.movePadIndicator.transform.localPosition = localPosition;

                            }

                        }

                    }

                    if (this.touches[i].phase == TouchPhase.Moved || this.touches[i].phase == TouchPhase.Stationary)

                    {

                        if (!this.dynamicPad)

                        {

                            this.move = touchLocal - new Vector2(this.dynamicMovePad.transform.parent.localPosition.x, this.dynamicMovePad.transform.parent.localPosition.y);

                            Vector3 offsetFromPad = touchLocal - padCenter;

                            Vector3 direction = this.move;

                            if (this.movementRestricted)

                            {

                                direction.x = 0f;

                                this.move.x = 0f;

                            }

                            this.move.z = this.move.y;

                            this.move.y = 0f;

                            float padRadius = this.dynamicMovePad.localSize.x / 2f;

                            float sqrDistance = offsetFromPad.x * offsetFromPad.x + offsetFromPad.y * offsetFromPad.y;

                            this.move = this.move.normalized;

                            if (sqrDistance <= padRadius * padRadius)

                            {

                                this.movePadIndicator.transform.localPosition = new Vector3(offsetFromPad.x, offsetFromPad.y, 0f);

                            }

                            else

                            {

                                float angle = Mathf.Atan2(direction.y, direction.x);

                                Vector3 localPosition = new Vector3(Mathf.Cos(angle) * padRadius, Mathf.Sin(angle) * padRadius, 0f);

                                this.movePadIndicator.transform.localPosition = localPosition;

                            }

                        }

                    }

                    // The claiming touch ends the scan for this frame.
                    break;

                }

                else if (this.touches[i].phase != TouchPhase.Began && this.touches[i].fingerId == this.moveFingerId && Time.time - this.moveTouchTime < Time.deltaTime * 2f)

                {

                    // The owning finger is followed only if it was seen within the last two frame
                    // lengths; each frame in which it is seen refreshes the time stamp.
                    this.moveTouchTime = Time.time;

                    Vector2 padCenter = Vector2.zero;

                    Vector3 padLocalPosition = Vector3.zero;

                    if (!this.dynamicPad)

                    {

                        padLocalPosition = this.dynamicMovePad.transform.parent.localPosition;

                        padCenter = new Vector2(padLocalPosition.x, padLocalPosition.y);

                    }

                    else

                    {

                        padLocalPosition = this.dynamicMovePad.transform.parent.localPosition;

                        padCenter = new Vector2(padLocalPosition.x, padLocalPosition.y);

                    }

                    float halfWidth = this.uiRoot.pixelSizeAdjustment * Screen.width / 2f;

                    float halfHeight = this.uiRoot.pixelSizeAdjustment * Screen.height / 2f;

                    Vector2 touchLocal = this.touches[i].position * this.uiRoot.pixelSizeAdjustment - new Vector2(halfWidth, halfHeight);

                    if (this.touches[i].phase == TouchPhase.Began && this.dynamicPad)

                    {

                        this.dynamicMovePad.transform.parent.localPosition = touchLocal;

                    }

                    if (this.touches[i].phase == TouchPhase.Moved || this.touches[i].phase == TouchPhase.Stationary)

                    {

                        if (this.dynamicPad)

                        {

                            // The offset from the pad centre becomes the direction: screen up maps
                            // to forward (z) and x stays strafe. The vector is then normalized, so
                            // any distance gives full speed; with movementRestricted, x is dropped
                            // first. Example: radius 100 (pad width 200) and offset (120, 160),
                            // which lies beyond the rim, give move (0.6, 0, 0.8) and a knob at
                            // (60, 80) on the rim.
                            this.move = touchLocal - padCenter;

                            Vector3 offset = this.move;

                            if (this.movementRestricted)

                            {

                                offset.x = 0f;

                                this.move.x = 0f;

                            }

                            this.move.z = this.move.y;

                            this.move.y = 0f;

                            float padRadius = this.dynamicMovePad.localSize.x / 2f;

                            float sqrDistance = offset.x * offset.x + offset.y * offset.y;

                            this.move = this.move.normalized;

                            // Inside the rim the knob follows the finger exactly; outside it, the
                            // knob is placed on the rim in the finger's direction using atan2.
                            if (sqrDistance <= padRadius * padRadius)

                            {

                                this.movePadIndicator.transform.localPosition = new Vector3(offset.x, offset.y, 0f);

                            }

                            else

                            {

                                float angle = Mathf.Atan2(offset.y, offset.x);

                                Vector3 localPosition = new Vector3(Mathf.Cos(angle) * padRadius, Mathf.Sin(angle) * padRadius, 0f);

                                this.movePadIndicator.transform.localPosition = localPosition;

                            }

                            // Under the dynamic pad, the scan stops here once the knob is placed.
                            break;

                        }

                    }

                    if (this.touches[i].phase == TouchPhase.Moved || this.touches[i].phase == TouchPhase.Stationary)

                    {

                        if (!this.dynamicPad)

                        {

                            // Fixed pad: the offset is measured from the pad's current position,
                            // which does not move with the finger.
                            this.move = touchLocal - new Vector2(this.dynamicMovePad.transform.parent.localPosition.x, this.dynamicMovePad.transform.parent.localPosition.y);

                            Vector3 offsetFromPad = touchLocal - padCenter;

                            Vector3 direction = this.move;

                            if (this.movementRestricted)

                            {

                                direction.x = 0f;

                                offsetFromPad.x = 0f;

                                this.move.x = 0f;

                            }

                            this.move.z = this.move.y;

                            this.move.y = 0f;

                            float padRadius = this.dynamicMovePad.localSize.x / 2f;

                            float sqrDistance = offsetFromPad.x * offsetFromPad.x + offsetFromPad.y * offsetFromPad.y;

                            this.move = this.move.normalized;

                            if (sqrDistance <= padRadius * padRadius)

                            {

                                this.movePadIndicator.transform.localPosition = new Vector3(offsetFromPad.x, offsetFromPad.y, 0f);

                            }

                            else

                            {

                                float angle = Mathf.Atan2(direction.y, direction.x);

                                Vector3 localPosition = new Vector3(Mathf.Cos(angle) * padRadius, Mathf.Sin(angle) * padRadius, 0f);

                                this.movePadIndicator.transform.localPosition = localPosition;

                            }

                        }

                    }

                    if (this.touches[i].phase == TouchPhase.Moved || this.touches[i].phase == TouchPhase.Stationary)

                    {

                        if (!this.dynamicPad)

                        {

                            this.move = touchLocal - new Vector2(this.dynamicMovePad.transform.parent.localPosition.x, this.dynamicMovePad.transform.parent.localPosition.y);

                            if (this.movementRestricted)

                            {

                                this.move.x = 0f;

                            }

                            this.move.z = this.move.y;

                            this.move.y = 0f;

                            this.move = this.move.normalized;

                        }

                    }



                    // Lifting or cancelling the owning finger releases the pad; with the fixed
                    // pad, move is cleared here as well.
                    if (this.touches[i].phase == TouchPhase.Ended || this.touches[i].phase == TouchPhase.Canceled)

                    {

                        this.moveFingerId = -1;

                        if (!this.dynamicPad)

                        {

                            this.move = Vector3.zero;

                        }

                    }

                    break;

                }

                else

                {

                    // An owning finger that ends after going stale is released here, without
                    // moving the player.
                    if (this.moveFingerId == this.touches[i].fingerId && this.touches[i].phase == TouchPhase.Ended)

                    {

                        this.moveFingerId = -1;

                        break;

                    }

                }

            }

        }

        else

        {

            // Keys add up: W with D gives (0.707, 0, 0.707) after normalizing, while opposite keys
            // cancel to zero and leave move at zero.
            Vector3 keyboardMove = Vector3.zero;

            if (Input.GetKey(KeyCode.W) || Input.GetKey(KeyCode.UpArrow))

            {

                keyboardMove += Vector3.forward;

            }

            if (Input.GetKey(KeyCode.S) || Input.GetKey(KeyCode.DownArrow))

            {

                keyboardMove += Vector3.back;

            }

            if (Input.GetKey(KeyCode.A) || Input.GetKey(KeyCode.LeftArrow))

            {

                keyboardMove += Vector3.left;

            }

            if (Input.GetKey(KeyCode.D) || Input.GetKey(KeyCode.RightArrow))

            {

                keyboardMove += Vector3.right;

            }

            if (keyboardMove != Vector3.zero)

            {

                this.move = keyboardMove.normalized;

            }

            // Restricted movement keeps only forward and back.
            if (this.movementRestricted)

            {

                this.move = new Vector3(0f, 0f, this.move.z);

            }

        }

        // Arrow flags use a 0.1 dead zone, so move (0.05, 0, 0.99) sets only upArrow.
        if (this.move.z > 0.1f)

        {

            this.upArrow = true;

        }

        else

        {

            this.upArrow = false;

        }

        if (this.move.z < -0.1f)

        {

            this.downArrow = true;

        }

        else

        {

            this.downArrow = false;

        }

        if (this.move.x < -0.1f)

        {

            this.leftArrow = true;

        }

        else

        {

            this.leftArrow = false;

        }

        if (this.move.x > 0.1f)

        {

            this.rightArrow = true;

        }

        else

        {

            this.rightArrow = false;

        }

    }

    /// <summary>
    /// Returns this frame's look delta from the first touch on the look side of the screen that is
    /// not the move finger. With the pad on the left, the look side is x beyond one third of the
    /// width; with the pad on the right, it is x below two thirds.
    /// </summary>
    public Vector2 GetMouseMobile()

    {

        float dampY = 0.5f;

        float dampX = 0.6f;

        for (int i = 0; i < this.touches.Length; i++)

        {

            if (((this.padOnLeft ? (this.touches[i].position.x > Screen.width / 3f) : (this.touches[i].position.x < Screen.width - Screen.width / 3f))

                 ) && this.touches[i].fingerId != this.moveFingerId)

            {

                // With touch2, the delta is measured from the position stored in ts for this
                // finger on the previous UpdateValues call.
                Vector2 delta = touch2 ? (touches[i].position - ts[touches[i].fingerId % 20].position) : touches[i].deltaPosition;

                // The noise check drops a sample whose length grew by 100 pixels or more over the
                // last accepted one. oldTouchPhase is updated only for samples that pass this
                // check and are not returned.
                if ((!EnableNoiseRemover || (delta.magnitude - oldD) < NoiseRemover))

                {

                    // With the remover on, a sample following a recorded Began only records its
                    // own phase; output resumes once Moved has been recorded.
                    if (!EnableNoiseRemover || oldTouchPhase == TouchPhase.Moved)

                    {

                        if (this.touches[i].phase == TouchPhase.Moved || this.touches[i].phase == TouchPhase.Stationary)

                        {

                            oldD = delta.magnitude;

                            // Without smoothing, the first usable touch is returned at once,
                            // scaled by 0.6 on x and 0.25 on y: a delta of (10, 8) gives (6, 2).
                            if (!EnableSmooth)

                                return new Vector2(delta.x * dampX, delta.y * dampY * 0.5f);

                            // Smoothing adds 0.4 of the delta, with y already halved, into
                            // mobilemove, and returns the running sum scaled by 0.6 and 0.5.
                            Vector2 smoothDelta = delta;

                            smoothDelta.y /= 2f;

                            mobilemove += smoothDelta * 0.4f;

                            break;

                        }

                    }

                    oldTouchPhase = this.touches[i].phase;

                }

            }

        }

        // Without smoothing, no usable touch means no look this frame.
        if (!EnableSmooth)

            return Vector2.zero;

        return new Vector2(mobilemove.x * dampX, mobilemove.y * dampY);

    }

    /// <summary>
    /// Shows or hides control groups for the mode. Spectating hides the pad, fire, zoom, crosshair
    /// parts and health bar. The tutorial only reveals controls as tutorialPhase passes 0, 1 and 2,
    /// and hides nothing. Normal play shows the crosshair and health bar on every platform, plus,
    /// on mobile, zoom, the pad and, unless double tap is on, fire.
    /// </summary>
    public void SetSpectateButtons(bool spectatorModeOn)

    {

        this.spectatorModeOn = spectatorModeOn;

        if (spectatorModeOn)

        {

            this.dynamicMovePad.transform.parent.gameObject.SetActive(false);

            this.fireButton.transform.parent.gameObject.SetActive(false);

            this.zoomButton.transform.parent.gameObject.SetActive(false);

            this.crossHair.transform.parent.gameObject.SetActive(false);

            this.crossHairCenter.transform.parent.gameObject.SetActive(false);

            this.crossHairCircle.transform.parent.gameObject.SetActive(false);

            this.playerHealthBarObject.SetActive(false);

        }

        else if (this._Game.tutorial)

        {

            if (tutorialPhase > 0)

            {

                this.dynamicMovePad.transform.parent.gameObject.SetActive(true);

            }

            if (tutorialPhase > 1)

            {

                this.fireButton.transform.parent.gameObject.SetActive(true);

                this.crossHair.transform.parent.gameObject.SetActive(true);

                this.crossHairCenter.transform.parent.gameObject.SetActive(true);

                this.crossHairCircle.transform.parent.gameObject.SetActive(true);

            }

            if (tutorialPhase > 2)

            {

                this.zoomButton.transform.parent.gameObject.SetActive(true);

            }

            if (tutorialPhase > 3)

            {

                this.fireButton.transform.parent.gameObject.SetActive(true);

                this.crossHair.transform.parent.gameObject.SetActive(true);

                this.crossHairCenter.transform.parent.gameObject.SetActive(true);

                this.crossHairCircle.transform.parent.gameObject.SetActive(true);

            }

        }

        else

        {

            if (Mobile)

            {

                this.zoomButton.transform.parent.gameObject.SetActive(true);

                this.dynamicMovePad.transform.parent.gameObject.SetActive(true);

                if (!this.doubleTap)

                {

                    this.fireButton.transform.parent.gameObject.SetActive(true);

                }

            }

            this.crossHair.transform.parent.gameObject.SetActive(true);

            this.crossHairCenter.transform.parent.gameObject.SetActive(true);

            this.crossHairCircle.transform.parent.gameObject.SetActive(true);

            this.playerHealthBarObject.SetActive(true);

        }

    }

    public Color GetDefaultCrosshairColor()

    {

        return this.defaultCrosshairColor;

    }

    public Color GetTargetedCrosshairColor()

    {

        return this.targetedCrosshairColor;

    }

    public void UpdateTeamScores(int redScore, int blueScore)

    {

        // Each label is written only if it is assigned.
        if (this.redTeamScore != null)

        {

            this.redTeamScore.text = redScore.ToString();

        }

        if (this.blueTeamScore != null)

        {

            this.blueTeamScore.text = blueScore.ToString();

        }

    }

    /// <summary>
    /// Toggles between play and menu based on inGame, then flips inGame. Opening shows the menu
    /// panel, runs its Setup, clears move and refreshes team scores; in single player it also sets
    /// timeScale to 0 and mutes. Closing swaps the panels back and rereads settings; in single
    /// player it restores timeScale 1.
    /// </summary>
    public void Pause()

    {

        if (this.inGame)

        {

            this.inMenu = true;

            this.gamePanel.SetActive(false);

            this.menuPanel.SetActive(true);

            this.menuPanel.SendMessage("Setup");

            this.DisableMove();

            if (Account.Instance.GetSinglePlayer())

            {



                Time.timeScale = 0f;

                SoundManager.Instance.SetMute(true);

                SoundManager.Instance.UpdateVolume();

            }

            this.UpdateTeamScores(this._Game.RedWinCount, this._Game.BlueWinCount);

        }

        else

        {

            this.inMenu = false;

            this.menuPanel.SendMessage("Close");

            this.gamePanel.SetActive(true);

            this.menuPanel.SetActive(false);

            this.UpdateSettings();

            if (Account.Instance.GetSinglePlayer())

            {

                // Sound is unmuted only when the mute toggle is off; with the toggle on, the mute
                // applied when opening stays.
                if (!this.settingsPanel.mutetoggle.value)

                {

                    SoundManager.Instance.SetMute(this.settingsPanel.mutetoggle.value);

                }

                SoundManager.Instance.UpdateVolume();

                Time.timeScale = 1f;

            }

        }

        this.inGame = !this.inGame;

    }

    /// <summary>
    /// The menu panel is activated around the SetMobile message and left inactive afterwards.
    /// </summary>
    public void SetMobileOn()

    {

        this.menuPanel.SetActive(true);

        this.menuPanel.SendMessage("SetMobile");

        this.menuPanel.SetActive(false);

    }
}
