/*
 * Holds one networked player's lobby and match state: team, spawn point, timers, score, and tank
 * data taken from the account, kept in sync by the Photon stream and RPCs. The owning client fills
 * tank type, tier and skin from the Account. The object survives level loads, so it carries over
 * from the lobby into the map that LoadGame opens. Each frame it finds the Game, counts the spawn
 * timer down once the match starts, and pushes the owner's kills and deaths to the Account. If
 * waiting time piles up, the owner closes the room.
 */
using UnityEngine;

public class LobbyPlayer : Photon.MonoBehaviour {
	
	public bool joinRed;
	public int spectatorCamera;
	public Vector3 spawnPoint;
	public Quaternion spawnRotation;
	public float spawnTimer;
	public float lastSpawnTimer;
	public float spawnCheckTimer;
	
	private int selectedSkinId;
	public int kills, deaths;
	public string userName;
	private string tankType;
	private int playerId;
	private double lastKillTime;
	private Game game;
	private Account ac;
	private bool teamAssigned;
	public bool tankCreated;
	public bool joinedGame;
	private int tier;
	
	/// <summary>
	/// Write and read order must match field by field; reordering a field or adding one on only one
	/// side breaks every later cast.
	/// </summary>
	void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
	{
		if (stream.isWriting)
		{
			stream.SendNext(kills);
			stream.SendNext(deaths);
			stream.SendNext(joinRed);
			stream.SendNext(userName);
			stream.SendNext(tankType);
			stream.SendNext(teamAssigned);
			stream.SendNext(joinedGame);
			stream.SendNext(tier);
			stream.SendNext(selectedSkinId);
			stream.SendNext(tankCreated);
		}
		else
		{
			kills = (int) stream.ReceiveNext();
			deaths = (int) stream.ReceiveNext();
			joinRed = (bool) stream.ReceiveNext();
			userName = (string) stream.ReceiveNext();
			tankType = (string) stream.ReceiveNext();
			teamAssigned = (bool) stream.ReceiveNext();
			joinedGame = (bool) stream.ReceiveNext();
			tier = (int) stream.ReceiveNext();
			selectedSkinId = (int) stream.ReceiveNext();
			tankCreated = (bool) stream.ReceiveNext();
		}
	}
	
	/// <summary>
	/// For the owner with no Game cached yet, marks it as joined and searches the newly loaded
	/// scene for a Game.
	/// </summary>
	void OnLevelWasLoaded()
	{
		if (photonView.isMine)
		{
			if (game == null)
			{
				joinedGame = true;
				game = (Game) FindObjectOfType(typeof(Game));
			}
		}
	}
	
	void Start () {
		
		selectedSkinId = 0;
		tier = 0;
		// Only the owner reads the local Account; other clients receive these values through the
		// stream.
		if (photonView.isMine)
		{
			game = (Game) FindObjectOfType(typeof(Game));
			ac = (Account) FindObjectOfType(typeof(Account));
			tankType = ac.tankType;
			tier = ac.GetTankTier();
			selectedSkinId = ac.skinId;
		}
		playerId = 0;
		joinedGame = false;
		userName = photonView.owner.name;
		kills = 0;
		deaths = 0;
		joinRed = false;
		teamAssigned = false;
		spectatorCamera = -1;
		spawnPoint = Vector3.zero;
		spawnRotation = Quaternion.identity;
		spawnTimer = 0f;
		lastSpawnTimer = 0f;
		spawnCheckTimer = 0f;
		// Keeps this object across scene changes, which LoadGame triggers.
		DontDestroyOnLoad(this);
		tankCreated = false;
		
		if (game != null)
		{
			joinedGame = true;
		}
	}
	
	void OnDestroy()
	{
	}
	
