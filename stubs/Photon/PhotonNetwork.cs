// Stands in for Photon Unity Networking (PUN 1.x): PhotonNetwork, its ServerSettings and the hidden
// PhotonHandler that PUN keeps in every scene. One process, no server: the "server" is the static state
// below. Connecting succeeds, rooms live in this process and the local player is the master client of
// the room it is in. Operations answer asynchronously as PUN's do: their results are queued and the
// handler delivers them (as messages to every MonoBehaviour) from its Update, one frame later at the
// earliest, while isMessageQueueRunning is true.
using System;
using System.Collections.Generic;
using System.Linq;
using ExitGames.Client.Photon;
using UnityEngine;

/// <summary>
/// Mimics PUN's ServerSettings, and a static in-process imitation of PhotonNetwork whose operations
/// check the connection state and a busy flag, then queue closures tagged with a sequence number.
/// The hidden PhotonHandler's LateUpdate calls Service, which runs the closures queued before that
/// frame; they change the state and broadcast PUN's callback names through Engine.SendToAll.
/// Network instantiation allocates view ids per owner and keeps the views in a dictionary keyed by
/// id. Destroying the handler clears all of this state back to disconnected.
/// </summary>
public class ServerSettings
{
	public enum HostingOption { NotSet, PhotonCloud, SelfHosted, OfflineMode, BestRegion }

	public HostingOption HostType = HostingOption.NotSet;
	public string ServerAddress = string.Empty;
	public int ServerPort = 5055;
	public string AppID = string.Empty;
	public CloudRegionCode PreferredRegion;

	public void UseCloud(string cloudAppid)
	{
		HostType = HostingOption.PhotonCloud;
		AppID = cloudAppid;
	}

	public void UseCloud(string cloudAppid, CloudRegionCode code)
	{
		HostType = HostingOption.PhotonCloud;
		AppID = cloudAppid;
		PreferredRegion = code;
	}

	public override string ToString()
	{
		return "ServerSettings: " + HostType + " " + ServerAddress;
	}
}

public static class PhotonNetwork
{
	public const int MAX_VIEW_IDS = 1000;

	enum State { Disconnected, Connecting, OnMaster, InLobby, InRoom, Disconnecting }

	struct Pending
	{
		public long seq;
		public Action run;
	}

	static State state;
	static bool busy;
	static List<Pending> queue = new List<Pending>();
	static long nextSeq;
	static PhotonHandler handler;
	static PhotonPlayer localPlayer;
	static Room currentRoom;
	static List<Room> rooms = new List<Room>();
	static int roomCounter;
	static int lastUsedViewSubId, lastUsedViewSubIdStatic;
	static int sendRateValue = 20, sendRateOnSerializeValue = 10;
	static bool loadingLevelAndPausedNetwork;
	static readonly Dictionary<int, PhotonView> views = new Dictionary<int, PhotonView>();
	static readonly List<GameObject> instantiated = new List<GameObject>();

	public static ServerSettings PhotonServerSettings = new ServerSettings();
	public static bool isMessageQueueRunning = true;
	public static bool autoJoinLobby = true;
	public static bool autoCleanUpPlayerObjects = true;
	public static bool automaticallySyncScene;
	internal static string gameVersion;

	public static ConnectionState connectionState
	{
		get
		{
			switch (state)
			{
				case State.Disconnected: return ConnectionState.Disconnected;
				case State.Connecting: return ConnectionState.Connecting;
				case State.Disconnecting: return ConnectionState.Disconnecting;
				default: return ConnectionState.Connected;
			}
		}
	}

	public static bool connected { get { return state == State.OnMaster || state == State.InLobby || state == State.InRoom; } }

	public static bool connecting { get { return state == State.Connecting; } }

	public static bool insideLobby { get { return state == State.InLobby; } }

	public static Room room { get { return currentRoom; } }

	public static PhotonPlayer player
	{
		get
		{
			if (localPlayer == null)
			{
				localPlayer = new PhotonPlayer(true, -1, string.Empty);
			}
			return localPlayer;
		}
	}

	public static string playerName
	{
		get { return player.name; }
		set { player.name = value; }
	}

