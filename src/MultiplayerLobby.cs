using UnityEngine;
using ExitGames.Client.Photon;

/// <summary>
/// Finds an online match for the maps and mode chosen in the level selection: it joins an open
/// room of that mode on one of the maps, or makes one, and loads the room's map. The room's
/// properties carry the mode, which Game.Awake reads.
/// </summary>
public class MultiplayerLobby : Photon.MonoBehaviour
{
	// Players a room takes.
	public int maxPlayers = 10;

	private string[] mapNames;
	private string gameMode;

	// The map this search asks for; null while no search runs.
	private string map;

	public void SetMapNames(string[] mapNames)
	{
		this.mapNames = mapNames;
	}

	public void SetGameMode(string gameMode)
	{
		this.gameMode = gameMode;
	}

	/// <summary>
	/// LevelManager enables this and calls it to start the search; at scene start it is disabled and does nothing.
	/// </summary>
	public void Awake()
	{
		if (!enabled || mapNames == null || mapNames.Length == 0)
		{
			return;
		}

		map = mapNames[Random.Range(0, mapNames.Length)];

		if (PhotonNetwork.connected)
		{
			JoinRoom();
		}
		else
		{
			PhotonNetwork.ConnectUsingSettings(Account.GetGameVersion());
		}
	}

	void OnJoinedLobby()
	{
		if (map != null)
		{
			JoinRoom();
		}
	}

	void OnPhotonRandomJoinFailed()
	{
		if (map != null)
		{
			// No open room of this mode on the map, so one is made.
			RoomOptions options = new RoomOptions();
			options.maxPlayers = maxPlayers;
			options.customRoomProperties = RoomProperties();
			options.customRoomPropertiesForLobby = new string[] { "mode", "map" };
			PhotonNetwork.CreateRoom(null, options, null);
		}
	}

	void OnJoinedRoom()
	{
		if (map != null)
		{
			map = null;

			// Messages wait until the map is loaded; Game turns them on again.
			PhotonNetwork.isMessageQueueRunning = false;
			Application.LoadLevel((string)PhotonNetwork.room.customProperties["map"]);
		}
	}

	private void JoinRoom()
	{
		PhotonNetwork.JoinRandomRoom(RoomProperties(), (byte)maxPlayers);
	}

	private Hashtable RoomProperties()
	{
		Hashtable properties = new Hashtable();
		properties["mode"] = gameMode;
		properties["map"] = map;
		return properties;
	}
}
