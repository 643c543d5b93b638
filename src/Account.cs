using UnityEngine;
using System;
using System.Collections.Generic;
using System.Globalization;

/// <summary>
/// The player's account: session, money, tanks and friends as the account server keeps them, plus
/// the state the menu and the match hand to each other. One instance lives on the object that also
/// holds Server and is kept across scene loads.
/// </summary>
public class Account : MonoBehaviour
{
	public enum MatchResult { Victory, Defeat, Tie }

	private const string gameVersion = "1.0";

	private static Account instance = null;

	#region Variables
	// Read by Server.Awake, so it must be set before the object wakes up.
	public string accountServerAddress = string.Empty;

	public string sessionID = string.Empty;
	public string userName = string.Empty;
	public string password = string.Empty;
	public bool errorOccurred = false;

	public PanelManager panelManager;
	public GameObject currentErrorPopUp;
	private bool currentErrorHigherPriority = false;

	// Garage choice handed to the match.
	public string selectedTank = string.Empty;
	public string tankType = string.Empty;
	public int skinId = 0;
	public Material[] skins;
	public Material blackSkin;
	public Material greySkin;

	public bool singleplayer = true;
	private bool multiplayer = false;
	private bool loggedIn = false;
	private bool comingFromGame = false;
	private bool rewardScreen = false;
	private bool timedOut = false;
	private bool versionChecked = false;

	// Catalogue, class increments and the user's tanks. The lists are updated in place, so callers
	// holding them see new data and keep the same Tank objects.
	private List<Tank> allTanks = new List<Tank>();
	private List<Tank> userTanks = new List<Tank>();
	private List<UpgradeIncrements> increments = new List<UpgradeIncrements>();
	private bool tanksLoaded = false;
	private bool incrementsLoaded = false;
	private Transform tankHolder;
	private Transform userTankHolder;
	private Transform incrementHolder;

	private int money = 0;
	private int diamonds = 0;

	// Match results for the reward screen.
	public string gameMode = "DeathMatch";
	private MatchResult matchResult = MatchResult.Defeat;
	private int dmPlace = 0;
	private int kills = 0;
	private int deaths = 0;
	private float progress = 0f;
	private float playtime = 0f;
	private float gametime = 0f;

	// Friends as the last update from the server gave them.
	private List<Friend> friendList = new List<Friend>();
	private List<Friend> friendRequestList = new List<Friend>();
	private List<BaseNotification> notifications = new List<BaseNotification>();
	#endregion

	#region Events
	public event ActionRef<AccountFriendsUpdatedEvent> onFriendsUpdatedEvent;
	public event ActionRef<AccountFriendRequestResult> onAddFriendRequestResult;
	public event ActionRef<AccountFriendRequestResult> onBlockUserResult;
	public event ActionRef<AccountFriendRequestResult> onFavoriteFriendResult;
	public event ActionRef<AccountFriendRequestResult> onRemoveFriendResult;
	#endregion

	public static Account Instance
	{
		get
		{
			if (instance == null)
			{
				instance = (Account)FindObjectOfType(typeof(Account));
			}
			return instance;
		}
	}

	#region Basic Functions
	private void Awake()
	{
		// A scene that is loaded again brings its own Account; the first one stays.
		if (instance != null && instance != this)
		{
			Destroy(gameObject);
			return;
		}
		instance = this;
		DontDestroyOnLoad(gameObject);

		tankHolder = CreateHolder("TankCatalogue");
		userTankHolder = CreateHolder("UserTanks");
		incrementHolder = CreateHolder("ClassIncrements");
		FindPanelManager();
	}

	private void OnLevelWasLoaded(int level)
	{
		FindPanelManager();
	}

	private void Update()
	{
		if (panelManager == null)
		{
			FindPanelManager();
		}
	}

	private void FindPanelManager()
	{
		panelManager = (PanelManager)FindObjectOfType(typeof(PanelManager));
	}

	/// <summary>
	/// The data tanks sit under an inactive child, so they never update and are not found by
	/// FindObjectOfType.
	/// </summary>
	private Transform CreateHolder(string holderName)
	{
		GameObject go = new GameObject(holderName);
		go.transform.parent = transform;
		go.SetActive(false);
		return go.transform;
	}

