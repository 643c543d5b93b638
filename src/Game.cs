using System;
using System.Collections.Generic;
using UnityEngine;

/*
 * Game classs handles main game functions on a per level basis, win determination, spawning, and match start.
 * This class will handle win/lose determination
 * and respawning players at the end of the round.
 */ 
public class Game : Bs 
{
  public bool capturePointsToWin;
  public GameObject fire;														// Reference to the Fire prefab.
  public Ball bulletObject;														// Reference to the Ball object.
  
  // Public fields for the editor/global
  internal Player player;														// Reference to the player.
  public Player playerPrefab;													// Save the player game object to Instantiate.
  public BotDummy botDummyPrefab;												// Save the BotDummy to Instantiate.
  public GameObject mainCamera;													// Reference to the scene camera object.
  private Vector3 mainCameraPos;												// Default position of the main camera
  private Quaternion mainCameraRot;												// Default rotation of the main camera
  public bool spectatorModeOn;													// Toggle spectator mode.
  public GameObject cameraObject;												// Reference to activated camera object.
  [HideInInspector] public ProjectilePooling projectilePool;					// Reference to the pooling script for projectiles.
  public int playersCount = 0;													// Number of players in the match, public for winPlayersCount and Shared
  [HideInInspector] public int redTeamCount;									// Red team count through the match
  [HideInInspector] public int blueTeamCount;									// Blue team count throughout match
  [HideInInspector] public int redPlayerCount = 0;								// Red team player count at match start.
  [HideInInspector] public int bluePlayerCount = 0;								// Blue team player count at match start.
  [HideInInspector] public List<LobbyPlayer> lobbyPlayers = new List<LobbyPlayer>();	// List of player references through lobbyplayers.
  [HideInInspector] public List<BotDummy> botDummys = new List<BotDummy>();		// Used for Singleplayer where there are no LobbyPlayers but bots still need spawning.
  [HideInInspector] public List<Shared> players = new List<Shared>();			// List of players in the game for spectator camera purposes.
  [HideInInspector] public List<Node> Nodes = new List<Node>();					// Used to find the closest node to the capture point during movement.
  public List<CapturePoint> CapturePoints = new List<CapturePoint>();			// Node that the AI moves to when there are no enemies in their path.
  public float moveToPointCurveScale = 1;										// Used to set where the random Node points happen.
  public int singleplayerPlayerCount = 10;										// Count of players in the match
  private bool redTeam;															// Team determination bool for spawning.
  public List<Spawn> redSpawns = new List<Spawn>();								// References to red spawns.
  public List<Spawn> blueSpawns = new List<Spawn>();							// References to blue spawns.
  public Texture[] trackTextures = new Texture[4];								// Track textures that are used to select one randomly
  private float hostMigrationTimer;												// Timer that keeps track of how long the host is inactive
  private float captureTimer1;													// Needed for message queing, time at which ownbase capture timer starts
  private float captureTimer2;													// Time at which own base is regained
  private float capturingTimer1;												// Needed for message queing, time at which enemybase capture timer starts
  private float capturingTimer2;												// Time at which enemybase is regained
  private bool captureWarning;													// Enemies attacking a flag and is counting down to a win
  private bool capturingWarning;												// An Ally is attacking an enemies flag
  private bool enemyBaseAttacked;												// If own team is attacking another teams base, used for deciding where kill announcements go
  private bool ownBaseAttacked;
  public bool win, winCheck;													// Determination of win at the end
  public bool playerFound;														// Used for singleplayer to determine if the player is in the match.
  private string[] botModelNames = { "T-70", "Panzer IV", "IS-1" };				// Used for determining which model the player is currently using to activate a bot to use the same model
  internal int errors = 0;
  internal bool Mobile;															// Determination for Mobile controls on or off.
  public bool enableSound;														// Determination for sound effects on or off.
  public RotationState rotationState;											// Determines the state of rotation when releasing rotation controls for properly determining turret position
  private float mouseClick;														// Tracks the amount of time the mouse button has been held down for the spectator cameara
  private double timeSinceRoundStart = 0.0;										// Time since match started.
  private double playTime = 0.0;												// Keeps track of total time played.
  private double roundTime;														// Total round time, set when the game type is known
  public double gameEndTimer;													// Timer that ticks down to end the match.
  private bool roundStarted;													// Checks if the round is started or not, used to Wait for players on multiplayer games
  public bool gameStart = false;												// Allows the round timer to start and the players to spawn for multiplayer modes
  public bool spawning = false;													// Stops instantiation multiple times of players who are in the middle of spawning
  private int minPlayers;														// Minimum players needed to start a match.
  private bool roundStartSent = false;											// Sent to Account so a proper end to the match can be shown in the reward screen
  private bool kothReset;														// If a player joins in the middle of a KOTH match, this resets the position of the colaition flags to the defualt 0
  private bool needToUpdateScores = false;										// Used to update the scores so it calls the AddMethod with an invoke.
  public int RedWinCount = 0;													// Used for tracking the score of a team battle match, can go past 100
  public int BlueWinCount = 0;													// Used for tracking the score of a team battle match, you can go past 100
  private float renderTimer = 0;
  public bool deathMatch = false;												// Game mode setting, true if deathmatch is selecte
  public bool teamBattle = false;												// Game mode determination
  public bool tutorial = false;													// Tutorial game mode determination
  public bool kingOfTheHill = false;											// Game mode determination
  private bool someOneSpawned = false;											// Used for deathmatch spawning.
  private bool spawnReseted = false;											// Used to check if it is time to reset a dm spawn.
  private bool firstUpdate;														// Ensures only one update when updating the lobby player count menu
  private GameObject[] dmSpawns;												// DeathmatchSpawns, for the DM gamemode
  private float lobbyPlayerUpdateTimer;											// Timer that checks if a LobbyPlayer has been added or not, recheck after each tick down
  public float capturePoint1;													// Queing the points and health display correctly for team battle and KOTH
  public float capturePoint2;													
  public int redPointIndex;
  public int bluePointIndex;
  public bool showCaptureTimer;
  public bool redCaptured;
  public bool blueCaptured;
  public string nextTankModel;													// Used by bots to get the correct model from the name set in the player Prefab
  private bool roomSet;
  private float gameJoinTime;
  private bool balanceCounter = false;
  private bool balance = false;
  private bool balanceSpawn = false;
  private bool m_balanceSpawn = false;
  private float balanceTimer;
  private Billboard[] billboardObjects;
  private bool isGameInterrupted = false;
  
  // Counts the exceptions logged during the match.
  public void LogCallback(string condition, string stackTrace, LogType type)
  {
    if (type == LogType.Exception)
    {
      errors += 1;
    }
  
  }
  
  // Called whenever a level is loaded, this is for spawning players into the world once all resources are loaded into the match.
  void OnLevelWasLoaded()
  {
    if (PhotonNetwork.connected)
    {
      PhotonNetwork.isMessageQueueRunning = true;
    }
  }
  
  // Host migration functionality, called whenever the master client disconnects from the game
  public void AssignNewMasterClient()
  {
    for (int i = 0; i < PhotonNetwork.playerList.Length; i++)
    {
      if (!PhotonNetwork.playerList[i].isLocal && !PhotonNetwork.playerList[i].isMasterClient)
      {
        PhotonNetwork.SetMasterClient(PhotonNetwork.playerList[i]);
        PhotonNetwork.SendOutgoingCommands();
        break;
      }
    }
  }
  
  // Ducplicate functionality for host migration, broken into two functions because one sends the message while the other simply locks the room down.
  public void CloseRoom()
  {
    PhotonNetwork.SetMasterClient(PhotonNetwork.playerList[0]);
    PhotonNetwork.room.visible = false;
    PhotonNetwork.SendOutgoingCommands();
  }
  
  // Called whenever the app is in a background state or an interupt happens (mobile only)
  private void OnApplicationPause(bool isInterrupted)
  {
    if(PhotonNetwork.isMasterClient && isInterrupted)
    {
      AssignNewMasterClient();
    }

    // If the player is in the singleplayer mode, and not in the pause menu, pause the game.
    if(Account.Instance.GetSinglePlayer())
    {
      if(!isGameInterrupted && isInterrupted) { isGameInterrupted = true; }
      if(isGameInterrupted)
      {
        _Hud.Pause();
        isGameInterrupted = false;
      }
    }
  }
  
  // Connection failure to the Photon Network, return user to Main Menu.
  void OnConnectionFail(DisconnectCause cause)
  {
    PhotonNetwork.Disconnect();
    Application.LoadLevel("MainMenu");
    Account.Instance.SetTimedOut(true);
  }
  
  // Disconnected from the Photon Network, return user to Main Menu.
  void OnDisconnectedFromPhoton()
  {
    PhotonNetwork.Disconnect();
    Application.LoadLevel("MainMenu");
    Account.Instance.SetTimedOut(true);
  }
  
