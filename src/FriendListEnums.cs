#region enums

/// <summary>
/// Open previously stored friend list command; activated through text entry command and dialog screen context.
/// </summary>
public enum FriendListCommand{ShowFriendList, ShowReceivedRequests, ShowSentRequests, ShowBlockedUsers, ShowSearch}

/// <summary>
/// Selected request option; relays which command will be used to access the service of the server.
/// </summary>
public  enum SelectedRequestOption {ACCEPT, IGNORE, BLOCK}
/// <summary>
/// Explicit values pin each state's number, and Pending is the default.
/// </summary>
public  enum FriendState {Pending = 0, Friends = 1, Favorites = 2, Blocked = 3}
/// <summary>
/// Offline is 0, so it is the default state.
/// </summary>
public  enum OnlineState {Offline, Invisible, Online, Away, LFG, Playing}
#endregion