	public static string GetGameVersion()
	{
		return gameVersion;
	}

	public bool GetVersionChecked()
	{
		return versionChecked;
	}

	/// <summary>
	/// True for a failed call: a transport error ("Error: ...") or an error text of the server.
	/// Every answer the server gives on success is a JSON object.
	/// </summary>
	public bool CheckError(string reply)
	{
		if (ParseReply(reply) != null)
		{
			return false;
		}
		errorOccurred = true;
		Debug.Log("Account: " + reply);
		return true;
	}
	#endregion

	#region State
	public void SetLoggedIn(bool state)
	{
		loggedIn = state;
		if (loggedIn)
		{
			UpdateFriends();
		}
		else
		{
			sessionID = string.Empty;
			userName = string.Empty;
			password = string.Empty;
			money = 0;
			diamonds = 0;
			ReadTankList(userTanks, userTankHolder, new List<object>());
			friendList.Clear();
			friendRequestList.Clear();
			notifications.Clear();
		}
	}

	public bool GetLoggedIn()
	{
		return loggedIn;
	}

	/// <summary>
	/// clearStats also forgets the last match.
	/// </summary>
	public void SetMultiplayer(bool clearStats)
	{
		multiplayer = true;
		singleplayer = false;
		if (clearStats)
		{
			matchResult = MatchResult.Defeat;
			dmPlace = 0;
			kills = 0;
			deaths = 0;
			progress = 0f;
			playtime = 0f;
			gametime = 0f;
		}
	}

	public bool GetMultiplayer()
	{
		return multiplayer;
	}

	public void SetSinglePlayer()
	{
		singleplayer = true;
		multiplayer = false;
	}

	public bool GetSinglePlayer()
	{
		return singleplayer;
	}

	public void SetComingFromGame(bool state)
	{
		comingFromGame = state;
	}

	public bool GetComingFromGame()
	{
		return comingFromGame;
	}

	public void SetRewardScreen(bool state)
	{
		rewardScreen = state;
	}

	public bool GetRewardScreen()
	{
		return rewardScreen;
	}

	public void SetTimedOut(bool state)
	{
		timedOut = state;
	}

	public bool GetTimedOut()
	{
		return timedOut;
	}

	public bool ConnectToPhotonNetwork(string password)
	{
		PhotonNetwork.playerName = userName;
		if (PhotonNetwork.connected)
		{
			return true;
		}
		return PhotonNetwork.ConnectUsingSettings(gameVersion);
	}
	#endregion

	#region Error PopUps
	/// <summary>
	/// Shows message in the error pop-up, or with a redirect address in the modal one, which opens
	/// that address. A pop-up of higher priority is not replaced by a lower one.
	/// </summary>
	public void CreateErrorPopUp(string message, string redirectUrl, bool higherPriority)
	{
		if (currentErrorPopUp != null)
		{
			if (currentErrorHigherPriority && !higherPriority)
			{
				return;
			}
			CloseErrorPopUp();
		}

		Transform parent = null;
		if (panelManager != null)
		{
			parent = (panelManager.NotificationCamera != null) ? panelManager.NotificationCamera.transform : panelManager.transform;
		}

		bool modal = !string.IsNullOrEmpty(redirectUrl);
		GameObject go = (GameObject)Instantiate(Resources.Load(modal ? "ModalErrorPopUp" : "ErrorPopUp"));
		UILabel label = go.GetComponentInChildren<UILabel>();
		if (label != null)
		{
			label.text = message;
		}

		currentErrorPopUp = go;
		currentErrorHigherPriority = higherPriority;

		if (modal)
		{
			ModalErrorScript modalScript = go.GetComponent<ModalErrorScript>();
			modalScript.redirectUrl = redirectUrl;
			modalScript.SetParentTransform(parent);
			modalScript.Init();
		}
		else
		{
			ErrorScript errorScript = go.GetComponent<ErrorScript>();
			errorScript.SetParentTransform(parent);
			errorScript.Init(higherPriority);
		}
	}