  // Called first always, Load the UIScene, set up game references, start the game
  void Awake()
  {
    // Alwasy run in the background
    Application.runInBackground = true;
    
    // Initialize search by reference, FindObjectsofType is supposedly a heavy task.
    Mobile = true;
    renderTimer = 0;
    billboardObjects = (Billboard[]) FindObjectsOfType(typeof(Billboard));
    
    // This bool is a control for UpdateStats.
    needToUpdateScores = false;
    
    // Add the UI scene so it exists as a buffer for any UI changes, this is live at all times.
    Application.LoadLevelAdditive("UIScene");
    
    // Since Round timer functionality is not client/tick based, this is more explicit to deliminate how much time has been spent.
    timeSinceRoundStart = 0.0;
    
    // Used for earnings functionaity
    playTime = 0.0;
    
    // Used for the Team Battle score functionality.
    RedWinCount = BlueWinCount = 0;
    
    // Sychronizing Capture Points.
    capturePoint1 = capturePoint2 = 40f;
    
    // Used to ensure the captures only proceed on a frame update 
    showCaptureTimer = redCaptured = blueCaptured = false;
    
    // Used for DeathMatch Descion if anyone spawned in the match, false if no one spawned
    someOneSpawned = false;
    spawnReseted = false;
    
    // Mode Determination
    deathMatch = false;
    teamBattle = false;
    tutorial = false;
    kingOfTheHill = false;
    
    // KotH Specific, reset code for the capture points.
    kothReset = true;
    
    roomSet = true;
    
    // Used for firstUpdate. ensures only one frame during the update cycle processes
    firstUpdate = true;
    
    // Accurate update cycle time, needed for proper lobbylist const updating
    lobbyPlayerUpdateTimer = 3f;
    
    // Initializing team balancing
    blueTeamCount = redTeamCount = redPlayerCount = bluePlayerCount = 0;
    
    // Team balencing handlers for both the red and blue team.
    balanceCounter = balance = balanceSpawn = m_balanceSpawn = false;
    balanceTimer = 0f;
    
    // Set the game mode from the room properties, or from the account when offline.
    if(PhotonNetwork.connected && PhotonNetwork.room.customProperties.ContainsValue("DeathMatch")){
      deathMatch = true;
      roundTime = 240f;
    }
    else if(PhotonNetwork.connected && PhotonNetwork.room.customProperties.ContainsValue("TeamBattle")){
      teamBattle = true;
      roundTime = 240f;
    }
    else if(PhotonNetwork.connected && PhotonNetwork.room.customProperties.ContainsValue("KingOfTheHill")){
      kingOfTheHill = true;
      roundTime = 300f;
    }
    else if(!PhotonNetwork.connected){
      if (Account.Instance.gameMode == "DeathMatch") {
        deathMatch = true;
        roundTime = 240f;
      }
      else if (Account.Instance.gameMode == "TeamBattle") {
        teamBattle = true;
        roundTime = 240f;
      }
      else if (Account.Instance.gameMode == "KingOfTheHill") {
        kingOfTheHill = true;
        roundTime = 300f;
      }
      else if (Account.Instance.gameMode == "Tutorial") {
        tutorial = true;
        Account.Instance.SetTankName("T-70");
      }
    }
    
    // Set all match timer based off the match type
    gameEndTimer = roundTime;
    
    // Force spectator camera on at game start all games
    spectatorModeOn = true;
    
    // Initiate the main camera as the default scene camera
    if (mainCamera == null)
        mainCamera = Camera.main.gameObject;
    
    // Set the spectator camera to be the default main camera of the game
    cameraObject = mainCamera;
    
    // Minimum players needed to start a match
    minPlayers = 1;
    
    // Set up timer based effects for the HUD Billboarding
    if(billboardObjects.Length > 0)
    {
      for(int i = 0; i < billboardObjects.Length; i++)
      {

        billboardObjects[i].camTransform = cameraObject.transform;
        billboardObjects[i].cam = cameraObject.GetComponent<Camera>();
      }
    }
    
    // If connected online, handle photon scene networking.
    if (PhotonNetwork.connected)
    {
      // Instantiate your own client into the scene.
      PhotonNetwork.Instantiate("LobbyPlayer", Vector3.zero, Quaternion.identity, 0);
      photonView.viewID = 999;
      PhotonNetwork.isMessageQueueRunning = true;
      
      // Send update as fast as 15fps
      PhotonNetwork.sendRate = 15;
      PhotonNetwork.sendRateOnSerialize = 15;
      
      // Get the count of players in the room.
      playersCount = PhotonNetwork.room.playerCount;
    } 
    // Load settings for a singleplayer match and instantiate bots.
    else
    {
      // set the game
      playersCount = singleplayerPlayerCount;
    }

    // Lobby player team balancing.
    if (teamBattle || kingOfTheHill)
    {
    
      // If singleplayer is set, create the balancing and assign teams right off the bat.
      if(!PhotonNetwork.connected)
      {
        for (int i = 0; i < playersCount; i++)
        {
          if(i % 2 == 0)
          {
            redTeamCount += 1;
          }
          else
          {
            blueTeamCount += 1;
          }
        }
      }
    }
    
    // Initialize tracking variables for queing multiple, delayed messages.
    captureWarning = capturingWarning = false;
    ownBaseAttacked = enemyBaseAttacked = false;
    captureTimer1 = captureTimer2 = capturingTimer1 = capturingTimer2 = 0.0f;
    capturePointsToWin = false;
    playerFound = false;
    
    // Set defaults for match timing.
    roundStarted = false;
    gameStart = false;
    
    // Default to spawning during ticks
    spawning = true;
    
    // Set defaults for end of match logic
    winCheck = true;
    enableSound = true;
    roundStartSent = false;
    
    // Log for errors.
    Application.RegisterLogCallback(LogCallback);
    
    // Determine if we are playing on a mobile device, default this to true for now.
    Mobile = true;
    
    // Set defaults for end of match logic
    winCheck = true;
    redTeam = true;
    
    // Find the spawns to delete (meshes on spawns to indicate the spawn points in the editor).
    GameObject[] spawns = GameObject.FindGameObjectsWithTag("spawn");
    dmSpawns = GameObject.FindGameObjectsWithTag("DeathMatchSpawn");

    // Instantiated spawn replaces the original one (server replacing scene objects)
    if (PhotonNetwork.connected && PhotonNetwork.isMasterClient)
    {
      GameObject[] tempSpawns = new GameObject[spawns.Length];
      GameObject[] tempSpawns2 = new GameObject[dmSpawns.Length];
    
      // Master client replaces spawns through photon
      if ((teamBattle || kingOfTheHill))
      {
        for (int i = 0; i < spawns.Length; i++)
        {
          tempSpawns[i] = PhotonNetwork.InstantiateSceneObject("spawn2", spawns[i].transform.position, spawns[i].transform.rotation, 0, null);
          tempSpawns[i].GetComponent<Spawn>().red = spawns[i].GetComponent<Spawn>().red;
          Destroy(spawns[i]);
        }
        spawns = tempSpawns;
      }
      else if (deathMatch)
      {
        for (int i = 0; i < dmSpawns.Length; i++)
        {
          tempSpawns2[i] = PhotonNetwork.InstantiateSceneObject("DeathMatchSpawn2", dmSpawns[i].transform.position, dmSpawns[i].transform.rotation, 0, null);
  
          Destroy(dmSpawns[i]);
        }
        dmSpawns = tempSpawns2;
      }
      
      if ((teamBattle || kingOfTheHill))
      {
        // Place the given spawn into its appropriate list.
        for (int i = spawns.Length - 1; i >= 0; i--)
        {
          if (spawns[i].GetComponent<Spawn>().red)
            redSpawns.Add(spawns[i].GetComponent<Spawn>());
          else
            blueSpawns.Add(spawns[i].GetComponent<Spawn>());
        }
      }
      else if (deathMatch)
      {
        for (int i = dmSpawns.Length - 1; i >= 0; i--)
        {
          redSpawns.Add(dmSpawns[i].GetComponent<Spawn>());
        }
      }
  
      for (int i = spawns.Length - 1; i >= 0; i--)
      {
        Destroy(spawns[i].GetComponent<MeshRenderer>());
        Destroy(spawns[i].GetComponent<MeshFilter>());
        if ((teamBattle || kingOfTheHill))
        {
          Destroy(tempSpawns[i].GetComponent<MeshRenderer>());
          Destroy(tempSpawns[i].GetComponent<MeshFilter>());
        }
      }
  
      for (int i = dmSpawns.Length - 1; i >= 0; i--)
      {
        Destroy(dmSpawns[i].GetComponent<MeshRenderer>());
        Destroy(dmSpawns[i].GetComponent<MeshFilter>());
        if(deathMatch)
        {
          Destroy(tempSpawns2[i].GetComponent<MeshRenderer>());
          Destroy(tempSpawns2[i].GetComponent<MeshFilter>());
        }
      }
    }
    else if (PhotonNetwork.connected && !PhotonNetwork.isMasterClient) // Any non master client
    {
      for (int i = 0; i < spawns.Length; i++)
      {
        Destroy(spawns[i].GetComponent<MeshRenderer>());
        Destroy(spawns[i].GetComponent<MeshFilter>());
      }
      for (int i = 0; i < dmSpawns.Length; i++)
      {
        Destroy(dmSpawns[i].GetComponent<MeshRenderer>());
        Destroy(dmSpawns[i].GetComponent<MeshFilter>());
      }
    }
    else //Singleplayer
    {
      // Create a fake list of names to be used by the bots.
      string[] botNames = new string[20] {"Luke", "Jake", "John", "Peter", "Poindexter", "Lucas", "Caleb", "Bob", "Homer", "Neil", "Patrick", "Harris", "Ron", "Cleverbot", "NoBrainer", "YourMom", "Germs", "Duke", "Himself", "HerpDerp"};
      int teamStart = UnityEngine.Random.Range(0,2);
      string nextName = null;
      
      if((teamBattle || kingOfTheHill))
      {
        for(int i = spawns.Length - 1; i >= 0; i--)
        {
          if (spawns[i].GetComponent<Spawn>().red)
            redSpawns.Add(spawns[i].GetComponent<Spawn>());
          else
            blueSpawns.Add(spawns[i].GetComponent<Spawn>());
        }
        int modelIndex = 0;
        for(int i = 0; i < redTeamCount; i++){
          BotDummy tmpDummy = (BotDummy)Instantiate(botDummyPrefab, Vector3.zero, Quaternion.identity);
          tmpDummy.red = true;
          tmpDummy.singlePlayerId = i;
          
          // Player is added to the first team spot
          if(teamStart == 0 && i == 0)
          {
            for(int k = 0; k < botModelNames.Length; k++)
            {
              if(Account.Instance.GetTankName() == botModelNames[k])
              {
                modelIndex = k;
                break;
              }
              if(k == botModelNames.Length - 1)
              {
                Account.Instance.SetTankName("T-70");
              }
            }
            tmpDummy.isPlayer = true;
            tmpDummy.name = "Player";
          }
          tmpDummy.modelName = botModelNames[modelIndex];

          tmpDummy.teamSet = true;
          tmpDummy.spawning = false;
          
          // Generate a name for the bot.
          if(!tmpDummy.isPlayer)
          {
            int randomName = 0;
            while(nextName == null)
            {
              randomName = UnityEngine.Random.Range(0, botNames.Length);
              nextName = botNames[randomName];
            }
            tmpDummy.name = nextName;
            botNames[randomName] = null;
            nextName = null;
          }
          
          // Add the dummy to the list
          botDummys.Add(tmpDummy);
          modelIndex++;
          if(modelIndex > 2){ 
            modelIndex = 0;
          }
        }
        modelIndex = 0;
        for(int i = 0; i < blueTeamCount; i++){
          BotDummy tmpDummy = (BotDummy)Instantiate(botDummyPrefab, Vector3.zero, Quaternion.identity);
          tmpDummy.red = false;
          tmpDummy.singlePlayerId = i;
          
          if(teamStart == 1 && i == 0)
          {
            for(int k = 0; k < botModelNames.Length; k++)
            {
              if(Account.Instance.GetTankName() == botModelNames[k])
              {
                modelIndex = k;
                break;
              }
              if(k == botModelNames.Length - 1)
              {
                Account.Instance.SetTankName("T-70");
              }
            }
            tmpDummy.isPlayer = true;
            tmpDummy.name = "Player";
          }
          tmpDummy.modelName = botModelNames[modelIndex];
          tmpDummy.teamSet = true;
          tmpDummy.spawning = false;
          
          // Generate a name for the bot.
          if(!tmpDummy.isPlayer)
          {
            int randomName = 0;
            while(nextName == null)
            {
              randomName = UnityEngine.Random.Range(0, botNames.Length);
              nextName = botNames[randomName];
            }
            tmpDummy.name = nextName;
            botNames[randomName] = null;
            nextName = null;
          }
          
          botDummys.Add(tmpDummy);
          modelIndex++;
          if(modelIndex > 2){
            modelIndex = 0;
          }
        }
      }
      else if (deathMatch)
      {
        for (int i = dmSpawns.Length - 1; i >= 0; i--)
        {
          redSpawns.Add(dmSpawns[i].GetComponent<Spawn>());
        }
        
        int modelIndex = 0;
        for(int i = 0; i < playersCount; i++){
          BotDummy tmpDummy = (BotDummy)Instantiate(botDummyPrefab, Vector3.zero, Quaternion.identity);
          tmpDummy.red = true;
          tmpDummy.singlePlayerId = i;
          
          if(i == 0)
          {
            for(int k = 0; k < botModelNames.Length; k++)
            {
              if(Account.Instance.GetTankName() == botModelNames[k])
              {
                modelIndex = k;
                break;
              }
              if(k == botModelNames.Length - 1)
              {
                Account.Instance.SetTankName("T-70");
              }
            }
            tmpDummy.isPlayer = true;
            tmpDummy.name = "Player";
          }
          
          tmpDummy.modelName = botModelNames[modelIndex];
          tmpDummy.teamSet = true;
          tmpDummy.spawning = false;

          // Generate a name for the bot.
          if(!tmpDummy.isPlayer)
          {
            int randomName = 0;
            while(nextName == null)
            {
              randomName = UnityEngine.Random.Range(0, botNames.Length);
              nextName = botNames[randomName];
            }
            tmpDummy.name = nextName;
            botNames[randomName] = null;
            nextName = null;
          }
          
          botDummys.Add(tmpDummy);
          
          // Model preview determination, load via normal preview style.
          modelIndex++;
          if(modelIndex > 2){
            modelIndex = 0;
          }
        }
      }
      // Doesn't support bots
      else if (tutorial)
      {
        // Player must have been added in the editor.
        playerFound = true;
        Player tmpPlayer = (Player) Instantiate(playerPrefab, spawns[0].transform.position, spawns[0].transform.rotation);
        
        tmpPlayer.red = true;
        
        players.Add(tmpPlayer);
        player = tmpPlayer;
        
        // Set this to start the game for the tutorial
        roundStarted = true;
      }
      
      for (int i = spawns.Length - 1; i >= 0; i--)
      {
        Destroy(spawns[i].GetComponent<MeshRenderer>());
        Destroy(spawns[i].GetComponent<MeshFilter>());
      }
      for (int i = dmSpawns.Length - 1; i >= 0; i--)
      {
        Destroy(dmSpawns[i].GetComponent<MeshRenderer>());
        Destroy(dmSpawns[i].GetComponent<MeshFilter>());
      }
    }
   
    // Create player list of all players in game.
    if (PhotonNetwork.connected)
    {
      Player[] playerObjects = (Player[]) FindObjectsOfType(typeof(Player));
      for (int i = playerObjects.Length - 1; i >= 0; i--)
      {
        players.Add(playerObjects[i]);
      }
    }
    
    mainCameraPos = mainCamera.transform.position;
    mainCameraRot = mainCamera.transform.rotation;
  }
  
  // Use this for initialization
  void Start()
  {
    // Initialize the projectile Pooling for game use
    projectilePool = gameObject.AddComponent<ProjectilePooling>();
    projectilePool.SetPlayer(player);

    // Get the LobbyPlayers in the match from scene
    LobbyPlayer[] tempLobbyObjects = (LobbyPlayer[])FindObjectsOfType(typeof(LobbyPlayer));
    for (int i = tempLobbyObjects.Length - 1; i >= 0; i--)
    {
      if (tempLobbyObjects[i].photonView.isMine && !tempLobbyObjects[i].joinedGame)
      {
        tempLobbyObjects[i].joinedGame = true;
      }
      lobbyPlayers.Add(tempLobbyObjects[i]);
    }
    
    // Add flags to the level
    GameObject[] flagSpawns = GameObject.FindGameObjectsWithTag("CapturePoint");
    for(int i = flagSpawns.Length - 1; i >= 0; i--){
      
      if(teamBattle || kingOfTheHill){
        CapturePoints.Add(flagSpawns[i].GetComponent<CapturePoint>());
      }
      else if(deathMatch){
        flagSpawns[i].SetActive(false);
      }
    }
    
    // Add all the nodes to the list
    GameObject[] tempNodes = GameObject.FindGameObjectsWithTag("Node");
    for (int i = tempNodes.Length - 1; i >= 0; i--)
    {
      Nodes.Add(tempNodes[i].GetComponent<Node>());
      Destroy(tempNodes[i].renderer);
      Destroy(tempNodes[i].GetComponent<MeshFilter>());
    }
    
    // Selectect a random track for a given match
    string[] songNames = {"Ran - Tank Battle One Loop", "Ran - Tank Battle Two Loop"};
    
    // Initialize through the sound manager.
    int songChoice = UnityEngine.Random.Range(0,2);
    SoundManager.Instance.PlayMusic(songNames[songChoice], 0.14f, 1f);
    
    if (PhotonNetwork.connected && PhotonNetwork.isMasterClient)
    {
      if(kingOfTheHill){
        kothReset = false;
      }
      GA.API.Design.NewEvent("Create Match:Online:" + Account.Instance.gameMode);
      
      Dictionary<string, string> EM_data = new Dictionary<string, string>();
      EM_data.Add("Online", PhotonNetwork.connected.ToString());
      EM_data.Add("Game Mode", Account.Instance.gameMode);
      FlurryAndroid.logEvent("Create Match",EM_data);
    }
    else if(PhotonNetwork.connected && !PhotonNetwork.isMasterClient)
    {
      GA.API.Design.NewEvent("Join Match:Online:" + Account.Instance.gameMode);
      
      Dictionary<string, string> EM_data = new Dictionary<string, string>();
      EM_data.Add("Online", PhotonNetwork.connected.ToString());
      EM_data.Add("Game Mode", Account.Instance.gameMode);
      FlurryAndroid.logEvent("Join Match",EM_data);
    }
    else if(!PhotonNetwork.connected)
    {
      GA.API.Design.NewEvent("Create Match:Offline:" + Account.Instance.gameMode);
      
      Dictionary<string, string> EM_data = new Dictionary<string, string>();
      EM_data.Add("Online", PhotonNetwork.connected.ToString());
      EM_data.Add("Game Mode", Account.Instance.gameMode);
      FlurryAndroid.logEvent("Create Match",EM_data);
    }
    
    // Update the count down timer.
    _Hud.gameEndTimer.text = ((int)gameEndTimer / 60).ToString() + ":" + ((int)gameEndTimer % 60).ToString("D2");
    
    // Used for earnings
    gameJoinTime = Time.timeSinceLevelLoad;
  }
  
