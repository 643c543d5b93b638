/*
 * Plain payload structs for friend-list events. Each wraps a single value or list, such as
 * received or sent requests, friends, one notification, a target name or a result flag, so that
 * value can travel as one event argument. AccountFriendsUpdatedEvent carries both the friend list
 * and the notifications together.
 */
using System.Collections.Generic;
using UnityEngine;
using FriendsEventHandling;


#region FriendList
namespace FriendsControlPanel
{
    public struct OpenListHandlerEvent
    {
        public MonoBehaviour mono;
    }
}
#endregion

namespace FriendsEventHandling
{
    public struct FriendRequestsReceived
    {
        public List<FriendNotification> received;
    }

    public struct FriendRequestsSent
    {
        public List<FriendNotification> sent;
    }

    public struct Friends
    {
        public List<Friend> friends;
    }

    public struct FriendRequestEvent
    {
        public FriendNotification info;
    }

    public struct OverviewRequestEvent
    {
        public FriendNotification info;
    }


    public struct SubmittingRequestEvent
    {
        public string targetName;
    }

    public struct BlockedUserEvent
    {
        public Friend info;  // name only
    }
}

public struct AccountFriendRequestResult
{
    public bool successed;
}

public struct AccountFriendsUpdated
{
    public List<Friend> friends;
}

public struct AccountFriendsUpdatedEvent
{
    public List<Friend> friends;
    public List<BaseNotification> notifications;
}

public struct AccountRequestsUpdated
{
    public List<BaseNotification> request;
}

public struct TestStruct
{
    public string message;
}