	public static PhotonPlayer masterClient { get { return currentRoom != null ? currentRoom.masterClient : null; } }

	public static bool isMasterClient { get { return currentRoom != null && currentRoom.masterClient == player; } }

	public static PhotonPlayer[] playerList { get { return currentRoom != null ? currentRoom.players.ToArray() : new PhotonPlayer[0]; } }

	public static PhotonPlayer[] otherPlayers { get { return currentRoom != null ? currentRoom.players.Where(p => p != player).ToArray() : new PhotonPlayer[0]; } }

	public static int countOfRooms { get { return rooms.Count; } }

	/// <summary>
	/// This is a fixed 1 or 0 in the stub, unlike PUN, where it is the number of players the server
	/// reports as using the application.
	/// </summary>
	public static int countOfPlayers { get { return connected ? 1 : 0; } }

	/// <summary>Server time in seconds; the server is this process, so it is the process's clock, kept in whole milliseconds as PUN's is.</summary>
	public static double time { get { return Math.Floor(Time.realtimeSinceStartup * 1000.0) / 1000.0; } }

	public static int sendRate
	{
		get { return sendRateValue; }
		set
		{
			sendRateValue = value;
			if (value < sendRateOnSerializeValue)
			{
				sendRateOnSerializeValue = value;
			}
		}
	}

	public static int sendRateOnSerialize
	{
		get { return sendRateOnSerializeValue; }
		set
		{
			if (value > sendRateValue)
			{
				Debug.LogError("Error, can not set the OnSerialize SendRate more often then the overall SendRate");
				value = sendRateValue;
			}
			sendRateOnSerializeValue = value;
		}
	}

	/// <summary>Round trip time to the server in ms: the server is in this process.</summary>
	public static int GetPing()
	{
		// This is a fixed 0 in the stub, unlike PUN, where it is the measured round trip time to
		// the server.
		return 0;
	}

	/// <summary>
	/// The body is empty in the stub, unlike PUN, where this sends the queued outgoing commands to
	/// the server at once.
	/// </summary>
	public static void SendOutgoingCommands()
	{
	}

	// ---------- connection ----------

	public static bool ConnectUsingSettings(string gameVersion)
	{
		// PhotonServerSettings are never read by the stub, so it connects whatever they hold,
		// unlike PUN, which uses them to choose the Photon Cloud, a self-hosted server or offline
		// mode.
		if (state != State.Disconnected)
		{
			Debug.LogWarning("ConnectUsingSettings() failed. Can only connect while in state 'Disconnected'. Current state: " + connectionState);
			return false;
		}
		PhotonNetwork.gameVersion = gameVersion;
		state = State.Connecting;
		Enqueue(delegate
		{
			state = State.OnMaster;
			Send("OnConnectedToPhoton");
			ArriveOnMaster();
		});
		return true;
	}

	public static void Disconnect()
	{
		if (state == State.Disconnected || state == State.Disconnecting)
		{
			return;
		}
		queue.Clear();
		busy = false;
		state = State.Disconnecting;
		Enqueue(delegate
		{
			bool wasInRoom = currentRoom != null;
			LeaveCurrentRoom();
			state = State.Disconnected;
			if (wasInRoom)
			{
				Send("OnLeftRoom");
			}
			Send("OnDisconnectedFromPhoton");
		});
	}

	public static bool JoinLobby()
	{
		if (state != State.OnMaster || busy)
		{
			Debug.LogError("JoinLobby() failed. Client is not on the Master Server or not ready to call operations.");
			return false;
		}
		busy = true;
		Enqueue(delegate
		{
			busy = false;
			EnterLobby();
		});
		return true;
	}

	public static RoomInfo[] GetRoomList()
	{
		if (state != State.InLobby)
		{
			return new RoomInfo[0];
		}
		return rooms.Where(r => r.visible).Cast<RoomInfo>().ToArray();
	}

	// ---------- rooms ----------

	public static bool CreateRoom(string roomName)
	{
		return CreateRoom(roomName, new RoomOptions(), null);
	}

	public static bool CreateRoom(string roomName, bool isVisible, bool isOpen, int maxPlayers)
	{
		return CreateRoom(roomName, isVisible, isOpen, maxPlayers, null, null);
	}