  // Spectator camera functionality
  private void SpectatorUpdate()
  {
    // Sorts the players in deathmatch, best player will always be at the end of the list
    if (PhotonNetwork.connected && PhotonNetwork.isMasterClient && deathMatch && !win)
    {
      lobbyPlayers.Sort(delegate(LobbyPlayer x, LobbyPlayer y) {
        return y.GetSpawnTimer().CompareTo(x.GetSpawnTimer());
      });
    }
    else if (!PhotonNetwork.connected && deathMatch)
    {
      botDummys.Sort(delegate(BotDummy x, BotDummy y) {
        return x.spawnTimer.CompareTo(y.spawnTimer);
      });
    }
  
    // For Each lobbyPlayer in the game...
    if (PhotonNetwork.connected)
    {
      for (int i = lobbyPlayers.Count - 1; i >= 0; i--)
      {
        if(lobbyPlayers[i] == null)
        {
          lobbyPlayers.RemoveAt(i);
          continue;
        }
        // Game Camera Functionality
        if (spectatorModeOn && lobbyPlayers[i].photonView.isMine && lobbyPlayers[i] != null)
        {
          // Don't let other cameras spawn
          Camera[] cameras = (Camera[]) FindObjectsOfType(typeof(Camera));
          for (int j = 0; j < cameras.Length; j++)
          {
            //Is it not the main camera and not the local player's camera
            GameObject cameraObjectTemp = cameras[j].gameObject;
            
            // Distinct selected camera for mobile and nonmobile
            if(cameraObjectTemp != cameraObject && cameraObjectTemp != null && cameraObject != null && cameras[j].enabled && cameraObjectTemp.GetComponent<AudioListener>() != null)
            {
              if (cameraObjectTemp != mainCamera)
              {
                // Turn off its AudioListener if its on.
                AudioListener temp = cameras[j].transform.root.GetComponent<AudioListener>();
                if (temp != null)
                {
                  temp.enabled = false;
                }
              }
              // Turn off the main camera
              else
              {
                cameras[j].GetComponent<AudioListener>().enabled = false;
              }
              
              // There must be more than one UI Camera
              if (cameras[j].gameObject.layer != LayerMask.NameToLayer("GUILayer"))
                cameras[j].enabled = false;
            }
          }
        }
        
        // Set up the spectator camera for mobile.
        if (Mobile)
        {
          #region Mobile_Spectator_Camera
          // Cycles through the valid cameras for the local player.
          if (lobbyPlayers[i].photonView.isMine && spectatorModeOn)
          {
            // Loops through cameras until something happens, handles dead spec and Alive players
            // Increment until you hit a player that is alive and on the correct team for spec, if no one is alive, spawning = true, then stop calling this function.
            if ((Input.touchCount > 0 && Input.touches[0].position.x > 150 && Input.touches[0].position.y < (Screen.height - 150) && Input.touches[0].phase == TouchPhase.Began) 
              || cameraObject == null)
            {
              for (int j = lobbyPlayers[i].GetSpectatorCamera() + 1; j <= players.Count; j++)
              {
                // Restart Spectator cameras
                if(j >= players.Count)
                {
                  lobbyPlayers[i].SetSpectatorCamera(-1);
                  break;
                } 
                else if(j < 0)
                {
                  continue;
                }
                // Set this players spectator camera
                if (players[j] != null && players[j].alive && players[j].red == lobbyPlayers[i].GetTeam())
                {
                  lobbyPlayers[i].SetSpectatorCamera(j);
                  break;
                }
              }
            }
  
            if (lobbyPlayers[i] == null 
              || players.Count == 0
              || lobbyPlayers[i].GetSpectatorCamera() >= players.Count 
              || cameraObject == null
              || lobbyPlayers[i].GetSpectatorCamera() < 0
              || (lobbyPlayers[i].GetSpectatorCamera() != -1 && lobbyPlayers[i].GetSpectatorCamera() < players.Count && players[lobbyPlayers[i].GetSpectatorCamera()] == null) 
              || (lobbyPlayers[i].GetSpectatorCamera() != -1 && lobbyPlayers[i].GetSpectatorCamera() < players.Count && players[lobbyPlayers[i].GetSpectatorCamera()].red != lobbyPlayers[i].GetTeam())
              ) // All teams besides 0,1 is the scene (All in scene kills)
            {
              mainCamera.GetComponent<Camera>().enabled = true;
              mainCamera.GetComponent<AudioListener>().enabled = true;
              
              if (cameraObject != mainCamera && cameraObject != null)
              {
                cameraObject.GetComponent<Camera>().enabled = false;
                AudioListener tmp2 = cameraObject.transform.root.GetComponent<AudioListener>();
                // Disable listener if its on.
                if (tmp2 != null)
                {
                  tmp2.enabled = false;
                }
              }
              
              cameraObject = mainCamera;
            }
            else
            {
              Player m_player = players[lobbyPlayers[i].GetSpectatorCamera()] as Player;
              m_player.camera.enabled = true;
              m_player.GetComponent<AudioListener>().enabled = true;
              
              mainCamera.GetComponent<Camera>().enabled = false;
              mainCamera.GetComponent<AudioListener>().enabled = false;
              
              if (cameraObject != null && cameraObject != m_player.camera.gameObject)
              {
                cameraObject.GetComponent<Camera>().enabled = false;
                AudioListener temp = cameraObject.transform.root.GetComponent<AudioListener>();
                // Disable listener if its on.
                if (temp != null)
                {
                  temp.enabled = false;
                }
              }
              
              cameraObject = m_player.camera.gameObject;
            }
          }
          #endregion
        }
        // Handle mouse on a computer
        else
        {
          #region NonMobile_Spectator_Camera
          if (lobbyPlayers[i].photonView.isMine && spectatorModeOn)
          {
            // Loops through cameras until something happens, handles dead spec and Alive players
            // Increment until you hit a player that is alive and on the correct team for spec, if no one is alive, spawning = true, then stop calling this function.
            if (Input.GetMouseButtonDown(0) || cameraObject == null)
            {
              for (int j = lobbyPlayers[i].GetSpectatorCamera() + 1; j <= players.Count; j++)
              {
                // Restart Spectator cameras
                if(j >= players.Count)
                {
                  lobbyPlayers[i].SetSpectatorCamera(-1);
                  break;
                } 
                else if(j < 0)
                {
                  continue;
                }
                // Set this players spectator camera
                if (players[j] != null && players[j].alive && players[j].red == lobbyPlayers[i].GetTeam())
                {
                  lobbyPlayers[i].SetSpectatorCamera(j);
                  break;
                }
              }
            }
  
            if (lobbyPlayers[i] == null
              || players.Count == 0 
              || lobbyPlayers[i].GetSpectatorCamera() >= players.Count 
              || cameraObject == null
              || lobbyPlayers[i].GetSpectatorCamera() < 0
              || (lobbyPlayers[i].GetSpectatorCamera() != -1 && lobbyPlayers[i].GetSpectatorCamera() < players.Count && players[lobbyPlayers[i].GetSpectatorCamera()] == null) 
              || (lobbyPlayers[i].GetSpectatorCamera() != -1 && lobbyPlayers[i].GetSpectatorCamera() < players.Count && players[lobbyPlayers[i].GetSpectatorCamera()].red != lobbyPlayers[i].GetTeam())
              ) // All teams besides 0,1 is the scene (All in scene kills)
            {
              mainCamera.GetComponent<Camera>().enabled = true;
              mainCamera.GetComponent<AudioListener>().enabled = true;
              
              if (cameraObject != mainCamera && cameraObject != null)
              {
                cameraObject.GetComponent<Camera>().enabled = false;
                AudioListener tmp2 = cameraObject.transform.root.GetComponent<AudioListener>();
                // Disable listener if its on.
                if (tmp2 != null)
                {
                  tmp2.enabled = false;
                }
              }
              
              cameraObject = mainCamera;
            }
            else
            {
              Player m_player = players[lobbyPlayers[i].GetSpectatorCamera()] as Player;
              m_player.camera.enabled = true;
              m_player.GetComponent<AudioListener>().enabled = true;
              
              mainCamera.GetComponent<Camera>().enabled = false;
              mainCamera.GetComponent<AudioListener>().enabled = false;
              
              if (cameraObject != null && cameraObject != m_player.camera.gameObject)
              {
                cameraObject.GetComponent<Camera>().enabled = false;
                AudioListener temp = cameraObject.transform.root.GetComponent<AudioListener>();
                // Disable listener if its on.
                if (temp != null)
                {
                  temp.enabled = false;
                }
              }
              
              cameraObject = m_player.camera.gameObject;
            }
          }
          #endregion
        }
        
        // Dummy spawning (Master client controlled)
        if (deathMatch && PhotonNetwork.isMasterClient)
        {
          // Resets spawns -- Since master client will always call this set the deathmatch reset in here
          // This is for dealing with connection failures on a per point basis to make it more consistent throughout the match
          // Check if any spawnPoints are free so that it can be determined whether or not to pass this along
          bool spawnpointsAreFree = false;
          for (int j = 0; j < redSpawns.Count; j++)
          {
            if (redSpawns[j].spawnerId == -1)
              spawnpointsAreFree = true;
          }
          
          if (i < lobbyPlayers.Count && lobbyPlayers[i] != null && lobbyPlayers[i].GetSpawnPoint() == Vector3.zero) // If the player doesn't have a spawn point make sure to give them one.
          {
            // Check if this lobby player has the spawner already (Timer Sitting on blueSpawn)
            if (redSpawns.Count <= 0 || !spawnpointsAreFree) // If there are no more red spawns to work with, give the player a blue flag guy
            {
              bool didFindPoint = false;
              for (int j = 0; j < blueSpawns.Count; j++)
              {
                if (blueSpawns[j].spawnerId == lobbyPlayers[i].photonView.viewID) // Found the spawner already on blue spawn, use it.
                {
                  didFindPoint = true;
                  break;
                }
              }
              if (!didFindPoint)
              {
                for (int j = 0; j < blueSpawns.Count; j++) // no red spawns left, find a blue spawn and mark it.
                {
                  if (blueSpawns[j].spawnerId == -1) // Found a blue spawn for the defenders.
                  {
                    blueSpawns[j].spawnerId = lobbyPlayers[i].photonView.viewID;
                    // Make sure they have a timer grater than 0
                    if (lobbyPlayers[i].GetSpawnTimer() < blueSpawns[j].SpawnResetTimer)
                      lobbyPlayers[i].photonView.RPC("SetSpawnTimer", PhotonTargets.All, blueSpawns[j].SpawnResetTimer);
                    break;
                  }
                }
              }
            }
          }
        }
      }
    }
    else // No connection
    {
      if (spectatorModeOn)
      {
        // Don't let other cameras spawn
        Camera[] cameras = (Camera[]) FindObjectsOfType(typeof(Camera));
        for (int i = 0; i < cameras.Length; i++)
        {
          //Is it not the main camera and not the local player's camera
          GameObject cameraObjectTemp = cameras[i].gameObject;
          
          // Distinct selected camera for mobile and nonmobile
          if(cameraObjectTemp != cameraObject && cameraObjectTemp != null && cameraObject != null && cameras[i].enabled && cameraObjectTemp.GetComponent<AudioListener>() != null)
          {
            // Just turn off listeners by default, reenable them to what is needed later.
            cameras[i].GetComponent<AudioListener>().enabled = false;
            // There must be more than one UI Camera
            if (cameras[i].gameObject.layer != LayerMask.NameToLayer("GUILayer"))
              cameras[i].enabled = false;
          }
        }
      }
    
      #region Mobile_Spectator_Camera
      // This is essentially repeat the code for single Game functionality.
      if (spectatorModeOn)
      {
        for (int i = 0; i < botDummys.Count; i++)
        {
          if(botDummys[i].isPlayer){
            // Cycles through the valid cameras for the local player.
            if (Mobile)
            {
              // Loops through cameras until something happens, handles dead spec and Alive players
              // Increment until you hit a player that is alive and on the correct team for spec, if no one is alive, spawning = true, then stop calling this function.
              if ((Input.touchCount > 0 && Input.touches[0].position.x > 150 && Input.touches[0].position.y < (Screen.height - 150) && Input.touches[0].phase == TouchPhase.Began) 
                || cameraObject == null)
              {
                for (int j = botDummys[i].spectatorCamera + 1; j <= players.Count; j++)
                {
                  // Restart Spectator cameras
                  if(j >= players.Count)
                  {
                    botDummys[i].spectatorCamera = -1;
                    break;
                  } 
                  else if(j < 0)
                  {
                    continue;
                  }
                  // Set this players spectator camera
                  if (players[j] != null && players[j].alive && players[j].red == botDummys[i].red)
                  {
                    botDummys[i].spectatorCamera = j;
                    break;
                  }
                }
              }
    
              if (botDummys[i] == null 
                || players.Count == 0 
                || botDummys[i].spectatorCamera >= players.Count 
                || botDummys[i].spectatorCamera < 0 
                ||(players[botDummys[i].spectatorCamera] == null) 
                || players[botDummys[i].spectatorCamera].red != botDummys[i].red
                ) // All teams besides 0,1 is the scene (All in scene kills)
              {
                mainCamera.transform.position = mainCameraPos;
                mainCamera.transform.rotation = mainCameraRot;
                
                mainCamera.GetComponent<Camera>().enabled = true;
                mainCamera.GetComponent<AudioListener>().enabled = true;
                
                AudioListener[] tmp = (AudioListener[]) FindObjectsOfType(typeof(AudioListener));
                for (int j = 0; j < tmp.Length; j++)
                {
                  if (tmp[j] != mainCamera.GetComponent<AudioListener>())
                    tmp[j].enabled = false;
                }
                
                cameraObject = mainCamera;
              }
              else
              {
                mainCamera.GetComponent<AudioListener>().enabled = false;
                
                Bot tmpPlayer = players[botDummys[i].spectatorCamera] as Bot;
                tmpPlayer.GetComponent<AudioListener>().enabled = true;
                AudioListener[] tmp = (AudioListener[]) FindObjectsOfType(typeof(AudioListener));
                for (int j = 0; j < tmp.Length; j++)
                {
                  if (tmp[j] != tmpPlayer.GetComponent<AudioListener>())
                    tmp[j].enabled = false;
                }
                
                mainCamera.transform.position = tmpPlayer.turret.position - tmpPlayer.turret.forward * (11.25f) + Vector3.up * 1.875f;
                mainCamera.transform.LookAt(tmpPlayer.turret.position + tmpPlayer.turret.forward * 10f);
                cameraObject = mainCamera;
              }
            }
            // Handle mouse on a computer
            else
            {
              if (Input.GetMouseButtonDown(0) || cameraObject == null)
              {
                for (int j = botDummys[i].spectatorCamera + 1; j <= players.Count; j++)
                {
                  // Restart Spectator cameras
                  if(j >= players.Count)
                  {
                    botDummys[i].spectatorCamera = -1;
                    break;
                  } 
                  else if(j < 0)
                  {
                    continue;
                  }
                  // Set this players spectator camera
                  if (players[j] != null && players[j].alive && players[j].red == botDummys[i].red)
                  {
                    botDummys[i].spectatorCamera = j;
                    break;
                  }
                }
              }
    
              if (botDummys[i] == null 
                || players.Count == 0 
                || botDummys[i].spectatorCamera >= players.Count 
                || botDummys[i].spectatorCamera < 0
                || players[botDummys[i].spectatorCamera] == null 
                || players[botDummys[i].spectatorCamera].red != botDummys[i].red
                ) // All teams besides 0,1 is the scene (All in scene kills)
              {
                mainCamera.transform.position = mainCameraPos;
                mainCamera.transform.rotation = mainCameraRot;
                
                mainCamera.GetComponent<Camera>().enabled = true;
                mainCamera.GetComponent<AudioListener>().enabled = true;
                
                AudioListener[] tmp = (AudioListener[]) FindObjectsOfType(typeof(AudioListener));
                for (int j = 0; j < tmp.Length; j++)
                {
                  if (tmp[j] != mainCamera.GetComponent<AudioListener>())
                    tmp[j].enabled = false;
                }
                
                cameraObject = mainCamera;
              }
              else
              {
                mainCamera.GetComponent<AudioListener>().enabled = false;
                
                Bot tmpPlayer = players[botDummys[i].spectatorCamera] as Bot;
                tmpPlayer.GetComponent<AudioListener>().enabled = true;
                AudioListener[] tmp = (AudioListener[]) FindObjectsOfType(typeof(AudioListener));
                for (int j = 0; j < tmp.Length; j++)
                {
                  if (tmp[j] != tmpPlayer.GetComponent<AudioListener>())
                    tmp[j].enabled = false;
                }
                
                mainCamera.transform.position = tmpPlayer.turret.position - tmpPlayer.turret.forward * (11.25f) + Vector3.up * 1.875f;
                mainCamera.transform.LookAt(tmpPlayer.turret.position + tmpPlayer.turret.forward * 10f);
                
                cameraObject = mainCamera;
              }
            }
          }
          #endregion
          
          // Dummy spawning (Master client controlled)
          if (deathMatch)
          {
            // Resets spawns -- Since master client will always call this set the deathmatch reset in here
            // This is for dealing with connection failures on a per point basis to make it more consistent throughout the match
            // Check if any spawnPoints are free so that it can be determined whether or not to pass this along
            bool spawnpointsAreFree = false;
            for (int j = 0; j < redSpawns.Count; j++)
            {
              if (redSpawns[j].spawnerId == -1)
                spawnpointsAreFree = true;
            }
            
            if (i < botDummys.Count && botDummys[i] != null && botDummys[i].spawnPoint == Vector3.zero) // If the player doesn't have a spawn point make sure to give them one.
            {
              // Check if this lobby player has the spawner already (Timer Sitting on blueSpawn)
              if (redSpawns.Count <= 0 || !spawnpointsAreFree) // If there are no more red spawns to work with, give the player a blue flag guy
              {
                bool didFindPoint = false;
                for (int j = 0; j < blueSpawns.Count; j++)
                {
                  if (blueSpawns[j].spawnerId == botDummys[i].singlePlayerId) // Found the spawner already on blue spawn, use it.
                  {
                    didFindPoint = true;
                    break;
                  }
                }
                if (!didFindPoint)
                {
                  for (int j = 0; j < blueSpawns.Count; j++) // no red spawns left, find a blue spawn and mark it.
                  {
                    if (blueSpawns[j].spawnerId == -1) // Found a blue spawn for the defenders.
                    {
                      blueSpawns[j].spawnerId = botDummys[i].singlePlayerId;
                      // Make sure they have a timer grater than 0
                      if (botDummys[i].spawnTimer < blueSpawns[j].SpawnResetTimer)
                        botDummys[i].spawnTimer = blueSpawns[j].SpawnResetTimer;
                      break;
                    }
                  }
                }
              }
            }
          }
        }
      }
    }

    // Turn on/off display of UnusedSpectatorCamera, it should always be disabled unless its in use.
    if (!spectatorModeOn && cameraObject != null && cameraObject.GetComponent<Camera>() != null)
    {
      cameraObject.GetComponent<Camera>().enabled = false;
      AudioListener tmpCheck = cameraObject.GetComponent<AudioListener>();
      if (tmpCheck != null)
      {
        tmpCheck.enabled = false;
      }
    }
  
    // Make blue flag guys spawnable and purge reserved list if the player is still in the loading screen.
    #region DeathMatchMasterSpawns
    if (deathMatch && PhotonNetwork.isMasterClient)
    {
      for (int i = 0; i < blueSpawns.Count; i++)
      {
        bool doesPlayerExist = false;
        for (int j = 0; j < lobbyPlayers.Count; j++)
        {
          if (blueSpawns[i].spawnerId == lobbyPlayers[j].photonView.viewID && lobbyPlayers[j].GetSpawnPoint() == Vector3.zero) // Found the owning player, don't remove it yet
          {
            doesPlayerExist = true;
            break;
          }
        }
        // Owning player doesn't exist if the player id is -1, remove it by setting the spawnerId to -1.
        if (!doesPlayerExist)
          blueSpawns[i].spawnerId = -1;
      }
      for (int i = 0; i < redSpawns.Count; i++)
      {
        bool doesPlayerExist = false;
        for (int j = 0; j < lobbyPlayers.Count; j++)
        {
          if (redSpawns[i].spawnerId == lobbyPlayers[j].photonView.viewID && lobbyPlayers[j].GetSpawnPoint() == Vector3.zero) // Found the owning player, don't remove it yet
          {
            doesPlayerExist = true;
            break;
          }
        }
        // Owning player doesn't exist if the player id is -1, remove it by setting the spawnerId to -1.
        if (!doesPlayerExist)
          redSpawns[i].spawnerId = -1;
      }
    }
    #endregion
    #region DeathMatchSingleSpawns
    else if (deathMatch && !PhotonNetwork.connected)
    {
      for (int i = 0; i < blueSpawns.Count; i++)
      {
        bool doesPlayerExist = false;
        for (int j = 0; j < botDummys.Count; j++)
        {
          if (blueSpawns[i].spawnerId == botDummys[j].singlePlayerId && botDummys[j].spawnPoint == Vector3.zero) // Found the owning player, don't remove it yet
          {
            doesPlayerExist = true;
            break;
          }
        }
        // Owning player doesn't exist if the player id is -1, remove it by setting the spawnerId to -1.
        if (!doesPlayerExist)
          blueSpawns[i].spawnerId = -1;
      }
      for (int i = 0; i < redSpawns.Count; i++)
      {
        bool doesPlayerExist = false;
        for (int j = 0; j < botDummys.Count; j++)
        {
          if (redSpawns[i].spawnerId == botDummys[j].singlePlayerId && botDummys[j].spawnPoint == Vector3.zero) // Found the owning player, don't remove it yet
          {
            doesPlayerExist = true;
            break;
          }
        }
        // Owning player doesn't exist if the player id is -1, remove it by setting the spawnerId to -1.
        if (!doesPlayerExist)
          redSpawns[i].spawnerId = -1;
      }
    }
    #endregion
    
    // Sets the spectate buttons when not in a menu.
    if(!_Hud.GetInMenu()){
      _Hud.SetSpectateButtons(spectatorModeOn);
    }
  }
  
