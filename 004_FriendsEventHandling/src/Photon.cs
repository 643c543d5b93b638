using ExitGames.Client.Photon;
using UnityEngine;

/// <summary>
/// Online state of a user in the friend list.
/// </summary>
public enum OnlineState
{
    /// <summary>
    /// Offline is 0, so it is the default for a new Friend's onlineState.
    /// </summary>
    Offline = 0,
    Online,
    InGame,
    Away,
    Busy
}

/// <summary>
/// State of the friendship with a user in the friend list.
/// </summary>
public enum FriendState
{
    /// <summary>
    /// Offline is 0, so it is the default for a new Friend's friendState; the values after it count
    /// up in order.
    /// </summary>
    Offline = 0,
    OnlineOrInviteAccept,
    Pending,
    ProposingYou,
    InviteDecline,
    RejectedOrLeft,
    Unknown
}

public class Friend
{
    public string name;

    public FriendState friendState;

    public string msg;

    public OnlineState onlineState;

    public string lastSeen;

    public string proposer;

    public bool inRoom;

    public string roomName;

}