	public static bool CreateRoom(string roomName, bool isVisible, bool isOpen, int maxPlayers, Hashtable customRoomProperties, string[] propsToListInLobby)
	{
		RoomOptions options = new RoomOptions();
		options.isVisible = isVisible;
		options.isOpen = isOpen;
		options.maxPlayers = maxPlayers;
		options.customRoomProperties = customRoomProperties;
		options.customRoomPropertiesForLobby = propsToListInLobby;
		return CreateRoom(roomName, options, null);
	}

	public static bool CreateRoom(string roomName, RoomOptions roomOptions, TypedLobby typedLobby)
	{
		if (!ReadyOnMaster("CreateRoom"))
		{
			return false;
		}
		RoomOptions options = roomOptions ?? new RoomOptions();
		bool cleanup = autoCleanUpPlayerObjects;
		busy = true;
		Enqueue(delegate
		{
			busy = false;
			string name = string.IsNullOrEmpty(roomName) ? NewRoomName() : roomName;
			if (rooms.Any(r => r.name == name))
			{
				Send("OnPhotonCreateRoomFailed");
				return;
			}
			Room created = new Room(name, options);
			created.autoCleanUp = cleanup;
			rooms.Add(created);
			Enter(created);
			Send("OnCreatedRoom");
			Send("OnJoinedRoom");
		});
		return true;
	}

	public static bool JoinRoom(string roomName)
	{
		if (!ReadyOnMaster("JoinRoom"))
		{
			return false;
		}
		if (string.IsNullOrEmpty(roomName))
		{
			Debug.LogError("JoinRoom failed. A roomname is required. If you don't know one, how will you join?");
			return false;
		}
		busy = true;
		Enqueue(delegate
		{
			busy = false;
			Room found = rooms.FirstOrDefault(r => r.name == roomName);
			if (found == null || !found.open || found.IsFull)
			{
				Send("OnPhotonJoinRoomFailed");
				return;
			}
			Enter(found);
			Send("OnJoinedRoom");
		});
		return true;
	}

	public static bool JoinRandomRoom()
	{
		return JoinRandomRoom(null, 0);
	}

	public static bool JoinRandomRoom(Hashtable expectedCustomRoomProperties, byte expectedMaxPlayers)
	{
		if (!ReadyOnMaster("JoinRandomRoom"))
		{
			return false;
		}
		Hashtable expected = expectedCustomRoomProperties == null ? null : new Hashtable(expectedCustomRoomProperties);
		busy = true;
		Enqueue(delegate
		{
			busy = false;
			Room found = rooms.FirstOrDefault(r => r.open && r.visible && !r.IsFull
				&& (expectedMaxPlayers == 0 || r.maxPlayers == expectedMaxPlayers)
				&& (expected == null || expected.All(p => Equals(r.customProperties[p.Key], p.Value))));
			if (found == null)
			{
				Send("OnPhotonRandomJoinFailed");
				return;
			}
			Enter(found);
			Send("OnJoinedRoom");
		});
		return true;
	}

	public static bool LeaveRoom()
	{
		if (currentRoom == null || state != State.InRoom)
		{
			Debug.LogWarning("PhotonNetwork.room is null. You don't have to call LeaveRoom() when you're not in one.");
			return false;
		}
		Enqueue(delegate
		{
			if (currentRoom == null)
			{
				return;
			}
			LeaveCurrentRoom();
			state = State.OnMaster;
			Send("OnLeftRoom");
			Enqueue(ArriveOnMaster);
		});
		return true;
	}

	public static bool SetMasterClient(PhotonPlayer masterClientPlayer)
	{
		if (!connected || !isMasterClient || masterClientPlayer == null)
		{
			return false;
		}
		if (masterClientPlayer == currentRoom.masterClient || !currentRoom.players.Contains(masterClientPlayer))
		{
			return false;
		}
		currentRoom.masterClient = masterClientPlayer;
		Enqueue(delegate { Send("OnMasterClientSwitched", masterClientPlayer); });
		return true;
	}

