/*
 * Event arguments holding the user names of a lobby chat room.
 */
using System;
using System.Collections.Generic;

public class LobbyChatRoomPlayerListEvent : EventArgs
{
    public List<string> users = new List<string>();
}