  // Ran on other clients, helps set display the warning message functions
  // This is local to the player its being called on
  [RPC]
  public void CapturePointWarning(bool m_red, bool captured)
  {
    if (player != null && player.gameObject.activeSelf)
    {
      if (captured && player.red == m_red && !captureWarning)
      {
        captureTimer1 = captureTimer2 = 0.0f;
        captureWarning = true;
      }
      else if (captured && player.red != m_red && !capturingWarning)
      {
        capturingTimer1 = capturingTimer2 = 0.0f;
        capturingWarning = true;
      }
      else if (!captured && player.red == m_red)
      {
        captureWarning = false;
      }
      else if (!captured && player.red != m_red)
      {
        capturingWarning = false;
      }
    }
  }
  
  // Ran on other clients, helps determine which flags are displaying warning messages.
  [RPC]
  public void CaptureToggle(bool m_red, bool enable, float time)
  {
    // Shows the points earned for a team.
    if (enable && m_red)
    {
      redCaptured = true;
    }
    else if (!enable && m_red)
    {
      redCaptured = false;
    }
    else if (enable && !m_red)
    {
      blueCaptured = true;
    }
    else if (!enable && !m_red)
    {
      blueCaptured = false;
    }
    
    if(redCaptured || blueCaptured)
    {
      showCaptureTimer = true;
    }
    else
    {
      showCaptureTimer = false;
    }
    
    // Store the capture time on the matching point.
    if(m_red == CapturePoints[0].red)
      CapturePoints[0].health = time;
    else
      CapturePoints[1].health = time;
  }

  // Capture UI Interaction 
  private void CaptureUpdate()
  {  
    // Ensures the notification system is ready for use before attempting to show or error handle.
    if(!_Hud.notificationHandler.readyForUse)
      return;
    
    // Sets up the text part of the capture notification 
    if(_Hud.notificationHandler.readyForUse && !_Hud.notificationTextsInstantiated)
    {    
      _Hud.AddNotificationLabels();
      
      Color color = _Hud.spawnTimeCounter.color;
      color.a = 1f;
      
      _Hud.spawnTimeCounter.color = color;
      
      _Hud.notificationHandler.RepositionActiveList();
      return;
    }
    
    // Toggles the points on and off display.
    if (showCaptureTimer)
    {
      // Red always goes first.
      if (CapturePoints[0].red)
      {
        capturePoint1 = CapturePoints[0].health;
        capturePoint2 = CapturePoints[1].health;
          
        redPointIndex = 0;
        bluePointIndex = 1;
      }
      else
      {
        capturePoint1 = CapturePoints[1].health;
        capturePoint2 = CapturePoints[0].health;
        
        redPointIndex = 1;
        bluePointIndex = 0;
      }
      
      // Red controls the red flag only, only red has authority there.
      if (redCaptured)
      {
        // Set the visible alpha so it can show its overlay object correctly.
        Color color = _Hud.redCapturePoint.color;
        color.a = 1f;
        _Hud.redCapturePoint.transform.parent.gameObject.SetActive(true);
          
        _Hud.redCapturePoint.color = color;
        
        if (teamBattle)
          _Hud.redCapturePoint.text = Localization.Get("RedCapture") + " [b22222]" + ((int) capturePoint1).ToString() + " [-] " + Localization.Get("Seconds");
        else if (kingOfTheHill)
          _Hud.redCapturePoint.text = Localization.Get("BlueCapturingPoint") + " [4682b4]" + ((int) capturePoint1).ToString() + " [-] " + Localization.Get("Seconds");
        
        
        // Handle message reposition.
        if(_Hud.notificationHandler.reposition)
        {
          _Hud.notificationHandler.RepositionActiveList();
        }
        
        if (CapturePoints[redPointIndex].enemiesInArea && !CapturePoints[redPointIndex].alliesInArea)
        {
          capturePoint1 -= Time.deltaTime;
          CapturePoints[redPointIndex].health = capturePoint1;
        }
      }
        
      // Red Controls the blue flag only, only red has authority there.
      if (blueCaptured)
      {
        // Set the visible alpha so it can show its overlay object correctly.
        Color color = _Hud.blueCapturePoint.color;
        color.a = 1f;
        _Hud.blueCapturePoint.transform.parent.gameObject.SetActive(true); 
        
        _Hud.blueCapturePoint.color = color;
        
        if (teamBattle)
          _Hud.blueCapturePoint.text = Localization.Get("BlueCapture") + " [4682b4]" + ((int) capturePoint2).ToString() + " [-] " + Localization.Get("Seconds");
        else if (kingOfTheHill)
          _Hud.blueCapturePoint.text = Localization.Get("RedCapturingPoint") + " [b22222]" + ((int) capturePoint2).ToString() + " [-] " + Localization.Get("Seconds");

        // Handle message reposition.
        if(_Hud.notificationHandler.reposition)
        {
          _Hud.notificationHandler.RepositionActiveList();
        }

        if (CapturePoints[bluePointIndex].enemiesInArea && !CapturePoints[bluePointIndex].alliesInArea)
        {
          capturePoint2 -= Time.deltaTime;
          CapturePoints[bluePointIndex].health = capturePoint2; ;
        }
      }
    }

    // Turn off the red/Blue capture display.
    if (!redCaptured)
    {
      Color color = _Hud.redCapturePoint.color;
      color.a = 0f;
      _Hud.redCapturePoint.color = color;
      _Hud.redCapturePoint.transform.parent.gameObject.SetActive(false);
      
      _Hud.notificationHandler.NotificationDisabled();
    }
    if (!blueCaptured)
    {
      Color color = _Hud.blueCapturePoint.color;
      color.a = 0f;
      _Hud.blueCapturePoint.color = color;
      _Hud.blueCapturePoint.transform.parent.gameObject.SetActive(false);
      
      _Hud.notificationHandler.NotificationDisabled();
    }
    
    
    // Captures display.  -- Lets the local player know that their flag is being attacked or someone is attacking an enemies, these should display at the same time.
    if (player != null && player.gameObject.activeSelf)
    {
      if (!win && captureWarning)
      {
        ownBaseAttacked = true;
      }
      if (!win && capturingWarning)
      {
        enemyBaseAttacked = true;
      }
    }
    
    // Changes when the capture time decrements to the end when capture flag is gained.
    // Only the master client is allowed to update this when playing online, if the room disconnects,
    // The game will be ended by the local clients automatically for a singleplayer game.
    if (!win && winCheck && (((gameEndTimer <= 0f) && (PhotonNetwork.isMasterClient || !PhotonNetwork.connected) ||
                            (!win && (PhotonNetwork.isMasterClient || !PhotonNetwork.connected) && (timeSinceRoundStart > 10f && playersCount > 0)))
                            || (!win && winCheck && gameEndTimer <= 60f && (PhotonNetwork.isMasterClient || !PhotonNetwork.connected))))
    {
      // Check if captures are the same (when in game)
      if (CapturePoints[0].red == CapturePoints[1].red && winCheck)
      {
        // Send RPC call a game win, end game
        if (CapturePoints[0].red)
        {
          if (PhotonNetwork.connected)
            photonView.RPC("Win", PhotonTargets.All, 1);
          else
            Win(1);
          winCheck = false;
        }
        else
        {
          if (PhotonNetwork.connected)
            photonView.RPC("Win", PhotonTargets.All, 0);
          else
            Win(0);
          winCheck = false;
        }
      }
      if (winCheck) // Run logic here
      {
        if (gameEndTimer <= 0f && playersCount > 1)
        {
          if (PhotonNetwork.connected)
          {
            if (RedWinCount > BlueWinCount)
            {
              photonView.RPC("Win", PhotonTargets.All, 1);
            }
            else if (BlueWinCount > RedWinCount)
            {
              photonView.RPC("Win", PhotonTargets.All, 0);
            }
            else if (BlueWinCount == RedWinCount)
            {
              photonView.RPC("Win", PhotonTargets.All, 2);
            }
          }
          else
          {
            if (RedWinCount > BlueWinCount)
            {
              Win(1);
            }
            else if (BlueWinCount > RedWinCount)
            {
              Win(0);
            }
            else if (BlueWinCount == RedWinCount)
            {
              Win(2);
            }
          }
        }
        else if (gameEndTimer < 60f && playersCount == 1 && PhotonNetwork.connected) // If there is only one player, this guy wins automatically.
        {
          if (_Game.player.red)
          {
            photonView.RPC("Win", PhotonTargets.All, 1);
          }
          else if(!_Game.player.red)
          {
            photonView.RPC("Win", PhotonTargets.All, 0);
          }
          else
          {
            photonView.RPC("Win", PhotonTargets.All, 2);
          }
        }
      }
    }
  }
  
  // Deathmatch win handler
  // Sets the winners team when the time runs out
  private void DeathMatchWin()
  {
    // Changes when the capture time decrements to the end when capture flag is gained.
    if((gameEndTimer <= 0f && !win) || (PhotonNetwork.connected && PhotonNetwork.room.playerCount == 1 && !win && gameEndTimer <= 60f))
    {
      if (PhotonNetwork.connected && PhotonNetwork.isMasterClient)
      {
        int highestKills = 0;
        int highestDeaths = 0;
        int highscoreIndex = 0;
    
        lobbyPlayers.Sort(delegate(LobbyPlayer a, LobbyPlayer b) {
          int kdOrder = a.GetKills().CompareTo(b.GetKills());
          if (kdOrder != 0)
            return kdOrder;
          
          int dkOrder = b.GetDeaths().CompareTo(a.GetDeaths());
          if (dkOrder != 0)
            return dkOrder;
          
          return a.GetLastKillTime().CompareTo(b.GetLastKillTime());
        });
        
        lobbyPlayers.Reverse();
        
        for (int i = lobbyPlayers.Count - 1; i >= 0; i--)
        {
          if (lobbyPlayers[i].GetKills() > highestKills)
          {
            highestKills = lobbyPlayers[i].GetKills();
            highestDeaths = lobbyPlayers[i].GetDeaths();
            highscoreIndex = i;
          }
          // Use the player with the longer kill streak (whichever one has the lower number of deaths)
          else if (lobbyPlayers[i].GetKills() == highestKills)
          {
            if (lobbyPlayers[i].GetDeaths() < highestDeaths)
            {
              highestKills = lobbyPlayers[i].GetKills();
              highestDeaths = lobbyPlayers[i].GetDeaths();
              highscoreIndex = i;
            }
            // Use whichevers killstreak went the longest.
            else if (lobbyPlayers[i].GetDeaths() == highestDeaths)
            {
              if (lobbyPlayers[i].GetLastKillTime() > lobbyPlayers[highscoreIndex].GetLastKillTime())
              {
                highestKills = lobbyPlayers[i].GetKills();
                highestDeaths = lobbyPlayers[i].GetDeaths();
                highscoreIndex = i;
              }
            }
          }
        }
        photonView.RPC("DMWin", PhotonTargets.All, lobbyPlayers[highscoreIndex].photonView.owner.name);
      }
      else if (!PhotonNetwork.connected)
      {
        int highestKills = 0;
        int highestDeaths = 0;
        int highscoreIndex = 0;
    
        botDummys.Sort(delegate(BotDummy a, BotDummy b) {
          
          // KD ratio needs to be compared first.
          int kdOrder = a.GetKills().CompareTo(b.GetKills());
          if (kdOrder != 0)
            return kdOrder;
          
          // This needs to be compared second.
          int dkOrder = b.GetDeaths().CompareTo(a.GetDeaths());
          if (dkOrder != 0)
            return dkOrder;
          
          // Compare the last kill time, this needs to be third.
          return a.GetLastKillTime().CompareTo(b.GetLastKillTime());
        });
        
        for (int i = botDummys.Count - 1; i >= 0; i--)
        {
          // If this particular player has more kills that the highest saved player kills
          // save those kills and kill index which is where the player is located, to be used for the win comparison.
          if (botDummys[i].GetKills() > highestKills)
          {
            highestKills = botDummys[i].GetKills();
            highestDeaths = botDummys[i].GetDeaths();
            highscoreIndex = i;
          }
          // Use the player with the longer kill streak (whichever one has the lower number of deaths)
          else if (botDummys[i].GetKills() == highestKills)
          {
            if (botDummys[i].GetDeaths() < highestDeaths)
            {
              highestKills = botDummys[i].GetKills();
              highestDeaths = botDummys[i].GetDeaths();
              highscoreIndex = i;
            }
            // Use whichevers killstreak went the longest.
            else if (botDummys[i].GetDeaths() == highestDeaths)
            {
              if (botDummys[i].GetLastKillTime() > botDummys[highscoreIndex].GetLastKillTime())
              {
                highestKills = botDummys[i].GetKills();
                highestDeaths = botDummys[i].GetDeaths();
                highscoreIndex = i;
              }
            }
          }
        }
        DMWin(botDummys[highscoreIndex].name);
      }
    }
  }
  
  // Ends a team match, online as an RPC to all: team 1 red won, 0 blue won, 2 a tie.
  [RPC]
  public void Win(int team)
  {
    if (win)
      return;
    win = true;
    
    // The local player's team; offline its kills and deaths go to the account here (LobbyPlayer does it online).
    bool red = player != null && player.red;
    for (int i = 0; i < lobbyPlayers.Count; i++)
    {
      if (lobbyPlayers[i] != null && lobbyPlayers[i].photonView.isMine)
        red = lobbyPlayers[i].GetTeam();
    }
    for (int i = 0; i < botDummys.Count; i++)
    {
      if (botDummys[i].isPlayer)
      {
        red = botDummys[i].red;
        Account.Instance.SetKills(botDummys[i].GetKills());
        Account.Instance.SetDeaths(botDummys[i].GetDeaths());
      }
    }
    
    if (team == 2)
      Account.Instance.SetMatchResult(Account.MatchResult.Tie, 0);
    else if ((team == 1) == red)
      Account.Instance.SetMatchResult(Account.MatchResult.Victory, 0);
    else
      Account.Instance.SetMatchResult(Account.MatchResult.Defeat, 0);
    
    EndMatch();
  }
  