	public void CloseErrorPopUp()
	{
		if (currentErrorPopUp != null)
		{
			GameObject go = currentErrorPopUp;
			currentErrorPopUp = null;
			Destroy(go);
		}
		currentErrorHigherPriority = false;

		if (panelManager != null)
		{
			panelManager.ignoreUpdate = false;
			if (panelManager.UICamera != null)
			{
				panelManager.UICamera.enabled = true;
			}
		}
	}
	#endregion

	#region Tanks
	public void GetTanks()
	{
		BackendConnection.GetTanksAsync(delegate(string s)
		{
			if (!CheckError(s))
			{
				ReadTankList(allTanks, tankHolder, ParseReply(s)["tanks"] as List<object>);
				tanksLoaded = true;
			}
		});
	}

	public void GetClassIncrements()
	{
		BackendConnection.GetClassIncrementsAsync(delegate(string s)
		{
			if (!CheckError(s))
			{
				ReadIncrements(ParseReply(s)["increments"] as List<object>);
				incrementsLoaded = true;
			}
		});
	}

	public bool GetAllTanksLoaded()
	{
		return tanksLoaded && incrementsLoaded;
	}

	public List<Tank> GetTankInfo()
	{
		return allTanks;
	}

	public List<UpgradeIncrements> GetTankUpgradeIncrements()
	{
		return increments;
	}

	public void GetUserTanks()
	{
		if (sessionID == string.Empty)
		{
			return;
		}
		BackendConnection.GetUserTanksAsync(sessionID, delegate(string s)
		{
			if (!CheckError(s))
			{
				ReadUserData(s);
			}
		});
	}

	public List<Tank> GetUserTanksInfo()
	{
		return userTanks;
	}

	/// <summary>
	/// The user's copy of tank, or null when it is not owned; refresh reads the user's tanks from
	/// the server again.
	/// </summary>
	public Tank GetUserTank(Tank tank, bool refresh)
	{
		if (refresh)
		{
			GetUserTanks();
		}
		for (int i = 0; i < userTanks.Count; i++)
		{
			if (userTanks[i].TankName == tank.TankName)
			{
				return userTanks[i];
			}
		}
		return null;
	}

	public void SetTankName(string name)
	{
		selectedTank = name;
	}

	public string GetTankName()
	{
		return selectedTank;
	}

	public string GetTankType()
	{
		return tankType;
	}

	/// <summary>
	/// The single-player garage shows every tank at tier 3.
	/// </summary>
	public int GetTankTier()
	{
		if (singleplayer)
		{
			return 3;
		}
		for (int i = 0; i < allTanks.Count; i++)
		{
			if (allTanks[i].TankName == selectedTank)
			{
				return allTanks[i].Tier;
			}
		}
		return 0;
	}

	/// <summary>
	/// Reads what the server tells about the user: money, diamonds, tanks, whichever the reply holds.
	/// </summary>
	public void ReadUserData(string reply)
	{
		Dictionary<string, object> data = ParseReply(reply);
		if (data == null)
		{
			return;
		}
		bool cashChanged = false;
		if (data.ContainsKey("money"))
		{
			money = ToInt(data, "money");
			cashChanged = true;
		}
		if (data.ContainsKey("diamonds"))
		{
			diamonds = ToInt(data, "diamonds");
			cashChanged = true;
		}
		if (data.ContainsKey("tanks"))
		{
			ReadTankList(userTanks, userTankHolder, data["tanks"] as List<object>);
		}
		if (cashChanged && panelManager != null && panelManager.tankMenuPanel != null)
		{
			TankManager tankManager = panelManager.tankMenuPanel.GetComponent<TankManager>();
			if (tankManager != null && tankManager.goldLabel != null)
			{
				tankManager.UpdateCash();
			}
		}
	}

