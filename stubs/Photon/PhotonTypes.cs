// Stands in for PUN 1.x's data types: PhotonPlayer, RoomInfo, Room, RoomOptions, TypedLobby, PhotonStream,
// PhotonMessageInfo, PhotonTargets, DisconnectCause, and the Photon client library's
// ExitGames.Client.Photon.Hashtable (a Dictionary that answers null for a missing key).
using System;
using System.Collections.Generic;
using System.Linq;
using ExitGames.Client.Photon;
using UnityEngine;

namespace ExitGames.Client.Photon
{
	public class Hashtable : Dictionary<object, object>
	{
		public Hashtable()
		{
		}

		public Hashtable(int capacity) : base(capacity)
		{
		}

		public Hashtable(IDictionary<object, object> original) : base(original)
		{
		}

		public new object this[object key]
		{
			get
			{
				object value;
				TryGetValue(key, out value);
				return value;
			}
			set { base[key] = value; }
		}

		public object Clone()
		{
			return new Hashtable(this);
		}

		public override string ToString()
		{
			return "{" + string.Join(", ", this.Select(p => "(" + p.Key.GetType() + ")" + p.Key + "=(" + (p.Value == null ? "null" : p.Value.GetType().ToString()) + ")" + p.Value).ToArray()) + "}";
		}

		/// <summary>Sets each given key, or removes it where the value is null, as Photon merges properties.</summary>
		internal void Merge(Hashtable changes)
		{
			foreach (KeyValuePair<object, object> p in changes)
			{
				if (p.Value == null)
				{
					Remove(p.Key);
				}
				else
				{
					base[p.Key] = p.Value;
				}
			}
		}
	}
}

public enum PhotonTargets
{
	All,
	Others,
	MasterClient,
	AllBuffered,
	OthersBuffered,
	AllViaServer,
	AllBufferedViaServer
}

public enum DisconnectCause
{
	SecurityExceptionOnConnect = 1022,
	ExceptionOnConnect = 1023,
	Exception = 1026,
	InternalReceiveException = 1039,
	TimeoutDisconnect = 1040,
	DisconnectByServer = 1041,
	DisconnectByServerUserLimit = 1042,
	DisconnectByServerLogic = 1043,
	AuthenticationTicketExpired = 32753,
	InvalidRegion = 32756,
	MaxCcuReached = 32757,
	InvalidAuthentication = 32767
}

public class PhotonPlayer
{
	int actorID;
	string nameField;
	public readonly bool isLocal;
	Hashtable customPropertiesField = new Hashtable();

	public PhotonPlayer(bool isLocal, int actorID, string name)
	{
		this.isLocal = isLocal;
		this.actorID = actorID;
		nameField = name ?? string.Empty;
	}

	public int ID
	{
		get { return actorID; }
	}

	public string name
	{
		get { return nameField; }
		set
		{
			if (!isLocal)
			{
				Debug.LogError("Error: Cannot change the name of a remote player!");
				return;
			}
			nameField = value;
		}
	}

	public bool isMasterClient
	{
		get { return PhotonNetwork.masterClient == this; }
	}

	public Hashtable customProperties
	{
		get { return customPropertiesField; }
	}

	public void SetCustomProperties(Hashtable propertiesToSet)
	{
		if (propertiesToSet == null)
		{
			return;
		}
		customPropertiesField.Merge(propertiesToSet);
		PhotonNetwork.PlayerPropertiesChanged(this, new Hashtable(propertiesToSet));
	}

	internal void ChangeLocalID(int newID)
	{
		actorID = newID;
	}

	public static PhotonPlayer Find(int ID)
	{
		Room current = PhotonNetwork.room;
		return current == null ? null : current.players.FirstOrDefault(p => p.ID == ID);
	}

	public override string ToString()
	{
		return string.Format("#{0:00} '{1}'", ID, name);
	}
}

public class RoomInfo
{
	protected string nameField;
	protected int maxPlayersField;
	protected bool openField = true;
	protected bool visibleField = true;
	protected Hashtable customPropertiesField = new Hashtable();
	internal List<PhotonPlayer> players = new List<PhotonPlayer>();

	public string name
	{
		get { return nameField; }
	}

	public int playerCount
	{
		get { return players.Count; }
	}

	public int maxPlayers
	{
		get { return maxPlayersField; }
	}

	public bool open
	{
		get { return openField; }
	}