	void Update()
	{	
		if (game == null)
			game = (Game) FindObjectOfType(typeof(Game));
		
		// The countdown runs on every client's copy once the match has started.
		if (game != null)
		{
			// Start of the match is triggered elsewhere.
			// This only occurs on every LobbyPlayer. 
			if (game.gameStart == true)
			{
				spawnTimer-=Time.deltaTime;
			}
		}
		
		// Account-related stuff
		if (photonView.isMine)
		{
			// Tank type, tier and skin are copied only once, when the Account is first found.
			if (ac == null)
			{
				ac = (Account) FindObjectOfType(typeof(Account));
				tankType = ac.tankType;
				tier = ac.GetTankTier();
				selectedSkinId = ac.skinId;
			}
		}
			
		if (photonView.isMine && ac != null)
		{
			if (game != null)
			{
				ac.SetKills(kills);
				ac.SetDeaths(deaths);
				if (!joinedGame)
				{
					joinedGame = true;
				}
			}
		}
		
		if (game == null)
		{
			return;
		}
		
		// Accumulates seconds while the player is still waiting: either no tank and no match
		// start, or not yet joined.
		if ((!tankCreated && game.gameStart == false) || !joinedGame)
		{
			spawnCheckTimer+=Time.deltaTime;
		}
		
		// After ten seconds the owner closes the room locally, asks the master client to do the
		// same, then restarts the count.
		if (photonView.isMine && spawnCheckTimer >= 10)
		{
			if (!tankCreated || game.gameStart == false)
			{
				game.CloseRoom();
				photonView.RPC ("CloseRoom",PhotonTargets.MasterClient);
				spawnCheckTimer = 0f;
			}
		}
	}
	
	[RPC]
	public void SetTeam(bool joinRed)
	{
		this.joinRed = joinRed;
		teamAssigned = true;
	}
	
	[RPC]
	public void SetSpawnPoint(Vector3 position, Quaternion rotation)
	{
		spawnPoint = position;
		spawnRotation = rotation;
	}
	
	public Vector3 GetSpawnPoint()
	{
		return spawnPoint;
	}
	
	public Quaternion GetSpawnRotation()
	{
		return spawnRotation;
	}
	
	public void SetSpectatorCamera(int i)
	{
		spectatorCamera = i;
	}
	
	public bool GetTeam()
	{
		return joinRed;
	}
	
	public bool GetTeamAssigned()
	{
		return teamAssigned;
	}
	
	public int GetSpectatorCamera()
	{
		return spectatorCamera;
	}
	
	[RPC]
	public void SetSpawnTimer(float timer)
	{
		// lastSpawnTimer keeps the starting value while spawnTimer counts down from it.
		spawnTimer = timer;
		lastSpawnTimer = timer;
	}
	
	[RPC]
	public void AddKill(string userName, double killTime)
	{
		// Only the copy whose owner's name matches counts the kill, so a call that carries another
		// name changes nothing here.
		if (userName == photonView.owner.name)
		{
			kills++;
			if (game != null)
			{
				game.UpdateStats();
			}
			lastKillTime = killTime;
		}
	}
	
	[RPC]
	public void AddDeath(string name)
	{
		if (photonView.owner.name == name)
		{
			deaths++;
			if (game != null)
			{
				game.UpdateStats();
			}
		}
	}
	
	[RPC]
	public void AddChatMessage(string _playerName, int _team, string _text, bool _globalMessage)
	{
		game.AddChatMessage(_playerName, _team, _text, _globalMessage);
	}
	
	public string GetUserName()
	{
		return userName;
	}
	
	public int GetKills()
	{
		return kills;
	}
	
	public int GetDeaths()
	{
		return deaths;
	}
	
	public float GetSpawnTimer()
	{
		return spawnTimer;
	}
	
	public float GetLastSpawnTimer()
	{
		return lastSpawnTimer;
	}
	
	public string GetTankType()
	{
		return tankType;
	}
	
	public double GetLastKillTime()
	{
		return lastKillTime;
	}
	
	[RPC]
	public void LoadGame(string mapName)
	{
		// Pausing the Photon message queue before loading stops incoming messages from being
		// handled while the scene changes.
		if (photonView.isMine)
		{
			// Stop receiving client messages
			PhotonNetwork.isMessageQueueRunning = false;
			
			// Start loading the map
			Application.LoadLevel(mapName);
		}
	}
	
	[RPC]
	public void CloseRoom()
	{
		game.CloseRoom();
	}
	
	public void SetPlayerId(int id)
	{
		playerId = id;
	}
	
	public int GetPlayerId()
	{
		return playerId;
	}
	
	public int GetTier()
	{
		return tier;
	}
	
	public int GetSkinId()
	{
		return selectedSkinId;
	}
	
	public void TankCreated()
	{
		tankCreated = true;
	}
	
	public bool GetTankCreated()
	{
		return tankCreated;
	}
}