	/// <summary>
	/// Tanks are matched by name: known ones are updated, new ones made, missing ones removed.
	/// </summary>
	private void ReadTankList(List<Tank> list, Transform holder, List<object> entries)
	{
		List<Tank> read = new List<Tank>();
		for (int i = 0; i < entries.Count; i++)
		{
			Dictionary<string, object> entry = (Dictionary<string, object>)entries[i];
			string name = (string)entry["name"];
			Tank tank = list.Find(t => t.TankName == name);
			if (tank == null)
			{
				GameObject go = new GameObject(name);
				go.transform.parent = holder;
				tank = go.AddComponent<Tank>();
			}
			ReadTank(tank, entry);
			read.Add(tank);
		}
		for (int i = 0; i < list.Count; i++)
		{
			if (!read.Contains(list[i]))
			{
				Destroy(list[i].gameObject);
			}
		}
		list.Clear();
		list.AddRange(read);
	}

	private void ReadTank(Tank tank, Dictionary<string, object> entry)
	{
		tank.ID = ToInt(entry, "id");
		tank.TankName = (string)entry["name"];
		tank.ClassType = (string)entry["classType"];
		tank.Tier = ToInt(entry, "tier");
		tank.Cost = ToInt(entry, "cost");
		tank.RequiredTank = ToInt(entry, "requiredTank");
		tank.Upgrade = ToInt(entry, "upgrade");
		tank.Armor = ToFloat(entry, "armor");
		tank.Power = ToFloat(entry, "power");
		tank.MaxSpeed = ToFloat(entry, "maxSpeed");
		tank.FireDamage = ToFloat(entry, "fireDamage");
		tank.FireRate = ToFloat(entry, "fireRate");
		tank.Weight = ToFloat(entry, "weight");
		tank.TurretRotationSpeed = ToFloat(entry, "turretRotationSpeed");
		tank.TankRotationSpeed = ToFloat(entry, "tankRotationSpeed");
		tank.FireSpeed = ToFloat(entry, "fireSpeed");
		tank.FireRange = ToFloat(entry, "fireRange");
		tank.ArmorUpgrade = ToInt(entry, "armorUpgrade");
		tank.DamageUpgrade = ToInt(entry, "damageUpgrade");
		tank.SpeedUpgrade = ToInt(entry, "speedUpgrade");
		tank.FireRateUpgrade = ToInt(entry, "fireRateUpgrade");
		tank.MobilityUpgrade = ToInt(entry, "mobilityUpgrade");

		List<Tank.SkinInfo> tankSkins = new List<Tank.SkinInfo>();
		List<object> skinEntries = entry["skins"] as List<object>;
		for (int i = 0; i < skinEntries.Count; i++)
		{
			Dictionary<string, object> skin = (Dictionary<string, object>)skinEntries[i];
			Tank.SkinInfo info;
			info.skinName = (string)skin["name"];
			info.softCurrencyCost = ToInt(skin, "softCurrencyCost");
			info.hardCurrencyCost = ToInt(skin, "hardCurrencyCost");
			tankSkins.Add(info);
		}
		tank.TankSkins = tankSkins;
	}

	private void ReadIncrements(List<object> entries)
	{
		List<UpgradeIncrements> read = new List<UpgradeIncrements>();
		for (int i = 0; i < entries.Count; i++)
		{
			Dictionary<string, object> entry = (Dictionary<string, object>)entries[i];
			string type = (string)entry["type"];
			UpgradeIncrements inc = increments.Find(x => x.GetType() == type);
			if (inc == null)
			{
				GameObject go = new GameObject(type);
				go.transform.parent = incrementHolder;
				inc = go.AddComponent<UpgradeIncrements>();
			}
			inc.SetType(type);
			inc.SetArmor(ToFloat(entry, "armor"));
			inc.SetDamage(ToFloat(entry, "damage"));
			inc.SetSpeed(ToFloat(entry, "speed"));
			inc.SetFireRate(ToFloat(entry, "fireRate"));
			inc.SetMobility(ToFloat(entry, "mobility"));
			inc.SetTurretRotationSpeed(ToFloat(entry, "turretRotationSpeed"));
			inc.SetTankRotationSpeed(ToFloat(entry, "tankRotationSpeed"));
			read.Add(inc);
		}
		increments.Clear();
		increments.AddRange(read);
	}
	#endregion