  // Counts the won games for the rating prompt, then goes to the reward screen after a moment (online through OnLeftRoom).
  void EndMatch()
  {
    if (Account.Instance.GetMatchResult() == Account.MatchResult.Victory)
    {
      PlayerPrefs.SetInt("GamesWon", PlayerPrefs.GetInt("GamesWon", 0) + 1);
      PlayerPrefs.Save();
    }
    Account.Instance.SetRewardScreen(true);
    Account.Instance.SetComingFromGame(true);
    StartCoroutine(AddMethod(3f, () =>
    {
      if (PhotonNetwork.room != null)
        PhotonNetwork.LeaveRoom();
      else
        Application.LoadLevel("MainMenu");
    }));
  }
  
  // Ends a deathmatch, online as an RPC to all: the player (or bot) of that name won.
  [RPC]
  public void DMWin(string winnerName)
  {
    if (win)
      return;
    win = true;
    
    // The local player's score; its place is one more than the number of players who did better
    // (more kills, then fewer deaths, then the later last kill, as DeathMatchWin ranks them).
    string localName = "Player";
    int kills = 0, deaths = 0, place = 1;
    double lastKillTime = 0;
    for (int i = 0; i < lobbyPlayers.Count; i++)
    {
      if (lobbyPlayers[i] != null && lobbyPlayers[i].photonView.isMine)
      {
        localName = lobbyPlayers[i].photonView.owner.name;
        kills = lobbyPlayers[i].GetKills();
        deaths = lobbyPlayers[i].GetDeaths();
        lastKillTime = lobbyPlayers[i].GetLastKillTime();
      }
    }
    for (int i = 0; i < botDummys.Count; i++)
    {
      if (botDummys[i].isPlayer)
      {
        kills = botDummys[i].GetKills();
        deaths = botDummys[i].GetDeaths();
        lastKillTime = botDummys[i].GetLastKillTime();
        Account.Instance.SetKills(kills);
        Account.Instance.SetDeaths(deaths);
      }
    }
    for (int i = 0; i < lobbyPlayers.Count; i++)
    {
      if (lobbyPlayers[i] != null && !lobbyPlayers[i].photonView.isMine && (lobbyPlayers[i].GetKills() > kills || lobbyPlayers[i].GetKills() == kills &&
        (lobbyPlayers[i].GetDeaths() < deaths || lobbyPlayers[i].GetDeaths() == deaths && lobbyPlayers[i].GetLastKillTime() > lastKillTime)))
        place++;
    }
    for (int i = 0; i < botDummys.Count; i++)
    {
      if (!botDummys[i].isPlayer && (botDummys[i].GetKills() > kills || botDummys[i].GetKills() == kills &&
        (botDummys[i].GetDeaths() < deaths || botDummys[i].GetDeaths() == deaths && botDummys[i].GetLastKillTime() > lastKillTime)))
        place++;
    }
    
    if (winnerName == localName)
      Account.Instance.SetMatchResult(Account.MatchResult.Victory, 1);
    else
      Account.Instance.SetMatchResult(Account.MatchResult.Defeat, Mathf.Max(place, 2));
    EndMatch();
  }
  
  // Sets up the processes for the next host to run the game
  void OnMasterClientSwitched(PhotonPlayer newMasterClient)
  {
    // Take on the reset functionality from the current host before attempting to transfer over.
    if ((PhotonNetwork.isMasterClient && deathMatch) || (newMasterClient == PhotonNetwork.player && deathMatch))
    {
      dmSpawns = GameObject.FindGameObjectsWithTag("DeathMatchSpawn");
  
      redSpawns.Clear();
      blueSpawns.Clear();
      for (int i = 0; i < dmSpawns.Length; i++)
      {
        if (dmSpawns[i].GetComponent<Spawn>().SpawnResetTimer <= 0f)
        {
          redSpawns.Add(dmSpawns[i].GetComponent<Spawn>());
        }
        else
        {
          blueSpawns.Add(dmSpawns[i].GetComponent<Spawn>());
        }
      }
      // Sorts the lobby players by spawn time, then the blue spawns by their reset time
      if (!win)
      {
        lobbyPlayers.Sort(delegate(LobbyPlayer x, LobbyPlayer y) {
          return y.GetSpawnTimer().CompareTo(x.GetSpawnTimer());
        });
      }
      blueSpawns.Sort(delegate(Spawn x, Spawn y) {
        return x.SpawnResetTimer.CompareTo(y.SpawnResetTimer);
      });
    }
    else if ((PhotonNetwork.isMasterClient && (teamBattle || kingOfTheHill)) || (newMasterClient == PhotonNetwork.player && (teamBattle || kingOfTheHill))) // Rebase and reserve all set spawns.
    {
      GameObject[] spawns = GameObject.FindGameObjectsWithTag("spawn");
  
      redSpawns.Clear();
      blueSpawns.Clear();
      for (int i = 0; i < spawns.Length; i++)
      {
        if (!spawns[i].GetComponent<Spawn>().red)
        {
          blueSpawns.Add(spawns[i].GetComponent<Spawn>());
        }
        else
        {
          redSpawns.Add(spawns[i].GetComponent<Spawn>());
        }
      }
    }
  
    // Check if any spawns are reserved with any players that don't exist anymore, clear those spawners if so.
    if (PhotonNetwork.isMasterClient)
    {
      for (int i = 0; i < lobbyPlayers.Count; i++)
      {
        bool doesExist = false;      
        for (int j = 0; j < players.Count; j++)
        {
          if (lobbyPlayers[i].photonView.owner.name == players[j].photonView.owner.name)
          {
            doesExist = true;
            break;
          }
        }
        if (!doesExist) // Player does not exist
        {
          if (lobbyPlayers[i].GetSpawnPoint() != Vector3.zero && lobbyPlayers[i].GetSpawnTimer() < 0f) // Is currently owning a spawn point and has already spawned
          {
            if (deathMatch)
            {
              spawning = true;
              lobbyPlayers[i].SetSpectatorCamera(-1);
              lobbyPlayers[i].photonView.RPC("SetSpawnPoint", PhotonTargets.All, Vector3.zero, Quaternion.identity);
              
              //Keep its own timer
              lobbyPlayers[i].photonView.RPC("SetSpawnTimer", PhotonTargets.All, _Game.lobbyPlayers[i].GetLastSpawnTimer());
            }
            else if (teamBattle || kingOfTheHill)
            {
              spawning = true;
              lobbyPlayers[i].SetSpectatorCamera(-1);
              // Save your spawn point until the end, no new players should spawn here.
              lobbyPlayers[i].photonView.RPC("SetSpawnPoint", PhotonTargets.All, Vector3.zero, Quaternion.identity);
              
              //Keep its own timer
              lobbyPlayers[i].photonView.RPC("SetSpawnTimer", PhotonTargets.All, _Game.lobbyPlayers[i].GetLastSpawnTimer());
            }
          }
        }
      }
    }
  }
  
  // Used for Updating the count of lobby players.
  void OnJoinedRoom()
  {
    UpdateLobbyPlayers();
    needToUpdateScores = true;
  }

  // Called from lobby player const and from joining the room to ensure no null keys exist.
  private void UpdateLobbyPlayers()
  {
    lobbyPlayers.Clear();
    LobbyPlayer[] tempLobbyObjects = (LobbyPlayer[]) FindObjectsOfType(typeof(LobbyPlayer));
    
    for (int i = tempLobbyObjects.Length - 1; i >= 0; i--)
    {
      lobbyPlayers.Add(tempLobbyObjects[i]);
    }
    
    if (teamBattle || kingOfTheHill)
    {
      // Sorts by team
      lobbyPlayers.Sort(delegate(LobbyPlayer x, LobbyPlayer y) {
        return y.GetTeamAssigned().CompareTo(x.GetTeamAssigned());
      });
    }
  }

  // Ensures an instantiated in player is added.
  public void AddPlayer(Shared player)
  {
    players.Add(player);
  }
  
  // Keeps the match timer at the same pace for all clients during a match.
  void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
  {
    if (stream.isWriting && PhotonNetwork.isMasterClient)
    {
      stream.SendNext(timeSinceRoundStart);
      stream.SendNext(roundStarted);
      stream.SendNext(gameStart);
      
      stream.SendNext(RedWinCount);
      stream.SendNext(BlueWinCount);
      stream.SendNext(m_balanceSpawn);
    }
    else
    {
      timeSinceRoundStart = (double) stream.ReceiveNext();
      roundStarted = (bool) stream.ReceiveNext();
      gameStart = (bool) stream.ReceiveNext();
      
      RedWinCount = (int) stream.ReceiveNext();
      BlueWinCount = (int) stream.ReceiveNext();
      m_balanceSpawn = (bool) stream.ReceiveNext();
    }
  }

  // Load level back, clear out anything sharing a DontDestroyOnLoad()
  void OnLeftRoom()
  {
    Account.Instance.SetRewardScreen(true); // Load up reward screen
    Application.LoadLevel("MainMenu");
  }
  
  // Host migration checks for the master client, handles connection issues for the host in the game.
  private void UpdateHostMigrationTimer()
  {
    if (PhotonNetwork.connected && PhotonNetwork.isMasterClient)
    {
      // If no touches are detected for long enough, hand the master client role to someone else.
      if(touches.Length == 0) {
        hostMigrationTimer += Time.deltaTime;
      } else {
        hostMigrationTimer = 0f;
      }
      
      // force host migration, if you don't have time to click, your not allowed to be hosting this match!
      if (hostMigrationTimer >= 15f && PhotonNetwork.playerList.Length > 1)
      {
        CloseRoom();
        hostMigrationTimer = 0f;
      }
    }
  }

  // Used when pressing exit, leaves the match and sets up the reward screen.
  public void Exit()
  {

    // Exit behavior for online games
    if (PhotonNetwork.connected)
    {
    
      // If a deathmatch, sort the players by their score.
      if (deathMatch)
      {
        lobbyPlayers.Sort(delegate(LobbyPlayer a, LobbyPlayer b) {
          // Compare Kills Per Life
          int kdKills = a.GetKills().CompareTo(b.GetKills());
          if (kdKills != 0)
            return kdKills;
          
          // Compare Deaths
          int kdDeaths = b.GetDeaths().CompareTo(a.GetDeaths());
          if (kdDeaths != 0)
            return kdDeaths;
          
          // Compare last kill time.
          return a.GetLastKillTime().CompareTo(b.GetLastKillTime());
        });
        
        // The player that exits should always receive the defeat, regardless of rank
        Account.Instance.SetRewardScreen(true);
        Account.Instance.SetMatchResult(Account.MatchResult.Defeat, 6);
      }
      else if (teamBattle || kingOfTheHill) // Team Battle and KOTH Exit.
      {
        // The player that exits receives the defeat.
        Account.Instance.SetRewardScreen(true);
        Account.Instance.SetComingFromGame(true);
        Account.Instance.SetMatchResult(Account.MatchResult.Defeat, 0);
      }

      // Disconnect the game... once the disconnect is finished handle account control
      PhotonNetwork.LeaveRoom();
    }
    // Exit behavior for offline games
    else
    {
      Account.Instance.SetComingFromGame(true);
      Account.Instance.SetRewardScreen(false);
      Account.Instance.SetMatchResult(Account.MatchResult.Defeat, 0);
      Application.LoadLevel("MainMenu");
    }
  }
  