	public static void LoadLevel(string levelName)
	{
		isMessageQueueRunning = false;
		loadingLevelAndPausedNetwork = true;
		Application.LoadLevel(levelName);
	}

	// ---------- instantiation ----------

	public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, int group)
	{
		return Instantiate(prefabName, position, rotation, group, null);
	}

	public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, int group, object[] data)
	{
		if (!connected || currentRoom == null)
		{
			Debug.LogError("Failed to Instantiate prefab: " + prefabName + ". Client should be in a room. Current connectionState: " + connectionState);
			return null;
		}
		return DoInstantiate(prefabName, position, rotation, group, data, player.ID);
	}

	public static GameObject InstantiateSceneObject(string prefabName, Vector3 position, Quaternion rotation, int group, object[] data)
	{
		if (!connected || currentRoom == null)
		{
			Debug.LogError("Failed to InstantiateSceneObject prefab: " + prefabName + ". Client should be in a room. Current connectionState: " + connectionState);
			return null;
		}
		if (!isMasterClient)
		{
			Debug.LogError("Failed to InstantiateSceneObject prefab: " + prefabName + ". Client is not the MasterClient in this room.");
			return null;
		}
		return DoInstantiate(prefabName, position, rotation, group, data, 0);
	}

	/// <summary>As PUN: the views of the loaded prefab get their ids before it is cloned, so the clone's
	/// Awake already sees them (isMine, owner); the prefab gets a PhotonView if it has none.</summary>
	static GameObject DoInstantiate(string prefabName, Vector3 position, Quaternion rotation, int group, object[] data, int ownerId)
	{
		GameObject resource = Engine.LoadPrefab(prefabName);
		if (resource == null)
		{
			Debug.LogError("PhotonNetwork error: Could not Instantiate the prefab [" + prefabName + "]. Please verify you have this gameobject in a Resources folder.");
			return null;
		}
		PhotonView[] resourceViews = resource.GetComponentsInChildren<PhotonView>(true);
		if (resourceViews.Length == 0)
		{
			resource.AddComponent<PhotonView>();
			resourceViews = resource.GetComponentsInChildren<PhotonView>(true);
		}
		int[] ids = new int[resourceViews.Length];
		for (int i = 0; i < ids.Length; i++)
		{
			ids[i] = AllocateViewID(ownerId);
			views[ids[i]] = null;
		}
		for (int i = 0; i < resourceViews.Length; i++)
		{
			resourceViews[i].SetIdentity(ids[i], ids[0], group, data);
		}
		GameObject go;
		try
		{
			go = (GameObject)UnityEngine.Object.Instantiate(resource, position, rotation);
		}
		finally
		{
			for (int i = 0; i < resourceViews.Length; i++)
			{
				resourceViews[i].SetIdentity(0, 0, 0, null);
			}
			for (int i = 0; i < ids.Length; i++)
			{
				if (views.ContainsKey(ids[i]) && views[ids[i]] == null)
				{
					views.Remove(ids[i]);
				}
			}
		}
		PhotonView[] cloneViews = go.GetComponentsInChildren<PhotonView>(true);
		for (int i = 0; i < cloneViews.Length && i < ids.Length; i++)
		{
			cloneViews[i].SetIdentity(ids[i], ids[0], group, data);
			RegisterView(cloneViews[i]);
		}
		instantiated.Add(go);
		return go;
	}

	public static void Destroy(PhotonView targetView)
	{
		if (targetView != null)
		{
			Destroy(targetView.gameObject);
		}
		else
		{
			Debug.LogError("Destroy(targetPhotonView) failed, cause targetPhotonView is null.");
		}
	}

	public static void Destroy(GameObject targetGo)
	{
		if (targetGo == null)
		{
			Debug.LogError("Failed to 'network-remove' GameObject because it's null.");
			return;
		}
		PhotonView[] targetViews = targetGo.GetComponentsInChildren<PhotonView>(true);
		if (targetViews.Length == 0)
		{
			Debug.LogError("Failed to 'network-remove' GameObject because has no PhotonView components: " + targetGo);
			return;
		}
		PhotonView first = targetViews[0];
		if (currentRoom != null)
		{
			if (!first.isMine && !isMasterClient)
			{
				Debug.LogError("Failed to 'network-remove' GameObject. Client is neither owner nor masterClient taking over for owner who left: " + first);
				return;
			}
			if (first.instantiationId < 1)
			{
				Debug.LogError("Failed to 'network-remove' GameObject because it is missing a valid InstantiationId on view: " + first + ". Not Destroying GameObject or PhotonViews!");
				return;
			}
		}
		instantiated.Remove(targetGo);
		foreach (PhotonView v in targetViews)
		{
			UnregisterView(v);
		}
		UnityEngine.Object.Destroy(targetGo);
	}

	// ---------- RPCs and serialization ----------

	internal static void RPC(PhotonView view, string methodName, PhotonTargets target, object[] parameters)
	{
		if (!VerifyInRoom())
		{
			return;
		}
		switch (target)
		{
			case PhotonTargets.All:
			case PhotonTargets.AllBuffered:
				ExecuteRPC(view, methodName, parameters);
				break;
			case PhotonTargets.MasterClient:
				if (isMasterClient)
				{
					ExecuteRPC(view, methodName, parameters);
				}
				break;
			case PhotonTargets.AllViaServer:
			case PhotonTargets.AllBufferedViaServer:
				Enqueue(delegate
				{
					if (view != null && currentRoom != null)
					{
						ExecuteRPC(view, methodName, parameters);
					}
				});
				break;
		}
	}

	internal static void RPC(PhotonView view, string methodName, PhotonPlayer targetPlayer, object[] parameters)
	{
		if (!VerifyInRoom())
		{
			return;
		}
		if (targetPlayer == null)
		{
			Debug.LogError("RPC - Can't send to player, because it's null. Method: " + methodName);
			return;
		}
		if (targetPlayer == player)
		{
			ExecuteRPC(view, methodName, parameters);
		}
	}

	static bool VerifyInRoom()
	{
		if (!connected)
		{
			Debug.LogError("Cannot send messages when not connected. Either connect to Photon OR use offline mode!");
			return false;
		}
		if (currentRoom == null)
		{
			Debug.LogWarning("Cannot send RPCs in Lobby! RPC dropped.");
			return false;
		}
		return true;
	}

	/// <summary>Calls every [RPC] method of that name on the view's GameObject whose parameters take the
	/// arguments, with a PhotonMessageInfo as the last argument where the method declares one.</summary>
	static void ExecuteRPC(PhotonView view, string methodName, object[] parameters)
	{
		if (view == null)
		{
			Debug.LogWarning("Received RPC \"" + methodName + "\" for a destroyed PhotonView.");
			return;
		}
		object[] args = parameters ?? new object[0];
		PhotonMessageInfo info = new PhotonMessageInfo(player, time, view);
		int found = 0, called = 0;
		foreach (UnityEngine.MonoBehaviour mb in view.GetComponents<UnityEngine.MonoBehaviour>())
		{
			foreach (System.Reflection.MethodInfo m in PhotonView.RpcMethods(mb.GetType(), methodName))
			{
				found++;
				System.Reflection.ParameterInfo[] ps = m.GetParameters();
				object[] callArgs = null;
				if (Fits(ps, args, ps.Length))
				{
					callArgs = args;
				}
				else if (ps.Length == args.Length + 1 && ps[ps.Length - 1].ParameterType == typeof(PhotonMessageInfo) && Fits(ps, args, args.Length))
				{
					callArgs = args.Concat(new object[] { info }).ToArray();
				}
				if (callArgs == null)
				{
					continue;
				}
				called++;
				try
				{
					m.Invoke(mb, callArgs);
				}
				catch (System.Reflection.TargetInvocationException e)
				{
					System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
				}
			}
		}
		if (called == 0)
		{
			string argTypes = string.Join(", ", args.Select(a => a == null ? "null" : a.GetType().Name).ToArray());
			if (found == 0)
			{
				Debug.LogError("PhotonView with ID " + view.viewID + " has no method \"" + methodName + "\" marked with the [RPC](C#) or @RPC(JS) property! Args: " + argTypes);
			}
			else
			{
				Debug.LogError("PhotonView with ID " + view.viewID + " has no method \"" + methodName + "\" that takes " + args.Length + " argument(s): " + argTypes);
			}
		}
	}

	static bool Fits(System.Reflection.ParameterInfo[] ps, object[] args, int count)
	{
		if (args.Length != count)
		{
			return false;
		}
		for (int i = 0; i < count; i++)
		{
			Type t = ps[i].ParameterType;
			if (args[i] == null ? t.IsValueType : !t.IsInstanceOfType(args[i]))
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>A send tick: the writing side of OnPhotonSerializeView for the observed components of
	/// this client's views, once the engine has started them. The stream goes nowhere, as no other
	/// client is in this process.</summary>
	static void RunViewUpdate()
	{
		if (!connected || currentRoom == null)
		{
			return;
		}
		foreach (PhotonView view in views.Values.ToArray())
		{
			if (view == null || view.synchronization == ViewSynchronization.Off || !view.isMine || !view.gameObject.activeInHierarchy)
			{
				continue;
			}
			UnityEngine.MonoBehaviour observed = view.observed as UnityEngine.MonoBehaviour;
			if (observed == null || !observed.started)
			{
				continue;
			}
			PhotonStream stream = new PhotonStream(true, null);
			Engine.Invoke(observed, "OnPhotonSerializeView", stream, new PhotonMessageInfo(player, time, view));
		}
	}

	// ---------- views ----------

	internal static void RegisterView(PhotonView view)
	{
		if (view.viewID != 0)
		{
			views[view.viewID] = view;
		}
	}

	internal static void UnregisterView(PhotonView view)
	{
		PhotonView listed;
		if (view.viewID != 0 && views.TryGetValue(view.viewID, out listed) && ReferenceEquals(listed, view))
		{
			views.Remove(view.viewID);
		}
	}

	internal static PhotonView GetView(int viewID)
	{
		PhotonView view;
		return views.TryGetValue(viewID, out view) && view != null ? view : null;
	}

	static int AllocateViewID(int ownerId)
	{
		int last = ownerId == 0 ? lastUsedViewSubIdStatic : lastUsedViewSubId;
		for (int i = 0; i < MAX_VIEW_IDS; i++)
		{
			last = (last + 1) % MAX_VIEW_IDS;
			if (last == 0)
			{
				continue;
			}
			int id = last + ownerId * MAX_VIEW_IDS;
			if (!views.ContainsKey(id))
			{
				if (ownerId == 0)
				{
					lastUsedViewSubIdStatic = last;
				}
				else
				{
					lastUsedViewSubId = last;
				}
				return id;
			}
		}
		throw new Exception("AllocateViewID() failed. No more viewIDs for player " + ownerId + " available.");
	}

	// ---------- the in-process server ----------

	static bool ReadyOnMaster(string operation)
	{
		if ((state != State.OnMaster && state != State.InLobby) || busy)
		{
			Debug.LogError(operation + " failed. Client is not on Master Server or not yet ready to call operations. Wait for callback: OnJoinedLobby or OnConnectedToMaster.");
			return false;
		}
		return true;
	}

	static string NewRoomName()
	{
		roomCounter++;
		return new Guid(roomCounter, 0, 0, new byte[8]).ToString();
	}

	static void ArriveOnMaster()
	{
		if (autoJoinLobby)
		{
			EnterLobby();
		}
		else
		{
			Send("OnConnectedToMaster");
		}
	}

	static void EnterLobby()
	{
		state = State.InLobby;
		Send("OnJoinedLobby");
		Send("OnReceivedRoomListUpdate");
	}

	static void Enter(Room target)
	{
		player.ChangeLocalID(target.NextActorNumber());
		target.players.Add(player);
		if (target.masterClient == null)
		{
			target.masterClient = player;
		}
		currentRoom = target;
		state = State.InRoom;
		lastUsedViewSubId = 0;
		EnsureHandler();
	}

	/// <summary>What PUN does when it leaves a room: objects this client instantiated are destroyed if the
	/// room cleans up, the local player leaves, and a room with no players left is gone.</summary>
	static void LeaveCurrentRoom()
	{
		if (currentRoom == null)
		{
			return;
		}
		if (currentRoom.autoCleanUp)
		{
			foreach (GameObject go in instantiated.ToArray())
			{
				if (go != null)
				{
					foreach (PhotonView v in go.GetComponentsInChildren<PhotonView>(true))
					{
						UnregisterView(v);
					}
					UnityEngine.Object.Destroy(go);
				}
			}
			instantiated.Clear();
		}
		currentRoom.players.Remove(player);
		if (currentRoom.masterClient == player)
		{
			currentRoom.masterClient = currentRoom.players.FirstOrDefault();
		}
		if (currentRoom.players.Count == 0)
		{
			rooms.Remove(currentRoom);
		}
		currentRoom = null;
		player.ChangeLocalID(-1);
	}

	internal static void RoomPropertiesChanged(Room changed, Hashtable props)
	{
		if (changed == currentRoom)
		{
			Enqueue(delegate { Send("OnPhotonCustomRoomPropertiesChanged", props); });
		}
	}

	internal static void PlayerPropertiesChanged(PhotonPlayer changed, Hashtable props)
	{
		if (currentRoom != null && currentRoom.players.Contains(changed))
		{
			Enqueue(delegate { Send("OnPhotonPlayerPropertiesChanged", (object)new object[] { changed, props }); });
		}
	}

	// ---------- the message pump ----------

	static void Send(string message, params object[] args)
	{
		Engine.SendToAll(message, args);
	}

	static void Enqueue(Action run)
	{
		queue.Add(new Pending { seq = nextSeq++, run = run });
		EnsureHandler();
	}

	static void EnsureHandler()
	{
		if (handler == null)
		{
			GameObject go = new GameObject("PhotonMono");
			go.hideFlags = HideFlags.HideInHierarchy;
			UnityEngine.Object.DontDestroyOnLoad(go);
			handler = go.AddComponent<PhotonHandler>();
		}
	}

	/// <summary>Called by the handler once a frame: delivers what was queued before this frame, while the
	/// message queue runs, then runs a send tick when one is due.</summary>
	internal static void Service()
	{
		long limit = nextSeq;
		while (isMessageQueueRunning && queue.Count > 0 && queue[0].seq < limit)
		{
			Pending next = queue[0];
			queue.RemoveAt(0);
			next.run();
		}
		if (isMessageQueueRunning && handler != null && Time.realtimeSinceStartup >= handler.nextSerializeTime)
		{
			handler.nextSerializeTime = Time.realtimeSinceStartup + 1f / Math.Max(1, sendRateOnSerializeValue);
			RunViewUpdate();
		}
	}

	internal static void LevelWasLoaded()
	{
		if (loadingLevelAndPausedNetwork)
		{
			loadingLevelAndPausedNetwork = false;
			isMessageQueueRunning = true;
		}
	}

	/// <summary>The handler is only destroyed when the whole engine is reset (a restart): the client and
	/// its in-process server start over.</summary>
	internal static void HandlerDestroyed(PhotonHandler destroyed)
	{
		if (!ReferenceEquals(handler, destroyed))
		{
			return;
		}
		handler = null;
		state = State.Disconnected;
		busy = false;
		queue.Clear();
		currentRoom = null;
		rooms.Clear();
		views.Clear();
		instantiated.Clear();
		localPlayer = null;
		isMessageQueueRunning = true;
		loadingLevelAndPausedNetwork = false;
		lastUsedViewSubId = lastUsedViewSubIdStatic = 0;
		roomCounter = 0;
	}
}

/// <summary>The hidden object PUN keeps alive across scenes to dispatch incoming messages each frame.</summary>
internal class PhotonHandler : MonoBehaviour
{
	internal float nextSerializeTime;

	// After the scripts' Update, as the engine may order it: a level a callback loads then comes before
	// any script runs again in a state the callback has left behind (no room while still connected).
	void LateUpdate()
	{
		PhotonNetwork.Service();
	}

	void OnLevelWasLoaded(int level)
	{
		PhotonNetwork.LevelWasLoaded();
	}

	void OnDestroy()
	{
		PhotonNetwork.HandlerDestroyed(this);
	}
}