	#region Money
	public void GetMoney()
	{
		if (sessionID == string.Empty)
		{
			return;
		}
		BackendConnection.GetMoneyAsync(sessionID, delegate(string s)
		{
			if (!CheckError(s))
			{
				ReadUserData(s);
			}
		});
	}

	public int GetPlayerMoney()
	{
		return money;
	}

	public int GetPlayerDiamonds()
	{
		return diamonds;
	}

	/// <summary>
	/// Adds amount (a whole number, negative to take) to the money on the server.
	/// </summary>
	public void SetMoney(string amount)
	{
		if (sessionID == string.Empty)
		{
			return;
		}
		BackendConnection.AddMoneyAsync(sessionID, amount, delegate(string s)
		{
			if (!CheckError(s))
			{
				ReadUserData(s);
			}
		});
	}

	/// <summary>
	/// Adds amount (a whole number, negative to take) to the diamonds on the server.
	/// </summary>
	public void SetDiamonds(string amount)
	{
		if (sessionID == string.Empty)
		{
			return;
		}
		BackendConnection.AddDiamondsAsync(sessionID, amount, delegate(string s)
		{
			if (!CheckError(s))
			{
				ReadUserData(s);
			}
		});
	}
	#endregion

	#region Match
	public void SetGameMode(string mode)
	{
		gameMode = mode;
	}

	/// <summary>
	/// place is the deathmatch place (1 is first); 0 or more than 5 gives no place bonus.
	/// </summary>
	public void SetMatchResult(MatchResult result, int place)
	{
		matchResult = result;
		dmPlace = place;
	}

	public MatchResult GetMatchResult()
	{
		return matchResult;
	}

	public int GetDMPlace()
	{
		return dmPlace;
	}

	public void SetKills(int count)
	{
		kills = count;
	}

	public int GetKills()
	{
		return kills;
	}

	public void SetDeaths(int count)
	{
		deaths = count;
	}

	public int GetDeaths()
	{
		return deaths;
	}

	public void SetProgress(float value)
	{
		progress = value;
	}

	public float GetProgress()
	{
		return progress;
	}

	public void SetPlaytime(float seconds)
	{
		playtime = seconds;
	}

	public void SetGametime(float seconds)
	{
		gametime = seconds;
	}

	/// <summary>
	/// Reports to the server that this player's tank was destroyed by killer.
	/// </summary>
	public void Kill(string killer, string killerTank, string tank, string room)
	{
		if (sessionID == string.Empty)
		{
			return;
		}
		BackendConnection.KillAsync(sessionID, killer, killerTank, tank, room, delegate(string s)
		{
			CheckError(s);
		});
	}
	#endregion

	#region Friends
	public List<Friend> GetFriendList()
	{
		return friendList;
	}

	public List<Friend> GetFriendRequestList()
	{
		return friendRequestList;
	}

	/// <summary>
	/// Reads friends, open requests and answered requests from the server and raises
	/// onFriendsUpdatedEvent.
	/// </summary>
	public void UpdateFriends()
	{
		if (sessionID == string.Empty)
		{
			return;
		}
		BackendConnection.GetFriendsAsync(sessionID, delegate(string s)
		{
			if (CheckError(s))
			{
				return;
			}
			Dictionary<string, object> data = ParseReply(s);
			friendList = new List<Friend>();
			friendRequestList = new List<Friend>();
			notifications = new List<BaseNotification>();

			List<object> entries = (List<object>)data["friends"];
			for (int i = 0; i < entries.Count; i++)
			{
				Dictionary<string, object> entry = (Dictionary<string, object>)entries[i];
				Friend friend = new Friend();
				friend.name = (string)entry["name"];
				friend.proposer = friend.name;
				friend.friendState = (FriendState)Enum.Parse(typeof(FriendState), (string)entry["state"]);
				friend.lastSeen = (string)entry["lastSeen"];
				friend.msg = string.Empty;
				friendList.Add(friend);
			}

			entries = (List<object>)data["requests"];
			for (int i = 0; i < entries.Count; i++)
			{
				Dictionary<string, object> entry = (Dictionary<string, object>)entries[i];
				bool sentByYou = (string)entry["sender"] == "you";
				Friend friend = new Friend();
				friend.name = (string)entry["name"];
				friend.proposer = sentByYou ? userName : friend.name;
				friend.friendState = FriendState.Pending;
				friend.lastSeen = string.Empty;
				friend.msg = (string)entry["msg"];
				friendRequestList.Add(friend);

				FriendNotification notification = new FriendNotification();
				notification.SenderType = sentByYou ? SenderType.You : SenderType.Other;
				notification.Friend = friend;
				notifications.Add(notification);
			}

			entries = (List<object>)data["answers"];
			for (int i = 0; i < entries.Count; i++)
			{
				Dictionary<string, object> entry = (Dictionary<string, object>)entries[i];
				Friend friend = new Friend();
				friend.name = (string)entry["name"];
				friend.proposer = friend.name;
				friend.msg = string.Empty;
				friend.lastSeen = string.Empty;

				FriendNotification notification = new FriendNotification();
				notification.SenderType = NotificationSenderType.Friends;
				notification.Friend = friend;
				notification.Accepted = (bool)entry["accepted"];
				friend.friendState = notification.Accepted ? FriendState.Friends : FriendState.Pending;
				notifications.Add(notification);
			}

			if (onFriendsUpdatedEvent != null)
			{
				AccountFriendsUpdatedEvent e;
				e.friends = friendList;
				e.notifications = notifications;
				onFriendsUpdatedEvent(ref e);
			}
		});
	}