  // Update to handle timer ticks, lobby players, bot management, player management and other various const things
  // Is by default allowed to tick through the frames, is only turned off when the game is in the pause menu (single player only).
  private void Update()
  {
    #region _Refactor - Region - Start Up
    // Host will migrate whenever they go idle before the game starts.
    if (!gameStart)
    {
      UpdateHostMigrationTimer();
    }
    
    // Ensures the notification system's initialization happens.
    if(Application.loadedLevelName != "TutorialMission" && _Hud.notificationHandler.readyForUse && !_Hud.notificationTextsInstantiated)
    {    
      // Controls for the HUD and notification system, gets, tints, and resets components needed for the notification system. 
      _Hud.AddNotificationLabels();
      
      Color color = _Hud.spawnTimeCounter.color;
      color.a = 1f;
      
      _Hud.spawnTimeCounter.color = color;
      
      if(_Hud.notificationHandler.reposition)
      {
        _Hud.notificationHandler.RepositionActiveList();
      }
    }
    
    // Used for 30FPS on the billboard behavior.
    if(billboardObjects.Length > 0)
    {
      // Meant for creating a possible 30FPS emulation (no more 15FPS on mobile shadows)
      renderTimer += Time.deltaTime;
      if(renderTimer >= 0.033f)
      {
        
        // The timer has to be compared carefully.
        if ((spectatorModeOn && billboardObjects[0].cam != cameraObject.camera ) || (!spectatorModeOn && billboardObjects[0].cam != player.camera))
        {
          // determine what setting we need for correctly updating the billboard objects.
          Camera current;
          if(spectatorModeOn)
          {
            current = cameraObject.GetComponent<Camera>();
          }
          else
          {
            current = player.camera;
          }

          // Billboard updates to the correct timing (30fps) and prepares for matching the cameras and transforms properly
          // .. since billboarding is active at all times it needs to be updated by the timer.
          for(int i = 0; i < billboardObjects.Length; i++)
          {
            billboardObjects[i].camTransform = current.transform;
            billboardObjects[i].cam = current;
          }
        }
        renderTimer -= 0.033f;
      }
    }
    #endregion
   
    #region _Refactor - Region - Game Logic
    // This is not used for the (old) tutorial scene
    if (!tutorial)
    {
      // Balancing text shows up when balancing happens and fades out afterwards.
      if (m_balanceSpawn || _Hud.balanceText.color.a > 0f)
      {
        Color color = _Hud.balanceText.color;
        if (m_balanceSpawn && _Hud.balanceText.color.a < 0.5f)
        {
          _Hud.balanceText.enabled = true;
          color.a = 1f;
          
          _Hud.balanceText.color = color;
        }
        else
        {
          if (_Hud.balanceText.color.a > 0.5f && _Hud.balanceText.color.a < 0.75f)
          {
            // Ditch the other players as they are not far off in their deficit count
            m_balanceSpawn = false;
          }
          
          // Fade out the balance text
          color.a -= Time.deltaTime / 2f;
          _Hud.balanceText.color = color;
          if (_Hud.balanceText.color.a <= 0f)
          {
            color.a = 0f;
            _Hud.balanceText.color = color;
            _Hud.balanceText.enabled = false;
          }
        }
      }
      
      // Sets the gamestart value when all players are finished loading
      if (PhotonNetwork.connected && PhotonNetwork.isMasterClient && !gameStart)
      {
        int playersLoading = 0;
        // Check if any lobby players are still loading.
        for (int i = 0; i < lobbyPlayers.Count; i++)
        {
          if (!lobbyPlayers[i].joinedGame)
          {
            playersLoading++;
          }
        }
        if (playersLoading == 0) // All loaded
        {
          gameStart = true;
        }
      }
      
      // Sets the proper player ref for the projectilePool.
      if (player != null && projectilePool.GetPlayer() == null)
      {
        projectilePool.SetPlayer(player);
      }
      
      // Count down the lobby player update timer.
      lobbyPlayerUpdateTimer -= Time.deltaTime;
      
      // Count the balance timer while the teams are uneven, else reset it.
      balanceTimer = balanceCounter ? balanceTimer + Time.deltaTime : 0f;
      
      if (roundStarted)
      {
        // Everyone computes the timer from timeSinceRoundStart, which is streamed to keep the timers in sync
        if (teamBattle)
        {
          gameEndTimer = roundTime - timeSinceRoundStart;
        }
        else if (deathMatch)
        {
          gameEndTimer = roundTime - timeSinceRoundStart;
        }
        else if (kingOfTheHill)
        {
          gameEndTimer = roundTime - timeSinceRoundStart;
        }
        
        // Close room when less than a minute is left
        if (gameEndTimer <= 60.0 && PhotonNetwork.isMasterClient)
        {
          PhotonNetwork.room.open = false;
          PhotonNetwork.room.visible = false;
        }
        
        if(gameEndTimer <= 0.0){
          gameEndTimer = 0.0;
        }
        _Hud.gameEndTimer.text = ((int) (gameEndTimer / 60.0)).ToString() + ":" + ((int) (gameEndTimer % 60.0)).ToString("D2");
  
        // Progress scales with the play time, capped per game mode.
        float tmpProgress = 0f;
        tmpProgress = (float)playTime / 240f;
        if (teamBattle || kingOfTheHill)
        {
          if (tmpProgress >= 1.5f)
          {
            tmpProgress = 1.5f;
          }
        }
        if (deathMatch)
        {
          if (tmpProgress >= 2.5f)
          {
            tmpProgress = 2.5f;
          }
        }

        // Handle the account info for this match.
        Account.Instance.SetProgress(tmpProgress);
        Account.Instance.SetPlaytime((float)playTime);
        Account.Instance.SetGametime(Time.timeSinceLevelLoad - gameJoinTime);
      }
      
      // Spawn cooldowns are managed by the master client, or locally in singleplayer
      if (PhotonNetwork.connected && deathMatch && PhotonNetwork.isMasterClient || !PhotonNetwork.connected && deathMatch)
      {
        // Puts spawns back on the active spawn list
        for (int i = blueSpawns.Count - 1; i >= 0; i--)
        {
          // Has passed spawn cooldown.
          if (blueSpawns[i].SpawnResetTimer <= 0f)
          {
            // Set the reset spawn back to spawnable
            redSpawns.Add(blueSpawns[i]);
            blueSpawns.RemoveAt(i);
            spawnReseted = true;
          }
        }
      }
      // Team battle/KotH Spawnpoint management, free the spawns whose cooldown has passed
      else if (PhotonNetwork.connected && (teamBattle || kingOfTheHill) && PhotonNetwork.isMasterClient || !PhotonNetwork.connected && (teamBattle || kingOfTheHill))
      {
        for (int i = blueSpawns.Count - 1; i >= 0; i--)
        {
          if (blueSpawns[i].SpawnResetTimer <= 0f)
          {
            blueSpawns[i].spawnerId = -1;
          }
        }
        for (int i = redSpawns.Count - 1; i >= 0; i--)
        {
          if (redSpawns[i].SpawnResetTimer <= 0f)
          {
            redSpawns[i].spawnerId = -1;
          }
        }
      }
      
      // Display spawn time for a multiplayer match.
      if ((player == null || !player.gameObject.activeSelf) && PhotonNetwork.connected)
      {
        for (int i = lobbyPlayers.Count - 1; i >= 0; i--)
        {
          if(lobbyPlayers[i] != null && lobbyPlayers[i].photonView.isMine){
            // Display
            float extraMath = 2.0f;
            if (!gameStart)
            {
              if(_Hud.spawnTimeCounter != null){
                _Hud.spawnTimeCounter.text = Localization.Get("Waiting");
              }
            }
            else if (lobbyPlayers[i].GetSpawnTimer() + extraMath >= 0 && _Hud.spawnTimeCounter != null)
            {
              Color color = _Hud.spawnTimeCounter.color;
              color.a = 1f;
              _Hud.spawnTimeCounter.color = color;
              
              // Update the Spawn Counter
              _Hud.spawnTimeCounter.text = Localization.Get("Spawning") + " [7cfc00]" + (lobbyPlayers[i].GetSpawnTimer() + extraMath).ToString("F1") + "[-] " + Localization.Get("Seconds");
              
              // Setup and handle spacing changes.
              if(_Hud.notificationHandler.reposition)
              {
                _Hud.notificationHandler.RepositionActiveList();
              }

              _Hud.spawnTimeCounter.transform.parent.gameObject.SetActive(true); 
            }
          }
        }
      }
      // Hide the spawn time once the local player is alive online
      else if (PhotonNetwork.connected && player.photonView.isMine && _Hud.spawnTimeCounter != null && _Hud.spawnTimeCounter.color.a > 0f)
      {
        Color color = _Hud.spawnTimeCounter.color;
        color.a = 0f;
        _Hud.spawnTimeCounter.color = color;
        _Hud.spawnTimeCounter.transform.parent.gameObject.SetActive(false);
        _Hud.notificationHandler.NotificationDisabled();
      }
      // Singleplayer spawn time while the player is dead
      else if (player == null && !PhotonNetwork.connected)
      {
        float extraMath = 2.0f;
        for (int i = 0; i < botDummys.Count; i++)
        {
          if(botDummys[i].isPlayer){
            if (botDummys[i].spawnTimer + extraMath >= 0 && _Hud.spawnTimeCounter != null)
            {
              Color color = _Hud.spawnTimeCounter.color;
              color.a = 1f;
              _Hud.spawnTimeCounter.color = color;
              
              //Update the Spawn Counter
              _Hud.spawnTimeCounter.text = Localization.Get("Spawning") + " [7cfc00]" + (botDummys[i].spawnTimer + extraMath).ToString("F1") + "[-] " + Localization.Get("Seconds");
              _Hud.spawnTimeCounter.transform.parent.gameObject.SetActive(true); 
              
              // Setup and handle spacing changes.
              if(_Hud.notificationHandler.reposition)
              {
                _Hud.notificationHandler.RepositionActiveList();
              }
            }
          }
        }
      }
      // Client Side Singleplayer
      else if (player != null && !PhotonNetwork.connected)
      {
        if (_Hud.spawnTimeCounter != null && _Hud.spawnTimeCounter.color.a > 0f)
        {
          Color color = _Hud.spawnTimeCounter.color;
          color.a = 0f;
          _Hud.spawnTimeCounter.color = color;
          if(_Hud.notificationHandler.readyForUse)
          {
            _Hud.spawnTimeCounter.transform.parent.gameObject.SetActive(false);
          }
          _Hud.notificationHandler.NotificationDisabled();
        }
      }
      
      // Update the spectator
      SpectatorUpdate();
      
      // Handle the capture point / deathmatch win logic.
      if (teamBattle || kingOfTheHill)
      {
        CaptureUpdate();
      }
      else if (deathMatch)
      {
        DeathMatchWin();
      }
    
      // Logic for assigning blues/Reds to world spawns.
      // This happens if there is a new user added, or if the current user is not on the list
      // Multiplayer functionality all works together.
      if (teamBattle || kingOfTheHill)
      {
        // Const check every 3 seconds for lobby players.
        if (lobbyPlayerUpdateTimer <= 0f || (PhotonNetwork.connected && PhotonNetwork.room.playerCount != lobbyPlayers.Count))
        {
          UpdateLobbyPlayers();
          lobbyPlayerUpdateTimer += 3f;
          needToUpdateScores = true;
        }
        
        if ((PhotonNetwork.connected && lobbyPlayers != null && lobbyPlayers.Count >= minPlayers && 
          PhotonNetwork.isMasterClient && gameStart) || (!PhotonNetwork.connected && botDummys.Count != players.Count))
        {
          // This chunk is handled by the master client
          bool spawnpointsAreFree = false;
          
          List<Spawn> dummySpawns = new List<Spawn>();
          
          if(PhotonNetwork.connected)
          {
            bool m_balance = false;
            bool assignRed = true;
            redTeamCount = 0;
            blueTeamCount = 0;
            
            // Get the team counts that are up to date in the match
            for(int i = 0; i < players.Count; i++)
            {
              if(players[i].red)
                redTeamCount++;
              else if(!players[i].red)
                blueTeamCount++;
            }
            
            // Team balancing - Active when a team is 2 higher in the deficit.
            if(Mathf.Abs(redTeamCount - blueTeamCount) > 1 && players.Count == lobbyPlayers.Count)
            {
              balanceCounter = true;
            }
            else
            {
              balanceCounter = false;
              balance = false;
            }
            
            // Sorts so its fair on equal sides
            if(redTeamCount <= blueTeamCount)
            {
              assignRed = true;
            }
            else{
              assignRed = false;
            }
            
            // This timer is a balancing measure, when this happens the reamianing variables have been set to do balancing on both sides
            if(balanceTimer >= 15f)
            {
               balance = true;
              if(((redTeamCount == 0 || blueTeamCount == 0) && (redTeamCount > 1 || blueTeamCount > 1)) || Mathf.Abs(redTeamCount - blueTeamCount) > 1)
              {
                m_balance = true;
              }
            }
            
            // Only balance the number of players needed to make it even
            int balanceNum = Mathf.Abs(redTeamCount - blueTeamCount) / 2;
            
            // Balance game to an even status.
            if(m_balance)
            {
              int spawnIndex = 0;
              int loops = 0;
              
              // Spawn Balanced players.
              for(int i = 0; i < lobbyPlayers.Count; i++){
                
                // Find a free spot for this player
                do
                {
                  // Ensures the logic only runs on subsequent loops
                  if(loops != 0)
                  {
                    if(assignRed == true)
                    {
                      dummySpawns.Add(redSpawns[spawnIndex]);
                      redSpawns.RemoveAt(spawnIndex);
                    }
                    else if(assignRed == false)
                    {
                      dummySpawns.Add(blueSpawns[spawnIndex]);
                      blueSpawns.RemoveAt(spawnIndex);
                    }
                  }
                  
                  // Assign a random spot
                  if(assignRed == true)
                  {
                    // Don't spawn if there is no spawn
                    if(redSpawns.Count != 0)
                    {
                      spawnIndex = UnityEngine.Random.Range(0, redSpawns.Count);
                    }
                  }
                  else if(assignRed == false)
                  {
                    // Don't spawn if there is no spawn
                    if(blueSpawns.Count != 0)
                    {
                      spawnIndex = UnityEngine.Random.Range(0, blueSpawns.Count);
                    }
                  }
                  loops++;
                }
                while(assignRed == true ? redSpawns.Count != 0 && (redSpawns[spawnIndex].spawnerId != -1 || !IsEnemyFreeSpot(redSpawns[spawnIndex], spawnIndex))
                  : blueSpawns.Count != 0 && (blueSpawns[spawnIndex].spawnerId != -1 || !IsEnemyFreeSpot(blueSpawns[spawnIndex], spawnIndex)));
                
                // While the number of balanced spots since game start has not completed, assign the list available spots of one side to the other each loop
                if(i < balanceNum)
                {
                  // RPC call to see the newly assigned players team and spawn position
                  lobbyPlayers[i].photonView.RPC("SetTeam", PhotonTargets.All, assignRed);
                  lobbyPlayers[i].photonView.RPC("SetSpawnPoint", PhotonTargets.All, assignRed == true ? redSpawns[spawnIndex].gameObject.transform.position : 
                    blueSpawns[spawnIndex].gameObject.transform.position,
                  assignRed == true ? redSpawns[spawnIndex].gameObject.transform.rotation :
                  blueSpawns[spawnIndex].gameObject.transform.rotation);
                  
                  // Give the balanced player a spawn timer, update the count balance, lock down the spawn to this player for 2 seconds.
                  if(assignRed == true)
                  {
                    redSpawns[spawnIndex].SpawnResetTimer = (2f);
                    redSpawns[spawnIndex].spawnerId = lobbyPlayers[i].photonView.viewID;
                    redTeamCount++;
                    blueTeamCount--;
                  }
                  else
                  {
                    blueSpawns[spawnIndex].SpawnResetTimer = (2f);
                    blueSpawns[spawnIndex].spawnerId = lobbyPlayers[i].photonView.viewID;
                    blueTeamCount++;
                    redTeamCount--;
                  }
                  spawnpointsAreFree = true;
                  balanceSpawn = true;
                  m_balanceSpawn = balanceSpawn;
                  _Hud.balanceText.enabled = m_balanceSpawn;
                  
                  // if it is time to end this cycle, invert the spawning behavior to balance all the player counts
                  if(i == (balanceNum - 1))
                  {
                    assignRed = !assignRed;
                  }
                }
                else
                {
                  // No Unbalanced spawns as they may have already been balanced
                  lobbyPlayers[i].photonView.RPC("SetSpawnPoint", PhotonTargets.All, lobbyPlayers[i].GetTeam() == true ? redSpawns[spawnIndex].gameObject.transform.position : 
                  blueSpawns[spawnIndex].gameObject.transform.position,
                  lobbyPlayers[i].GetTeam() == true ? redSpawns[spawnIndex].gameObject.transform.rotation :
                  blueSpawns[spawnIndex].gameObject.transform.rotation);
                  
                  if(assignRed == true)
                  {
                    redSpawns[spawnIndex].SpawnResetTimer = (2f);
                    redSpawns[spawnIndex].spawnerId = lobbyPlayers[i].photonView.viewID;
                  }
                  else
                  {
                    blueSpawns[spawnIndex].SpawnResetTimer = (2f);
                    blueSpawns[spawnIndex].spawnerId = lobbyPlayers[i].photonView.viewID;
                  }
                  spawnpointsAreFree = true;
                  balanceSpawn = true;
                  m_balanceSpawn = balanceSpawn;
                }
                
                // Revert the spawn list back to its original state
                if((lobbyPlayers[i].GetTeamAssigned() && lobbyPlayers[i].GetTeam() == true) || assignRed == true)
                {
                  for(int k = dummySpawns.Count - 1; k >= 0; k--)
                  {
                    redSpawns.Add(dummySpawns[k]);
                    dummySpawns.RemoveAt(k);
                  }
                }
                else if((lobbyPlayers[i].GetTeamAssigned() && lobbyPlayers[i].GetTeam() == false) || assignRed == false)
                {
                  for(int k = dummySpawns.Count - 1; k >= 0; k--)
                  {
                    blueSpawns.Add(dummySpawns[k]);
                    dummySpawns.RemoveAt(k);
                  }
                }
              }
              // Functionality completed, balancing complete, swap booleans and reset timers
              m_balance = balance = false;
              balanceCounter = m_balance;
              balanceTimer = 0.0f;
            }
            // Regular spawning
            else
            {
              // For each lobby player in the lobbyPlayer list...
              for(int i = 0; i < lobbyPlayers.Count; i++)
              {
                // Available to spawn
                if(lobbyPlayers[i].GetSpawnPoint() == Vector3.zero && lobbyPlayers[i].GetSpawnTimer() <= 0f)
                {
                  // If red has no more players than blue, or the player is already on red...
                  if(redTeamCount <= blueTeamCount || (!balance && lobbyPlayers[i].GetTeamAssigned() && lobbyPlayers[i].GetTeam() == true))
                  {
                    // ...give this player the red team.
                    assignRed = true;
                  }
                  // If red is greater than blue+1, or the player is already on blue...
                  if((blueTeamCount < (redTeamCount - 1)) || (!balance && lobbyPlayers[i].GetTeamAssigned() && lobbyPlayers[i].GetTeam() == false))
                  {
                    // ...give this player the blue team.
                    assignRed = false;
                  }
                  
                  if(balanceNum == 0){
                    balance = false;
                    balanceCounter = false;
                    balanceTimer = 0.0f;
                  }
                  
                  int spawnIndex = 0;
                  int loops = 0;
                  do
                  {
                    // Assigns the dummySpawn to the other appropriate list
                    if(loops != 0)
                    {
                      if(assignRed == true)
                      {
                        dummySpawns.Add(redSpawns[spawnIndex]);
                        redSpawns.RemoveAt(spawnIndex);
                      }
                      else if(assignRed == false)
                      {
                        dummySpawns.Add(blueSpawns[spawnIndex]);
                        blueSpawns.RemoveAt(spawnIndex);
                      }
                    }
                    
                    // Assign a random spot (only the appropriate team spawn list can be spawned in)
                    if(assignRed == true)
                    {
                      if(redSpawns.Count != 0)
                      {
                        spawnIndex = UnityEngine.Random.Range(0, redSpawns.Count);
                      }
                    }
                    else if(assignRed == false)
                    {
                      if(blueSpawns.Count != 0)
                      {
                        spawnIndex = UnityEngine.Random.Range(0, blueSpawns.Count);
                      }
                    }
                    
                    loops++;
                  }
                  while(assignRed == true ? redSpawns.Count != 0 && (redSpawns[spawnIndex].spawnerId != -1 || !IsEnemyFreeSpot(redSpawns[spawnIndex], spawnIndex))
                    : blueSpawns.Count != 0 && (blueSpawns[spawnIndex].spawnerId != -1 || !IsEnemyFreeSpot(blueSpawns[spawnIndex], spawnIndex)));
                  
                  // Used for blance if a new player joins and already has a team, but --balanceNum is still allowed to be used since they were not in
                  // the 1st or 2nd phase of spawn logic.
                  if(balance && balanceNum > 0 && lobbyPlayers[i].GetTeam() != assignRed)
                  {
                    lobbyPlayers[i].photonView.RPC("SetTeam", PhotonTargets.All, assignRed);
                    lobbyPlayers[i].photonView.RPC("SetSpawnPoint", PhotonTargets.All, assignRed == true ? redSpawns[spawnIndex].gameObject.transform.position : 
                      blueSpawns[spawnIndex].gameObject.transform.position,
                    assignRed == true ? redSpawns[spawnIndex].gameObject.transform.rotation :
                    blueSpawns[spawnIndex].gameObject.transform.rotation);
                    
                    if(assignRed == true)
                    {
                      redSpawns[spawnIndex].SpawnResetTimer = (2f);
                      redSpawns[spawnIndex].spawnerId = lobbyPlayers[i].photonView.viewID;
                      redTeamCount++;
                      blueTeamCount--;
                    }
                    else
                    {
                      blueSpawns[spawnIndex].SpawnResetTimer = (2f);
                      blueSpawns[spawnIndex].spawnerId = lobbyPlayers[i].photonView.viewID;
                      blueTeamCount++;
                      redTeamCount--;
                    }
                    balanceNum--;
                    spawnpointsAreFree = true;
                  }
                  // Set the team and use a free spot of that team
                  else if((!lobbyPlayers[i].GetTeamAssigned() && assignRed == true) ? redSpawns.Count != 0 : blueSpawns.Count != 0)
                  {
                    lobbyPlayers[i].photonView.RPC("SetTeam", PhotonTargets.All, assignRed);
                    lobbyPlayers[i].photonView.RPC("SetSpawnPoint", PhotonTargets.All, assignRed == true ? redSpawns[spawnIndex].gameObject.transform.position : 
                      blueSpawns[spawnIndex].gameObject.transform.position,
                    assignRed == true ? redSpawns[spawnIndex].gameObject.transform.rotation :
                    blueSpawns[spawnIndex].gameObject.transform.rotation);
                    
                    // Ensures a 2 second lock down for this spawn point.
                    if(assignRed == true)
                    {
                      redSpawns[spawnIndex].SpawnResetTimer = (2f);
                      redSpawns[spawnIndex].spawnerId = lobbyPlayers[i].photonView.viewID;
                    }
                    else
                    {
                      blueSpawns[spawnIndex].SpawnResetTimer = (2f);
                      blueSpawns[spawnIndex].spawnerId = lobbyPlayers[i].photonView.viewID;
                    }
                    spawnpointsAreFree = true;
                  }
                  // The team is assigned, use an open team spawn
                  else if((lobbyPlayers[i].GetTeamAssigned() && assignRed == true) ? redSpawns.Count != 0 : blueSpawns.Count != 0)
                  {
                    lobbyPlayers[i].photonView.RPC("SetSpawnPoint", PhotonTargets.All, lobbyPlayers[i].GetTeam() == true ? redSpawns[spawnIndex].gameObject.transform.position : 
                      blueSpawns[spawnIndex].gameObject.transform.position,
                    lobbyPlayers[i].GetTeam() == true ? redSpawns[spawnIndex].gameObject.transform.rotation :
                    blueSpawns[spawnIndex].gameObject.transform.rotation);
                    
                    if(lobbyPlayers[i].GetTeam() == true)
                    {
                      redSpawns[spawnIndex].SpawnResetTimer = (2f);
                      redSpawns[spawnIndex].spawnerId = lobbyPlayers[i].photonView.viewID;
                    }
                    else
                    {
                      blueSpawns[spawnIndex].SpawnResetTimer = (2f);
                      blueSpawns[spawnIndex].spawnerId = lobbyPlayers[i].photonView.viewID;
                    }
                    spawnpointsAreFree = true;
                  }
                  
                  // Adding the dummy spawns back to the main list
                  if((lobbyPlayers[i].GetTeamAssigned() && lobbyPlayers[i].GetTeam() == true) || assignRed == true)
                  {
                    for(int k = dummySpawns.Count - 1; k >= 0; k--)
                    {
                      redSpawns.Add(dummySpawns[k]);
                      dummySpawns.RemoveAt(k);
                    }
                  }
                  else if((lobbyPlayers[i].GetTeamAssigned() && lobbyPlayers[i].GetTeam() == false) || assignRed == false)
                  {
                    for(int k = dummySpawns.Count - 1; k >= 0; k--)
                    {
                      blueSpawns.Add(dummySpawns[k]);
                      dummySpawns.RemoveAt(k);
                    }
                  }
                }
              }
            }
            // Setup the Scoring now that processing is finished.
            redPlayerCount = redTeamCount;
            bluePlayerCount = blueTeamCount;
          }
          // per BotDummy, checks for valid bots and spawns them in.
          else
          {
            // For ALL the bots in the bots list...
            for(int i = 0; i < botDummys.Count; i++)
            {
              if(botDummys[i].spawnPoint == Vector3.zero && botDummys[i].spawnTimer <= 0f && !botDummys[i].spawning)
              {
                // Assign a random spot
                int saveIndex = 0;
                int loops = 0;
                // Find a free spawn of the bot's team
                if(botDummys[i].teamSet == true && botDummys[i].red == true)
                {
                  do{
                    // if in the second pass of randomness select, clear the rejected spawner and replace it with a valid spawner
                    if(loops != 0)
                    {
                      dummySpawns.Add(redSpawns[saveIndex]);
                      redSpawns.RemoveAt(saveIndex);
                    }
                    if(redSpawns.Count != 0)
                    {
                      saveIndex = UnityEngine.Random.Range(0, redSpawns.Count);
                    }
                    loops++;
                  }while(redSpawns.Count != 0 && (redSpawns[saveIndex].spawnerId != -1 || !IsEnemyFreeSpot(redSpawns[saveIndex], saveIndex)));
                }
                else if(botDummys[i].teamSet == true && botDummys[i].red == false)
                {
                  do{
                    // if in the second pass of randomness select, clear the rejected spawner and replace it with a valid spawner
                    if(loops != 0)
                    {
                      dummySpawns.Add(blueSpawns[saveIndex]);
                      blueSpawns.RemoveAt(saveIndex);
                    }
                    if(blueSpawns.Count != 0)
                    {
                      saveIndex = UnityEngine.Random.Range(0, blueSpawns.Count);
                    }
                    loops++;
                  }while(blueSpawns.Count != 0 && (blueSpawns[saveIndex].spawnerId != -1 || !IsEnemyFreeSpot(blueSpawns[saveIndex], saveIndex)));
                }
                
                // Spawn the enemy here
                if(botDummys[i].red == true && botDummys[i].teamSet == true && redSpawns.Count != 0)
                {
                  botDummys[i].spawnPoint = redSpawns[saveIndex].gameObject.transform.position;
                  botDummys[i].spawnRotation = redSpawns[saveIndex].gameObject.transform.rotation;
                  redSpawns[saveIndex].SpawnResetTimer = (2f);
                  redSpawns[saveIndex].spawnerId = botDummys[i].singlePlayerId;
                  spawnpointsAreFree = true;
                }
                else if(botDummys[i].red == false && botDummys[i].teamSet == true && blueSpawns.Count != 0)
                {
                  botDummys[i].spawnPoint = blueSpawns[saveIndex].gameObject.transform.position;
                  botDummys[i].spawnRotation = blueSpawns[saveIndex].gameObject.transform.rotation;
                  blueSpawns[saveIndex].SpawnResetTimer = (2f);
                  blueSpawns[saveIndex].spawnerId = botDummys[i].singlePlayerId;
                  spawnpointsAreFree = true;
                }
                
                // Adding the dummy spawns back to the main list
                if(botDummys[i].teamSet == true && botDummys[i].red == true)
                {
                  for(int k = dummySpawns.Count - 1; k >= 0; k--)
                  {
                    redSpawns.Add(dummySpawns[k]);
                    dummySpawns.RemoveAt(k);
                  }
                }
                else if(botDummys[i].teamSet == true && botDummys[i].red == false)
                {
                  for(int k = dummySpawns.Count - 1; k >= 0; k--)
                  {
                    blueSpawns.Add(dummySpawns[k]);
                    dummySpawns.RemoveAt(k);
                  }
                }

              }
            }
            redPlayerCount = 6;
            bluePlayerCount = 6;
          }
  
          // if a spawnpoint is free
          if (spawnpointsAreFree)
          {
            // Multiplayer
            if (PhotonNetwork.connected)
            {
              // Sends LocalPlayer and bot spawn RPC
              photonView.RPC("SpawnPlayer", PhotonTargets.All, balanceSpawn);
            }
            // Singleplayer
            else
            {
              SpawnBot();
            }
          }
        }
      }
      else if (deathMatch)
      {
        // Const check every 3 seconds for lobby players.
        if (lobbyPlayerUpdateTimer <= 0f || (PhotonNetwork.connected && PhotonNetwork.room.playerCount != lobbyPlayers.Count))
        {
          UpdateLobbyPlayers();
          lobbyPlayerUpdateTimer += 3f;
          needToUpdateScores = true;
        }
        
        // Reserve deathmatch spawn zones
        if ((PhotonNetwork.connected && lobbyPlayers != null && lobbyPlayers.Count >= minPlayers && PhotonNetwork.isMasterClient && redSpawns.Count > 0 && gameStart) || (!PhotonNetwork.connected && botDummys.Count != players.Count && redSpawns.Count > 0))
        {
          // For each in the lobby player list
          if (PhotonNetwork.connected)
          {
            for (int i = 0; i < lobbyPlayers.Count; i++)
            {
              bool foundOne = false;
              List<Spawn> dummySpawns = new List<Spawn>();
              // The lobby Player doesn't have a spawn point
              if (lobbyPlayers[i].GetSpawnPoint() == Vector3.zero && redSpawns.Count > 0 && lobbyPlayers[i].GetSpawnTimer() <= 0f)
              {
                for (int j = redSpawns.Count - 1; j >= 0; j--)
                {
                  // Loop through the spawn list to check if the list has any spawns that are not reserved at all, and lock down those spawns to that player
                  if(!IsEnemyFreeSpot(redSpawns[j], j))
                  {
                    // Let a little of the movement occur
                    continue;
                  }
                
                  if(!foundOne && redSpawns[j].spawnerId == lobbyPlayers[i].photonView.viewID)
                  {
                    // Just until a proper team balancing is developed
                    if(!lobbyPlayers[i].GetTeamAssigned())
                    {
                      lobbyPlayers[i].photonView.RPC("SetTeam", PhotonTargets.All, true);
                    }
                    
                    // Lock this player out of spawns
                    lobbyPlayers[i].photonView.RPC("SetSpawnPoint", PhotonTargets.All, redSpawns[j].gameObject.transform.position, 
                      redSpawns[j].gameObject.transform.rotation);
                    redSpawns[j].SpawnResetTimer = 15f;
                    redSpawns[j].spawnerId = -1;
                    blueSpawns.Add(redSpawns[j]);
                    redSpawns.RemoveAt(j);
                    someOneSpawned = true;
                    break;
                  }
                  else if(!foundOne && redSpawns[j].spawnerId == -1)
                  {
                    dummySpawns.Add(redSpawns[j]);
                    redSpawns.RemoveAt(j);
                  }
                  
                  // End of the list is not active, no more free team flags for this person to spawn on, kill it
                  if(!foundOne && j == 0)
                  {
                    foundOne = true;
                  }
                }
                // Same logic as above without any checks for other players in the vicinity.
                if(foundOne && dummySpawns.Count > 0)
                {
                  if(!lobbyPlayers[i].GetTeamAssigned())
                  {
                    lobbyPlayers[i].photonView.RPC("SetTeam", PhotonTargets.All, true);
                  }
                  
                  // Random Spawn Location of Team switch
                  int rand = UnityEngine.Random.Range(0, dummySpawns.Count);
                  
                  lobbyPlayers[i].photonView.RPC("SetSpawnPoint", PhotonTargets.All, dummySpawns[rand].gameObject.transform.position, 
                      dummySpawns[rand].gameObject.transform.rotation);
                  dummySpawns[rand].SpawnResetTimer = 15f;
                  dummySpawns[rand].spawnerId = -1;
                  blueSpawns.Add(dummySpawns[rand]);
                  dummySpawns.RemoveAt(rand);
                  someOneSpawned = true;
                }
                // revert the dummySpawns back to what they were
                if(dummySpawns.Count > 0)
                {
                  for(int k = dummySpawns.Count - 1; k >= 0; k--)
                  {
                    redSpawns.Add(dummySpawns[k]);
                    dummySpawns.RemoveAt(k);
                  }
                }
              }
            }
          }
          // Singleplayer Version
          else
          {
            // For Each BotDummy in the list of BotDummy...
            for (int i = 0; i < botDummys.Count; i++)
            {
              bool foundOne = false;
              List<Spawn> dummySpawns = new List<Spawn>();
              // The lobby Player doesn't have a spawn point
              if (botDummys[i].spawnPoint == Vector3.zero && redSpawns.Count > 0 && botDummys[i].spawnTimer <= 0f)
              {
                for (int j = redSpawns.Count - 1; j >= 0; j--)
                {
                  // Loop through the spawn list to check if the list has any spawns that are not reserved at all, and lock down those spawns to that player
                  if(!IsEnemyFreeSpot(redSpawns[j], j))
                  {
                    // Let a little of the movement occur
                    continue;
                  }
                
                  if(!foundOne && redSpawns[j].spawnerId == botDummys[i].singlePlayerId)
                  {
                    botDummys[i].red = true;
                    // if id is equal, spawnhere
                    botDummys[i].spawnPoint = redSpawns[j].gameObject.transform.position;
                    botDummys[i].spawnRotation = redSpawns[j].gameObject.transform.rotation;
                  
                    // spawn reservations happens again to ensure its always a top priority player.
                    redSpawns[j].SpawnResetTimer = 15f;
                    redSpawns[j].spawnerId = -1;
                    blueSpawns.Add(redSpawns[j]);
                    redSpawns.RemoveAt(j);
                    someOneSpawned = true;
                    
                    break;
                  }
                  else if(!foundOne && redSpawns[j].spawnerId == -1)
                  {
                    // Assign a good spawner to the new player.
                    dummySpawns.Add(redSpawns[j]);
                    redSpawns.RemoveAt(j);
                  }
                  
                  // End of the list is not active, no more free team flags for this person to spawn on, kill it
                  if(!foundOne && j == 0)
                  {
                    foundOne = true;
                  }
                }
                // Same logic as above without any checks for other players in the vicinity.
                if(foundOne && dummySpawns.Count > 0)
                {
                  botDummys[i].red = true;
                  
                  // Random Spawn Assignment
                  int rand = UnityEngine.Random.Range(0, dummySpawns.Count);
                  
                  // if id is equal, spawnhere
                  botDummys[i].spawnPoint = dummySpawns[rand].gameObject.transform.position;
                  botDummys[i].spawnRotation = dummySpawns[rand].gameObject.transform.rotation;
                  
                  // spawn reservations happens again to ensure its always a top priority player.
                  dummySpawns[rand].SpawnResetTimer = 15f;
                  dummySpawns[rand].spawnerId = -1;
                  blueSpawns.Add(dummySpawns[rand]);
                  dummySpawns.RemoveAt(rand);
                  someOneSpawned = true;
  
                }
                // revert the dummySpawns back to what they were
                if(dummySpawns.Count > 0)
                {
                  for(int j = dummySpawns.Count - 1; j >= 0; j--)
                  {
                    redSpawns.Add(dummySpawns[j]);
                    dummySpawns.RemoveAt(j);
                  }
                }
              }
            }
          }
        
          // if a spawnpoint was chosen
          if (someOneSpawned)
          {
            // sort blue spawns in order of spawn time.
            blueSpawns.Sort(delegate(Spawn x, Spawn y) {
              return x.SpawnResetTimer.CompareTo(y.SpawnResetTimer);
            });
            someOneSpawned = false;
            
            if (PhotonNetwork.connected)
            {
              photonView.RPC("SpawnPlayer", PhotonTargets.All, false);
            }
            else
            {
              SpawnBot();
            }
          }
        }
      }
      
      if (PhotonNetwork.connected)
      {
        playersCount = PhotonNetwork.room.playerCount;
      }
      
      Log(new object[] { "Errors:", errors });
      
      // Game round timer
      if (roundStarted)
      {
        if (PhotonNetwork.connected && PhotonNetwork.isMasterClient || !PhotonNetwork.connected)
        {
          // Timers accumulate per second from a preset round time value.
          if((PhotonNetwork.connected && lobbyPlayers.Count > 1) || !PhotonNetwork.connected)
          {
            timeSinceRoundStart += Time.deltaTime;
          }
          
          // Sets up the first reset for the point liberation because a new person can join the match during the first stage
          if (kingOfTheHill && !kothReset && players.Count > 1)
          {
            ResetPlayers();
            kothReset = true;
          }
        }
      }

      // Time of play counter
      if (roundStarted && (PhotonNetwork.connected && lobbyPlayers.Count > 1) || !PhotonNetwork.connected)
        playTime += Time.deltaTime;
    }
    #endregion
  }
  
  
  // Checks to see if an enemy or a teammate is around a spawn point
  // Used For spawning
  private bool IsEnemyFreeSpot(Spawn redSpawn, int spawnIndex)
  {
    bool returnControl = true;
    
    // Distance check, just for the players not all other shared objects to provide more of a local feel for this functioanlity
    for(int i = players.Count - 1; i >= 0; i--)
    {
      // Distance checker for a spawn spot is valid, if a player is within X distance, that spawn point is not valid.
      if((redSpawn.transform.position - players[i].position).sqrMagnitude < 100f || ((teamBattle || kingOfTheHill) && redSpawn.SpawnResetTimer > 0f))
      {
        // Try to eliminate a flicking on and off of flags on DeathMatch time...
        if(deathMatch)
        {
          redSpawn.SpawnResetTimer = 5f;
          blueSpawns.Add(redSpawn);
          redSpawns.RemoveAt(spawnIndex);
        }
        else if(teamBattle || kingOfTheHill)
        {
          redSpawn.SpawnResetTimer = 2f;
        }
        redSpawn.spawnerId = -1;
        returnControl = false;
        break;
      }
    }
    
    return returnControl;
  }
  