	public bool visible
	{
		get { return visibleField; }
	}

	public Hashtable customProperties
	{
		get { return customPropertiesField; }
	}

	public override string ToString()
	{
		return string.Format("Room: '{0}' {1},{2} {4}/{3} players.", nameField, visibleField ? "visible" : "hidden", openField ? "open" : "closed", maxPlayersField, playerCount);
	}
}

public class Room : RoomInfo
{
	internal PhotonPlayer masterClient;
	internal bool autoCleanUp = true;
	int lastActorNumber;

	internal Room(string roomName, RoomOptions options)
	{
		nameField = roomName;
		maxPlayersField = options.maxPlayers;
		openField = options.isOpen;
		visibleField = options.isVisible;
		propertiesListedInLobby = options.customRoomPropertiesForLobby ?? new string[0];
		if (options.customRoomProperties != null)
		{
			customPropertiesField.Merge(options.customRoomProperties);
		}
	}

	/// <summary>
	/// These setters only store the value in this room object; in PUN, changing open, visible or
	/// maxPlayers on the current room also sends the change to the server so the other players see
	/// it, but this stub passes it to nothing else.
	/// </summary>
	public new int maxPlayers
	{
		get { return maxPlayersField; }
		set { maxPlayersField = value; }
	}

	public new bool open
	{
		get { return openField; }
		set { openField = value; }
	}

	public new bool visible
	{
		get { return visibleField; }
		set { visibleField = value; }
	}

	public string[] propertiesListedInLobby { get; set; }

	public void SetCustomProperties(Hashtable propertiesToSet)
	{
		if (propertiesToSet == null)
		{
			return;
		}
		customPropertiesField.Merge(propertiesToSet);
		PhotonNetwork.RoomPropertiesChanged(this, new Hashtable(propertiesToSet));
	}

	internal bool IsFull
	{
		get { return maxPlayersField > 0 && players.Count >= maxPlayersField; }
	}

	internal int NextActorNumber()
	{
		return ++lastActorNumber;
	}
}

public class RoomOptions
{
	public bool isVisible = true;
	public bool isOpen = true;
	public int maxPlayers;
	public Hashtable customRoomProperties;
	public string[] customRoomPropertiesForLobby;
}

public class TypedLobby
{
	public string Name;
	public LobbyType Type;
	public static readonly TypedLobby Default = new TypedLobby();

	public TypedLobby()
	{
		Name = string.Empty;
		Type = LobbyType.Default;
	}

	public TypedLobby(string name, LobbyType type)
	{
		Name = name;
		Type = type;
	}
}

public class PhotonMessageInfo
{
	public readonly PhotonPlayer sender;
	public readonly double timestamp;
	public readonly PhotonView photonView;

	public PhotonMessageInfo(PhotonPlayer player, double timestamp, PhotonView view)
	{
		sender = player;
		this.timestamp = timestamp;
		photonView = view;
	}

	public override string ToString()
	{
		return string.Format("[PhotonMessageInfo: player='{1}' timestamp={0}]", timestamp, sender);
	}
}

public class PhotonStream
{
	bool write;
	List<object> data;
	int currentItem;

	public PhotonStream(bool write, object[] incomingData)
	{
		this.write = write;
		data = incomingData == null ? new List<object>() : new List<object>(incomingData);
	}

	public bool isWriting
	{
		get { return write; }
	}

	public bool isReading
	{
		get { return !write; }
	}

	public int Count
	{
		get { return data.Count; }
	}

	public object ReceiveNext()
	{
		if (write)
		{
			Debug.LogError("Error: you cannot read this stream that you are writing!");
			return null;
		}
		return data[currentItem++];
	}

	public void SendNext(object obj)
	{
		if (!write)
		{
			Debug.LogError("Error: you cannot write/send to this stream that you are reading!");
			return;
		}
		data.Add(obj);
	}

	public object[] ToArray()
	{
		return data.ToArray();
	}

	public void Serialize(ref Vector3 obj)
	{
		if (write)
		{
			data.Add(obj);
		}
		else if (data.Count > currentItem)
		{
			obj = (Vector3)data[currentItem++];
		}
	}

	public void Serialize(ref Quaternion obj)
	{
		if (write)
		{
			data.Add(obj);
		}
		else if (data.Count > currentItem)
		{
			obj = (Quaternion)data[currentItem++];
		}
	}
}