	public void FriendRequest(string name)
	{
		BackendConnection.FriendRequestAsync(sessionID, name, FriendResult(() => onAddFriendRequestResult));
	}

	/// <summary>
	/// Accepts a request from name, or unblocks name.
	/// </summary>
	public void AcceptFriendRequest(string name)
	{
		BackendConnection.AcceptFriendAsync(sessionID, name, FriendResult(() => onAddFriendRequestResult));
	}

	/// <summary>
	/// Ends a friendship, declines a request from name or withdraws one sent to name.
	/// </summary>
	public void RemoveFriend(string name)
	{
		BackendConnection.RemoveFriendAsync(sessionID, name, FriendResult(() => onRemoveFriendResult));
	}

	public void BlockFriend(string name)
	{
		BackendConnection.BlockFriendAsync(sessionID, name, FriendResult(() => onBlockUserResult));
	}

	/// <summary>
	/// Makes a friend a favourite, or a favourite a friend again.
	/// </summary>
	public void FavoriteFriend(string name)
	{
		BackendConnection.FavoriteFriendAsync(sessionID, name, FriendResult(() => onFavoriteFriendResult));
	}

	/// <summary>
	/// Raises the result event (read when the reply comes) and, on success, reads the friends again.
	/// </summary>
	private Action<string> FriendResult(Func<ActionRef<AccountFriendRequestResult>> resultEvent)
	{
		return delegate(string s)
		{
			AccountFriendRequestResult e;
			e.successed = !CheckError(s);
			ActionRef<AccountFriendRequestResult> handler = resultEvent();
			if (handler != null)
			{
				handler(ref e);
			}
			if (e.successed)
			{
				UpdateFriends();
			}
		};
	}
	#endregion

	#region Reply Parsing
	/// <summary>
	/// The reply as a JSON object, or null when it is none (an error text).
	/// </summary>
	private static Dictionary<string, object> ParseReply(string reply)
	{
		if (string.IsNullOrEmpty(reply) || reply.StartsWith("Error"))
		{
			return null;
		}
		try
		{
			return MiniJSON.Json.Deserialize(reply) as Dictionary<string, object>;
		}
		catch (Exception)
		{
			return null;
		}
	}

	private static int ToInt(Dictionary<string, object> data, string key)
	{
		object value;
		if (!data.TryGetValue(key, out value) || value == null)
		{
			return 0;
		}
		return Convert.ToInt32(value, CultureInfo.InvariantCulture);
	}

	private static float ToFloat(Dictionary<string, object> data, string key)
	{
		object value;
		if (!data.TryGetValue(key, out value) || value == null)
		{
			return 0f;
		}
		return Convert.ToSingle(value, CultureInfo.InvariantCulture);
	}
	#endregion
}