  // Rebuilds the player list from the players in the scene.
  public void PopulatePlayerList()
  {
    players.Clear();
    Player[] playerObjects = (Player[]) FindObjectsOfType(typeof(Player));
    for (int i = playerObjects.Length - 1; i >= 0; i--)
    {
      players.Add(playerObjects[i]);
    }
  }
  
  // Checks if spectator mode is on, passed out to other scripts that don't have access to the game object reference
  public bool GetSpectatorMode()
  {
    return spectatorModeOn;
  }
  
  // Used for multiplayer only, also ensures Balance (bool - is for balancing allies, false allows the script to proceed for all non balanced allies who just joined after balancing), - it is always false in KotH
  [RPC]
  private void SpawnPlayer(bool m_balance)
  {
    if (teamBattle || kingOfTheHill)
    {
      StartCoroutine(AddMethod(2f, () =>
      {
        // If the player's lobby the correct team and have a spot to spawn, spawn... spawning locks the spot for example.
        for (int i = lobbyPlayers.Count - 1; i >= 0; i--)
        {
          // Balance Respawning behavior
          if(m_balance == true)
          {
            balanceSpawn = false;
            
            // Basic Spawn Behavoir
            if(!lobbyPlayers[i].GetTankCreated() && lobbyPlayers[i] != null && lobbyPlayers[i].photonView.isMine)
            {
              GameObject tmpPlayer = PhotonNetwork.Instantiate(playerPrefab.name, lobbyPlayers[i].GetSpawnPoint(), lobbyPlayers[i].GetSpawnRotation(), 0);
              
              lobbyPlayers[i].TankCreated();
              player = tmpPlayer.GetComponent<Player>();
              
              if (lobbyPlayers[i].GetTeam() == true)
              {
                player.red = true;
              }
              else
              {
                player.red = false;
              }
            }
            // The tank already exists, reactivate it.
            else if (lobbyPlayers[i] != null && lobbyPlayers[i].photonView.isMine)
            {
              photonView.RPC("ActivatePlayer", PhotonTargets.All, lobbyPlayers[i].photonView.ownerId, lobbyPlayers[i].GetSpawnPoint(), lobbyPlayers[i].GetSpawnRotation());
            }
            
            // This is important, it determines that the game has at least started and when you can get spawn scores, that the game count has actually started.
            if(PhotonNetwork.isMasterClient)
            {
              roundStarted = true;
            }
          }
          
          // Not balacing and its time to spawn.
          else if(lobbyPlayers[i] != null && lobbyPlayers[i].photonView.isMine && lobbyPlayers[i].GetSpawnPoint() != Vector3.zero && lobbyPlayers[i].GetSpawnTimer() <= 0f){
            
            int duplicateFound = -1;
            
            // If this player already exists in the game, don't spawn another one - (Multiple kills and deaths occur)
            for(int j = players.Count - 1; j >= 0; j--)
            {
              if(players[j].photonView.isMine && players[j].gameObject.activeSelf)
              {
                duplicateFound = j;
              }
            }
            
            if(duplicateFound == -1)
            {
              if(!lobbyPlayers[i].GetTankCreated())
              {
                GameObject tmpPlayer = PhotonNetwork.Instantiate(playerPrefab.name, lobbyPlayers[i].GetSpawnPoint(), lobbyPlayers[i].GetSpawnRotation(), 0);
                
                lobbyPlayers[i].TankCreated();
                player = tmpPlayer.GetComponent<Player>();
                
                if (lobbyPlayers[i].GetTeam() == true)
                {
                  player.red = true; 
                }
                else
                {
                  player.red = false;
               }
              }
              else
              {
                photonView.RPC("ActivatePlayer", PhotonTargets.All, lobbyPlayers[i].photonView.ownerId, lobbyPlayers[i].GetSpawnPoint(), lobbyPlayers[i].GetSpawnRotation());
              }

              // This is important, it determines that the game has at least started and when you can get spawn scores, that the game count has actually started.
              if(PhotonNetwork.isMasterClient)
              {
                roundStarted = true;
              }
            }
          }
        }
      }));
    }
    else if(deathMatch)
    {
      StartCoroutine(AddMethod(2f, () =>
      {
        for (int i = lobbyPlayers.Count - 1; i >= 0; i--)
        {
          // If the player's lobby the correct team and has a spot to spawn, spawn... spawning locks the spot for example.
          if(lobbyPlayers[i] != null && lobbyPlayers[i].photonView.isMine && lobbyPlayers[i].GetSpawnPoint() != Vector3.zero && lobbyPlayers[i].GetSpawnTimer() <= 0f){
            
            int duplicateFound = -1;
            
            // If this player already exists in the game, don't spawn another one - (Multiple kills and deaths occur)
            for(int j = players.Count - 1; j >= 0; j--)
            {
              if(players[j].photonView.isMine && players[j].gameObject.activeSelf)
              {
                duplicateFound = j;
              }
            }
            
            if(duplicateFound == -1)
            {
              if(!lobbyPlayers[i].GetTankCreated())
              {
                GameObject tmpPlayer = PhotonNetwork.Instantiate(playerPrefab.name, lobbyPlayers[i].GetSpawnPoint(), lobbyPlayers[i].GetSpawnRotation(), 0);
                
                lobbyPlayers[i].TankCreated();
                player = tmpPlayer.GetComponent<Player>();
                  
                // Deathmatch gives free games of RED to all players
                player.red = true;
              }
              else
              {
                photonView.RPC("ActivatePlayer", PhotonTargets.All, lobbyPlayers[i].photonView.ownerId, lobbyPlayers[i].GetSpawnPoint(), lobbyPlayers[i].GetSpawnRotation());
              }

              // This is important, it determines that the game has at least started and when you can get spawn scores, that the game count has actually started.
              if(PhotonNetwork.isMasterClient)
              {
                roundStarted = true;
              }
            }
          }
        }
      }));
    }
  }
  
