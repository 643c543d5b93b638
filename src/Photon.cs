/*
 * Groups one friend's name, friendship and online details as public fields, with no methods or
 * validation.
 */
using ExitGames.Client.Photon;
using UnityEngine;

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