  // Singleplayer spawning behavior
  private void SpawnBot()
  {
    // Count the number of enabled players in the match
    int enabledPlayers = 0;
    for(int i = 0; i < players.Count; i++)
    {
      if(players[i].enabled)
      {
        enabledPlayers++;
      }
    }
    
    // Spawn bots if game type is not DM
    if((teamBattle || kingOfTheHill) && enabledPlayers != playersCount)
    {
      StartCoroutine(AddMethod(2f, () =>
      {
        // Find valid bots to spawn
        for(int i = 0; i < botDummys.Count; i++)
        {
          // if this bot is valid for spawning do so...
          if(botDummys[i] != null && botDummys[i].spawnPoint != Vector3.zero && botDummys[i].spawnTimer <= 0f && !botDummys[i].spawning)
          {
            int playerPartOfTheMatch = -1;
            
            // Find the id the corresponds to the bot and ensure that its not already in the match, if it is, don't spawn in
            for(int j = players.Count - 1; j >= 0; j--)
            {
              if(players[j].singlePlayerID == botDummys[i].singlePlayerId && players[j].red == botDummys[i].red || botDummys[i].spawning)
              {
                playerPartOfTheMatch = j;
              }
            }
            
            if(playerPartOfTheMatch == -1)
            {
              nextTankModel = botDummys[i].modelName;
              
              if(botDummys[i].isPlayer)
              {
                playerFound = true;
              }
              Player tmpPlayer = (Player) Instantiate(playerPrefab, botDummys[i].spawnPoint, botDummys[i].spawnRotation);
              
              tmpPlayer.singlePlayerID = botDummys[i].singlePlayerId;
              if (!botDummys[i].isPlayer)
              {
                tmpPlayer.SetBotID(botDummys[i].singlePlayerId);
              }
              tmpPlayer.botName = botDummys[i].name;
              tmpPlayer.name = botDummys[i].name;
              tmpPlayer.SetPlayerName(tmpPlayer.name);
              
              tmpPlayer.red = botDummys[i].red;
              
              players.Add(tmpPlayer);
              if(!botDummys[i].isPlayer)
              {
                tmpPlayer.ConvertToBot();
              }
              
              // Prevents spawning the same player even when they are in the spawn load in process.
              botDummys[i].spawning = true;
              
              // Started time of round for somebody - Is pressente here because the game is started for some people because of this function being called.
              roundStarted = true;
            }
          }
        }
      }));
    }
    // DM Spawn bots
    else if(deathMatch && enabledPlayers != playersCount)
    {
      StartCoroutine(AddMethod(2f, () =>
      {
        // Find valid bots to spawn
        for(int i = 0; i < botDummys.Count; i++)
        {
          // if this bot is valid for spawning do so...
          if(botDummys[i] != null && botDummys[i].spawnPoint != Vector3.zero && botDummys[i].spawnTimer <= 0f && !botDummys[i].spawning)
          {
            int playerPartOfTheMatch = -1;
            
            // Find the id the corresponds to the bot and ensure that its not already in the match, if it is, don't spawn in
            for(int j = players.Count - 1; j >= 0; j--)
            {
              if(players[j].singlePlayerID == botDummys[i].singlePlayerId || botDummys[i].spawning)
              {
                playerPartOfTheMatch = j;
              }
            }
            
            if(playerPartOfTheMatch == -1)
            {
              nextTankModel = botDummys[i].modelName;
              
              if(botDummys[i].isPlayer)
              {
                playerFound = true;
              }
              Player tmpPlayer = (Player) Instantiate(playerPrefab, botDummys[i].spawnPoint, botDummys[i].spawnRotation);
              
              tmpPlayer.singlePlayerID = botDummys[i].singlePlayerId;
              if (!botDummys[i].isPlayer)
              {
                tmpPlayer.SetBotID(botDummys[i].singlePlayerId);
              }
              tmpPlayer.botName = botDummys[i].name;
              tmpPlayer.name = botDummys[i].name;
              tmpPlayer.SetPlayerName(tmpPlayer.name);
              
              tmpPlayer.red = botDummys[i].red;
              
              players.Add(tmpPlayer);
              if(!botDummys[i].isPlayer)
              {
                tmpPlayer.ConvertToBot();
              }
              
              // Prevents spawning the same player even when they are in the spawn load in process.
              botDummys[i].spawning = true;
              
              // Started time of round for somebody - Is pressente here because the game is started for some people because of this function being called.
              roundStarted = true;
            }
          }
        }
      }));
    }
  }
  
  // Called in Messages and anywhere the score panel needs to be updated
  // The timing of this has to be done really well.
  public void UpdateStats()
  {
    if (!needToUpdateScores)
    {
      needToUpdateScores = true;
    }
    else
    {
      needToUpdateScores = false;
    }

    // Update the hud labels
    _Hud.UpdateTeamScores(_Game.RedWinCount, _Game.BlueWinCount);
  }
  
  // Used For Messages, updates UpdateStats()
  public bool GetStatsUpdate()
  {
    return needToUpdateScores;
  }

  // Chat messages are not handled.
  public void AddChatMessage(string _playerName, int _team, string _text, bool _globalMessage)
  {
  }
  
  // Finds all the players and sets their spawn points and turns on activity
  [RPC]
  private void ActivatePlayer(int photonViewOwnerID, Vector3 position, Quaternion rotation)
  {
    for (int i = 0; i < players.Count; i++)
    {
      if (photonViewOwnerID == players[i].photonView.ownerId)
      {
        players[i].gameObject.SetActive(true);
        
        players[i].transform.position = position;
        players[i].transform.rotation = rotation;
        players[i].gameObject.GetComponent<Player>().ResetPlayerTank();
      }
    }
  }

  // Deactivates the players owned by the given owner.
  [RPC]
  private void DespawnPlayer(int photonViewOwnerID)
  {
    for (int i = 0; i < players.Count; i++)
    {
      if (players[i].photonView.ownerId == photonViewOwnerID)
      {
        players[i].gameObject.SetActive(false);
      }
    }
  }

  // Add projectiles to the Projectile Pool list to used for Scene recycling.
  public void AddProjectile(Ball projectile)
  {
    projectilePool.AddProjectile(projectile);
  }
  
  // Enables the projectile in the scene.
  // Was created to replace the weird overlapping issue of multiple projectiles on top of each other for multiple seconds after firing
  [RPC]
  public void EnableProjectile(Vector3 position, Quaternion rotation, float speed, float range, int photonViewID)
  {
    List<Ball> tmpProjectiles = projectilePool.GetProjectiles();
    for (int i = 0; i < tmpProjectiles.Count; i++)
    {
      if (tmpProjectiles[i] != null && tmpProjectiles[i].photonView != null && tmpProjectiles[i].photonView.viewID == photonViewID)
      {
        tmpProjectiles[i].gameObject.SetActive(true);
        projectilePool.ShootProjectile(position, rotation, speed, range, photonViewID);
      }
    }
  }
  
  // Allows teleportation of the tanks on the KotH gametype when a new person joins to normalize the playing experience.
  public void ResetPlayers()
  {

    if(PhotonNetwork.connected && PhotonNetwork.isMasterClient && kingOfTheHill)
    {
      for (int i = 0; i < lobbyPlayers.Count; i++)
      {
        photonView.RPC("ActivatePlayer", PhotonTargets.All, lobbyPlayers[i].photonView.ownerId, lobbyPlayers[i].GetSpawnPoint(), lobbyPlayers[i].GetSpawnRotation());
      }
      
      for(int i = 0; i < CapturePoints.Count; i++)
      {
        CapturePoints[i].ResetHealth();
      }
    }
  }
  
  // Cleans up the projectiles when a player leaves, the game continues.
  void OnPhotonPlayerDisconnected(PhotonPlayer otherPlayer)
  {
    projectilePool.CleanProjectileList();
  }
}
