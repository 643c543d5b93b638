/*
 * Wraps a Photon Chat client in a Unity component that connects, subscribes to channels, tracks
 * the users seen in them and reports changes through C# events. InitClient stores the settings and
 * starts Connect. Update drives the client with Service, which brings back OnConnected, where each
 * channel is subscribed, and then OnSubscribed, which resolves the selected channel and raises the
 * subscription events. Incoming messages adjust a per-channel history count that later subscribes
 * reuse, and status updates prune or mark the shared user list. When the app has paused and the
 * client then drops, the stored settings reconnect it, and a back-from-pause event is raised in
 * place of the normal success event.
 */
using UnityEngine;
using System.Collections.Generic;
using ExitGames.Client.Photon.Chat;
using ExitGames.Client.Photon;
using PhotonChatGUI.ChannelUserHandling;

namespace PhotonChatGUI.ChatClientHandler
{
    public class PhotonChatClientHandler : MonoBehaviour, IChatClientListener
    {
        #region EVENT HANDLING

        public event System.EventHandler<PhotonChatErrorEvent> onErrorReceived;
        public event System.EventHandler<SubscribedChannelsEvent> onSubscribedChannels;
        public event System.EventHandler<SelectedChannelEvent> onSelectedChannel;
        public event System.EventHandler<SelectedChannelUsersEvent> onSelectedChannelUsers;
        public event System.EventHandler<SubscribedSuccessfullyEvent> onSubscribedSuccessfully;
        public event System.EventHandler<FriendListUpdateEvent> onFriendListUpdate;
        public event System.EventHandler onNewMessagesReceived;
        public event System.EventHandler<SelectedChannelUsersEvent> onChannelUsersUpdated;
        /// <summary>
        /// Carries the same data as onSubscribedSuccessfully but is raised only at the end of a
        /// reconnect that followed an application pause.
        /// </summary>
        public event System.EventHandler<SubscribedSuccessfullyEvent> onBackFromThePause;
        public event System.EventHandler<MutedUsersEvent> onMutedUsersUpdated;

        /// <summary>
        /// Every Raise method builds its event data from the handler's current fields, invokes the
        /// event if anyone subscribed and otherwise only logs. Lists are handed over by reference,
        /// not copied, so a subscriber that keeps one sees the later changes this class makes to
        /// it.
        /// </summary>
        private void RaiseTheSubscribedChannelsEvent()
        {
            Debug.Log(GetType().ToString() + ":RaiseTheSubscribedChannelsEvent");
            SubscribedChannelsEvent e = new SubscribedChannelsEvent();
            e.InChannels = m_inChannels;
            if (onSubscribedChannels != null)
            {
                onSubscribedChannels(this, e);
            }
            else
            {
                Debug.Log(GetType().ToString() + ":RaiseTheSubscribedChannelsEvent=NULL");
            }
        }
        private void RaiseTheSelectedChannelEvent()
        {
            Debug.Log(GetType().ToString() + ":RaiseTheSelectedChannelEvent");
            SelectedChannelEvent e = new SelectedChannelEvent();
            e.SelectedChannel = m_selectedChannel;
            if (onSelectedChannel != null)
            {
                onSelectedChannel(this, e);
            }
            else
            {
                Debug.Log(GetType().ToString() + ":RaiseTheSelectedChannelEvent=NULL");
            }
        }
        private void RaiseTheSelectedChannelUsersEvent()
        {
            Debug.Log(GetType().ToString() + ":RaiseTheSelectedChannelUsersEvent");
            SelectedChannelUsersEvent e = new SelectedChannelUsersEvent();
            e.SelectedChannelUsers = m_selectedChannelUsers;
            if (onSelectedChannelUsers != null)
            {
                onSelectedChannelUsers(this, e);
            }
            else
            {
                Debug.Log(GetType().ToString() + ":RaiseTheSelectedChannelUsersEvent=NULL");
            }
        }
        private void RaiseTheSubscribedSuccessfullyEvent()
        {
            Debug.Log(GetType().ToString() + ":RaiseTheSubscriptionUpdateEvent");
            SubscribedSuccessfullyEvent e = new SubscribedSuccessfullyEvent();
            e.InThechannels = m_inChannels;
            e.Username = m_userName;
            if (onSubscribedSuccessfully != null)
            {
                onSubscribedSuccessfully(this, e);
            }
            else
            {
                Debug.Log(GetType().ToString() + ":RaiseTheSubscriptionUpdateEvent=NULL");
            }
        }
        private void RaiseTheMessagesReceivedEvent()
        {
            Debug.Log(GetType().ToString() + ":RaiseTheMessagesReceivedEvent");
            if (onNewMessagesReceived != null)
            {
                // Subscribers receive null as the event arguments; the event only signals that
                // OnGetMessages ran.
                onNewMessagesReceived(this, null);
            }
            else
            {
                Debug.Log(GetType().ToString() + ":RaiseTheMessagesReceivedEvent=NULL");
            }
        }
        private void RaiseTheMutedUsersUpdated()
        {
            Debug.Log(GetType().ToString() + ":RaiseTheMutedUsersUpdated");
            MutedUsersEvent e = new MutedUsersEvent();
            e.mutedUsers = m_mutedChannelUsers;
            if (onMutedUsersUpdated != null)
            {
                onMutedUsersUpdated(this, e);
            }
            else
            {
                Debug.Log(GetType().ToString() + ":RaiseTheMutedUsersUpdated=NULL");
            }
        }
        private void RaiseTheChannelUsersUpdatedEvent()
        {
            Debug.Log(GetType().ToString() + ":RaiseTheChannelUsersUpdatedEvent");
            SelectedChannelUsersEvent e = new SelectedChannelUsersEvent();
            e.SelectedChannelUsers = m_selectedChannelUsers;
            Debug.Log("e.SelectedChannelUsers.Count = " + e.SelectedChannelUsers.Count);
            if (onChannelUsersUpdated != null)
            {
                onChannelUsersUpdated(this, e);
            }
            else
            {
                Debug.Log(GetType().ToString() + ":RaiseTheChannelUsersUpdatedEvent=NULL");
            }
        }
        private void RaiseTheFriendListAddedEvent()
        {
            Debug.Log(GetType().ToString() + ":RaiseTheFriendListAddedEvent");
            FriendListUpdateEvent e = new FriendListUpdateEvent();
            e.friends = m_actualFriends;
            if (onFriendListUpdate != null)
            {
                onFriendListUpdate(this, e);
            }
            else
            {
                Debug.Log(GetType().ToString() + ":RaiseTheFriendListAddedEvent=NULL");
            }
        }
        /// <summary>
        /// Raised from OnSubscribed when at least one channel fails to subscribe outside a pause
        /// reconnect.
        /// </summary>
        private void RaiseTheErrorEvent(PhotonError error)
        {
            Debug.Log(GetType().ToString() + ":RaiseTheErrorEvent");
            PhotonChatErrorEvent e = new PhotonChatErrorEvent();
            e.errortype = error;
            if (onErrorReceived != null)
            {
                onErrorReceived(this, e);
            }
            else
            {
                Debug.Log(GetType().ToString() + ":RaiseTheErrorEvent=NULL");
            }
        }
        private void RaiseTheBackFromThePauseEvent()
        {
            Debug.Log(GetType().ToString() + ":RaiseTheBackFromThePauseEvent");
            SubscribedSuccessfullyEvent e = new SubscribedSuccessfullyEvent();
            e.InThechannels = m_inChannels;
            e.Username = m_userName;
            if (onBackFromThePause != null)
            {
                onBackFromThePause(this, e);
            }
            else
            {
                Debug.Log(GetType().ToString() + ":RaiseTheBackFromThePauseEvent=NULL");
            }
        }

        #endregion EVENT HANDLING

        private string m_chatVersion { get; set; }

        private string m_userName { get; set; }
        private string m_clanChannelName { get; set; }

        private string m_teamChannelName { get; set; }

        /// <summary>
        /// Upper bound for each channel's count in channelHistoryLenght; set by InitClient, 48
        /// unless the caller passes another value.
        /// </summary>
        private int m_maxHistoryLenght { get; set; }

        /// <summary>
        /// Name chosen in InitClient; OnSubscribed turns it into m_selectedChannel only when a
        /// channel of that name subscribes successfully.
        /// </summary>
        private string m_selectedChannelName { get; set; }

        /// <summary>
        /// Reports only whether InitClient has created a client; the connection state itself is not
        /// checked.
        /// </summary>
        public bool ClientIsConnected
        {
            get
            {
                if (m_chatClient == null)
                {
                    return false;
                }
                else
                    return true;
            }
        }

        private string m_appID = "YOUR_PHOTON_CHAT_APP_ID";
        /// <summary>
        /// After InitClient this is the caller's own list, not a copy, and OnConnected subscribes
        /// every name in it on each connect.
        /// </summary>
        private List<string> m_inChannels = new List<string>();
        private List<string> m_actualFriends = new List<string>();
        private List<string> m_favoriteFriends = new List<string>();
        private List<string> m_blockedUsers = new List<string>();
        private List<string> m_clanMembers = new List<string>();
        /// <summary>
        /// Every user met in any channel, one entry per name; AddChannelUsers adds entries and
        /// OnStatusUpdate drops them when the user goes offline.
        /// </summary>
        private List<ChannelUser> m_allChannelUsers = new List<ChannelUser>();
        /// <summary>
        /// Set when the app pauses and read in OnChatStateChange to register those names as friends
        /// again before reconnecting.
        /// </summary>
        private List<ChannelUser> m_allChannelUsersBackup = new List<ChannelUser>();
        /// <summary>
        /// Subset of m_allChannelUsers that are in the selected channel, rebuilt by
        /// UpdateSelectedChannelUsers.
        /// </summary>
        private List<ChannelUser> m_selectedChannelUsers = new List<ChannelUser>();
        /// <summary>
        /// SetMutedUser keeps these names in step with each ChannelUser's muted flag, so a name is
        /// added once and removed once.
        /// </summary>
        private List<string> m_mutedChannelUsers = new List<string>();

        static private PhotonChatClientHandler instance;

        private ChatClient m_chatClient;

        private ChatChannel m_selectedChannel;

        private AuthenticationValues ChatAuthentication;

        /// <summary>
        /// Per channel, how many messages have arrived, capped at m_maxHistoryLenght. OnConnected
        /// passes it as the history count when subscribing, so a reconnect asks for as many earlier
        /// messages as were received before.
        /// </summary>
        private Dictionary<string,int> channelHistoryLenght = new Dictionary<string,int>();

        private string test = string.Empty;

        private PhotonChatClientHandler()
        {
        }

        /// <summary>
        /// Returns the cached component, else the first one found in the scene, else a new
        /// GameObject named PhotonChatHandler carrying a fresh component; the result is cached for
        /// later calls.
        /// </summary>
        static internal PhotonChatClientHandler Instance
        {
            get
            {
                if (instance == null)
                {
                    PhotonChatClientHandler objTemp = (PhotonChatClientHandler)FindObjectOfType(typeof(PhotonChatClientHandler));
                    if (objTemp == null)
                    {
                        instance = new GameObject("PhotonChatHandler").AddComponent<PhotonChatClientHandler>();
                    }
                    else
                    {
                        instance = objTemp;
                    }
                }
                return instance;
            }
        }

        /// <summary>
        /// Disconnects any client this component already holds when Unity wakes it.
        /// </summary>
        private void Awake()
        {
            Debug.Log(GetType().ToString() + ":Awake");
            if (m_chatClient != null)
            {
                m_chatClient.Disconnect();
            }
        }

        /// <summary>
        /// Stores the settings, creates a new ChatClient that reports back to this handler and
        /// starts connecting; channels are subscribed later, in OnConnected. Returns Connect's
        /// result, and only success sets m_initialized, which the pause reconnect requires. Setting
        /// runInBackground keeps Update, and so Service, running while the app is not focused.
        /// </summary>
        public bool InitClient(string username, List<string> channelsToJoin, string startChannel = "", int maxHistoryLenght = 48, string chatVersion = "1.4.3", List<string> friends = null, List<string> clanMembers = null)
        {
            Debug.Log(GetType().ToString() + ":InitClient");
            Application.runInBackground = true;
            m_userName = username;
            m_chatVersion = chatVersion;
            m_maxHistoryLenght = maxHistoryLenght;
            m_chatClient = new ChatClient(this);
            
            if (friends != null)
            {
                m_actualFriends = friends;
                string[] friendsArray = new string[m_actualFriends.Count];

                for (int i = 0; i < friendsArray.Length; i++)
                {
                    friendsArray[i] = m_actualFriends[i];
                }

                // Registering friends with the chat client makes their status changes arrive
                // through OnStatusUpdate.
                m_chatClient.AddFriends(friendsArray);
                // Users already met keep the friend flag of the new list too.
                m_allChannelUsers.ForEach(x => x.friend = m_actualFriends.Contains(x.name));

                RaiseTheFriendListAddedEvent();
            }

            if (clanMembers != null)
            {
                m_clanMembers = clanMembers;
                string[] clanMembersArray = new string[m_clanMembers.Count];

                for (int i = 0; i < clanMembersArray.Length; i++)
                {
                    clanMembersArray[i] = m_clanMembers[i];
                }

                // Clan members are registered the same way for status updates but are not added to
                // m_actualFriends.
                m_chatClient.AddFriends(clanMembersArray);
            }

            // With an empty channel list the channels and selected name from an earlier call stay
            // in place. A startChannel that is not in the list is stored anyway and is then never
            // resolved by OnSubscribed.
            if (channelsToJoin.Count > 0)
            {
                m_inChannels = channelsToJoin;
                if (startChannel == string.Empty)
                {
                    m_selectedChannelName = channelsToJoin[0];
                }
                else
                {
                    m_selectedChannelName = startChannel;
                }
            }
            test += "connect=";
            // ConnectByUsingPreviousSettings and the pause reconnect use the same m_chatVersion.
            if (m_chatClient.Connect(m_appID, m_chatVersion, m_userName, null))
            {
                Debug.Log(GetType().ToString() + ":INIT DONE");
                m_initialized = true;
                test += "success ";
                return true;
            }
            test += "fail ";
            Debug.Log("Failed to connect chat client");
            return false;
        }

        /// <summary>
        /// Reuses the app ID, version and user name stored by InitClient and expects InitClient to
        /// have created m_chatClient already.
        /// </summary>
        public void ConnectByUsingPreviousSettings()
        {
            Debug.Log(GetType().ToString() + ":ConnectByUsingPreviousSettings");
            test += "reconnect=";
            if (m_chatClient.Connect(m_appID, m_chatVersion, m_userName, null))
            {
                Debug.Log("Successfull reconnection.");
                test += "success ";
            }
            else
            {
                Debug.Log("Failed to connect chat client");
                test += "fail ";
            }
        }

        /// <summary>
        /// The chat client only sends, receives and dispatches its callbacks while Service is
        /// called, so every callback in this class arrives during a frame's Update.
        /// </summary>
        void Update()
        {
            if (m_chatClient != null)
            {
                m_chatClient.Service();
            }
        }

        #region INTERFACE IMPLEMENTATION

        /// <summary>
        /// Runs once the connection is up; subscribes the stored channels and then announces the
        /// user as Online.
        /// </summary>
        public void OnConnected()
        {
            Debug.Log(GetType().ToString() + ":OnConnected");

            // Each channel is subscribed in its own call so each can carry its own history count;
            // a channel that OnGetMessages has never seen gets the client's default.
            for (int i = 0; i < m_inChannels.Count; i++)
            {
                if (channelHistoryLenght.ContainsKey(m_inChannels[i]))
                {
                    m_chatClient.Subscribe(new string[] { m_inChannels[i] }, channelHistoryLenght[m_inChannels[i]]);
                }
                else
                {
                    m_chatClient.Subscribe(new string[] { m_inChannels[i] });
                }
            }
            m_chatClient.SetOnlineStatus(ChatUserStatus.Online);
        }

        public void OnDisconnected()
        {

        }

        /// <summary>
        /// Only a Disconnected state, after a successful InitClient and while the pause flag is
        /// set, triggers the reconnect. Any state change clears the pause flag, so the reconnect
        /// happens only if Disconnected is the first change after the pause.
        /// </summary>
        public void OnChatStateChange(ChatState state)
        {
            Debug.Log(GetType().ToString() + ":OnChatStateChange");
            test += "ChatStateChange=" + state.ToString() + " ";

            if (state == ChatState.Disconnected && m_initialized && m_paused)
            {
                if (m_chatClient != null)
                {
                    if (m_chatClient.PublicChannels != null)
                    {
                        test += "subscription count" + m_chatClient.PublicChannels.Count + " ";
                    }
                    else
                    {
                        test += "no channels ";
                    }
                    // Names from the paused user list are registered as friends again so their
                    // status updates resume after reconnecting.
                    string[] friendsArray = new string[m_allChannelUsersBackup.Count];

                    for (int i = 0; i < friendsArray.Length; i++)
                    {
                        friendsArray[i] = m_allChannelUsersBackup[i].name;
                    }

                    m_chatClient.AddFriends(friendsArray);
                    // Connect's result is not checked; m_reconnecting is set either way, so the
                    // next OnSubscribed takes the back-from-pause path.
                    m_chatClient.Connect(m_appID, m_chatVersion, m_userName, null);
                    m_reconnecting = true;
                    test += "try to reconnect. ";
                }
                else if (m_chatClient == null)
                {
                    test += "Something went terrible wrong, chatclient is lost now it was initialized earlier successfully ";
                    Debug.Log("Something went terrible wrong, chatclient is lost now it was initialized earlier successfully.");
                }
                m_paused = false;
            }
            else
            {
                m_paused = false;
            }
        }

        /// <summary>
        /// Unity calls this with true when the app goes to the background and with false when it
        /// returns. Going away sets the pause flag, keeps the user list for a possible reconnect
        /// and shows the user as Away; coming back shows Online again without touching the flag.
        /// </summary>
        private void OnApplicationPause(bool state)
        {
            test += "OnApplicationPause=" + m_paused + " ";
            if (state)
            {
                m_paused = true;
                m_allChannelUsersBackup = m_allChannelUsers;
                if (m_chatClient != null)
                {
                    m_chatClient.SetOnlineStatus(ChatUserStatus.Away);
                }
            }
            else if (m_chatClient != null)
            {
                m_chatClient.SetOnlineStatus(ChatUserStatus.Online);
            }
        }

        /// <summary>
        /// Closes the chat connection when the application exits.
        /// </summary>
        private void OnApplicationQuit()
        {
            if (m_chatClient != null)
            {
                m_chatClient.Disconnect();
            }
        }

        void OnDisconnect()
        {
        }

        /// <summary>
        /// Set only by a successful InitClient; the pause reconnect in OnChatStateChange requires
        /// it.
        /// </summary>
        private bool m_initialized;
        /// <summary>
        /// True from the pause reconnect until the next OnSubscribed, which then raises the
        /// back-from-pause event instead of the success or error event.
        /// </summary>
        private bool m_reconnecting;
        private bool m_paused;

        /// <summary>
        /// Resolves the selected channel and raises the subscription events; which events depends
        /// on whether a pause reconnect is in progress.
        /// </summary>
        public void OnSubscribed(string[] channels, bool[] results)
        {
            Debug.Log(GetType().ToString() + ":OnSubscribed");

            bool wasSuccess = true;

            // results is read at the same index as channels. The loop stops at the first failure,
            // so a selected channel listed after a failed one is not resolved.
            for (int i = 0; i < channels.Length; i++)
            {
                if (results[i])
                {
                    if (m_selectedChannelName == channels[i])
                    {
                        m_selectedChannel = m_chatClient.PublicChannels[channels[i]];
                    }
                }
                else
                {
                    wasSuccess = false;
                    break;
                }
            }

            // During a reconnect the success check is ignored: the channel events and the
            // back-from-pause event are raised, and m_reconnecting is cleared so later
            // subscriptions take the normal path.
            if (!m_reconnecting)
            {
                if (wasSuccess)
                {
                    test += "subcridedSuccessfully ";
                    RaiseTheSubscribedChannelsEvent();
                    RaiseTheSelectedChannelEvent();
                    RaiseTheSelectedChannelUsersEvent();
                    RaiseTheSubscribedSuccessfullyEvent();
                }
                else
                {
                    test += "UnAbleToSubscribeAll ";
                    RaiseTheErrorEvent(PhotonError.UnAbleToSubscribeAll);
                }
            }
            else
            {
                test += "OnSubscribed RaiseTheBackFromThePauseEvent ";
                RaiseTheSubscribedChannelsEvent();
                RaiseTheSelectedChannelEvent();
                RaiseTheSelectedChannelUsersEvent();
                RaiseTheBackFromThePauseEvent();
                m_reconnecting = false;
            }

        }

        public void OnUnsubscribed(string[] channels)
        {
        }

        /// <summary>
        /// Counts one message per sender entry, never past m_maxHistoryLenght. With a cap of 48, a
        /// channel at 45 that receives 5 messages ends at 48; a channel seen for the first time
        /// with 3 messages is created at 0 and ends at 3.
        /// </summary>
        public void OnGetMessages(string channelName, string[] senders, object[] messages)
        {
            Debug.Log(GetType().ToString() + ":OnGetMessages");
            if (channelHistoryLenght.ContainsKey(channelName))
            {
                for (int i = 0; i < senders.Length; i++)
                {
                    if (channelHistoryLenght[channelName] < m_maxHistoryLenght)
                    {
                        channelHistoryLenght[channelName]++;
                    }
                }
            }
            else
            {
                channelHistoryLenght.Add(channelName, 0);
                for (int i = 0; i < senders.Length; i++)
                {
                    if (channelHistoryLenght[channelName] < m_maxHistoryLenght)
                    {
                        channelHistoryLenght[channelName]++;
                    }
                }
            }
            RaiseTheMessagesReceivedEvent();
        }

        /// <summary>
        /// Records that each sender is in channelName. A known user gains the channel once, with no
        /// duplicate; an unknown user gets a new entry flagged from the friend and clan lists. An
        /// empty senders list changes nothing.
        /// </summary>
        internal void AddChannelUsers(string channelName, List<string> senders)
        {
            Debug.Log(GetType().ToString() + ":AddChannelUsers(string channelName, List<string> senders)");
            bool found = false;
            for (int i = 0; i < senders.Count; i++)
            {
                found = false;
                for (int ii = 0; ii < m_allChannelUsers.Count; ii++)
                {
                    if (senders[i] == m_allChannelUsers[ii].name)
                    {
                        found = true;
                        if (!m_allChannelUsers[ii].inChannels.Contains(channelName))
                        {
                            m_allChannelUsers[ii].inChannels.Add(channelName);
                        }
                        break;
                    }
                }

                if (!found)
                {
                    ChannelUser cu = new ChannelUser() { name = senders[i], inChannels = new List<string>() { channelName } };
                    if (m_actualFriends.Count > 0)
                    {
                        // Contains on an empty list is false as well, so the Count check gives the
                        // same flag either way.
                        cu.friend = m_actualFriends.Contains(cu.name);
                    }
                    else
                    {
                        cu.friend = false;
                    }

                    if (m_clanMembers.Count > 0)
                    {
                        cu.clanMember = m_clanMembers.Contains(cu.name);
                    }
                    else
                    {
                        cu.clanMember = false;
                    }

                    m_allChannelUsers.Add(cu);
                    // New users are registered with the chat client so their status changes,
                    // including going offline, reach OnStatusUpdate.
                    m_chatClient.AddFriends(new string[] { cu.name });
                }
            }
        }

        /// <summary>
        /// Same rules as the list overload, for a single sender.
        /// </summary>
        internal void AddChannelUsers(string channelName, string sender)
        {
            Debug.Log(GetType().ToString() + ":AddChannelUsers(string channelName, string sender)");
            bool found = false;
            for (int i = 0; i < m_allChannelUsers.Count; i++)
            {
                if (sender == m_allChannelUsers[i].name)
                {
                    found = true;
                    if (!m_allChannelUsers[i].inChannels.Contains(channelName))
                    {
                        m_allChannelUsers[i].inChannels.Add(channelName);
                    }
                    break;
                }
            }

            if (!found)
            {
                ChannelUser cu = new ChannelUser() { name = sender, inChannels = new List<string>() { channelName } };
                if (m_actualFriends.Count > 0)
                {
                    cu.friend = m_actualFriends.Contains(cu.name);
                }
                else
                {
                    cu.friend = false;
                }

                if (m_clanMembers.Count > 0)
                {
                    cu.clanMember = m_clanMembers.Contains(cu.name);
                }
                else
                {
                    cu.clanMember = false;
                }

                m_allChannelUsers.Add(cu);
                m_chatClient.AddFriends(new string[] { cu.name });
            }
        }

        /// <summary>
        /// Only users already in m_allChannelUsers are affected, and only when the muted state
        /// actually changes, so repeat calls with the same value raise no events and leave no
        /// duplicate names.
        /// </summary>
        internal void SetMutedUser(string userName, bool canMute = true)
        {
            Debug.Log(GetType().ToString() + ":SetMutedUser");
            ChannelUser cu = m_allChannelUsers.Find(x => x.name == userName);
            if (cu != null)
            {
                if (canMute && !cu.muted)
                {
                    m_mutedChannelUsers.Add(userName);
                    cu.muted = true;
                    RaiseTheChannelUsersUpdatedEvent();
                    RaiseTheMutedUsersUpdated();
                }
                else if (!canMute && cu.muted)
                {
                    m_mutedChannelUsers.Remove(userName);
                    cu.muted = false;
                    RaiseTheChannelUsersUpdatedEvent();
                    RaiseTheMutedUsersUpdated();
                }
            }
        }

        internal void SetBlockedUser(string userName, bool canBlock = true)
        {
            Debug.Log(GetType().ToString() + ":SetBlockedUser");
        }

        /// <summary>
        /// Sends a friend request only for a known user not yet flagged as friend, and a removal
        /// only for one flagged as friend; unknown names are ignored.
        /// </summary>
        internal void SetNewFriendRequest(string userName, bool canAddFriend = true)
        {
            Debug.Log(GetType().ToString() + ":SetNewFriendRequest");
            ChannelUser cu = m_allChannelUsers.Find(x => x.name == userName);
            if (cu != null)
            {
                if (canAddFriend && !cu.friend)
                {
                    // The local friend flag is not changed here; it changes only when InitClient
                    // receives a new friend list.
                    Account.Instance.FriendRequest(userName);
                }
                else if (!canAddFriend && cu.friend)
                {
                    Account.Instance.RemoveFriend(userName);
                }
            }
        }

        /// <summary>
        /// Acts only on a user in m_allChannelUsers who is flagged as friend; any other name is
        /// ignored.
        /// </summary>
        internal void SetFriendFavorite(string userName, bool canFavorite = true)
        {
            Debug.Log(GetType().ToString() + ":SetFriendFavorite");
            ChannelUser cu = m_allChannelUsers.Find(x => x.name == userName);
            if (cu != null)
            {
                if (cu.friend)
                {
                    if (canFavorite)
                    {
                        Account.Instance.FavoriteFriend(userName);
                    }
                    else if (!canFavorite)
                    {
                        Account.Instance.FavoriteFriend(userName);
                    }
                }
            }
        }

        /// <summary>
        /// Acts only on a user in m_allChannelUsers who is flagged as friend; any other name is
        /// ignored.
        /// </summary>
        internal void SetFriendBlocked(string userName, bool canBlock = true)
        {
            Debug.Log(GetType().ToString() + ":SetFriendBlocked");
            ChannelUser cu = m_allChannelUsers.Find(x => x.name == userName);
            if (cu != null)
            {
                if (cu.friend)
                {
                    if (canBlock)
                    {
                        Account.Instance.BlockFriend(userName);
                    }
                    else if (!canBlock)
                    {
                        Account.Instance.BlockFriend(userName);
                    }
                }
            }
        }

        /// <summary>
        /// With no selected channel yet the list is left empty. The list is rebuilt in place, so
        /// handlers holding the list from earlier events see the new contents.
        /// </summary>
        internal void UpdateSelectedChannelUsers(bool sortByName = true)
        {
            Debug.Log(GetType().ToString() + ":UpdateSelectedChannelUsers");
            m_selectedChannelUsers.Clear();

            for (int i = 0; i < m_allChannelUsers.Count; i++)
            {
                if (m_selectedChannel != null && m_allChannelUsers[i].inChannels.Contains(m_selectedChannel.Name))
                {
                    m_selectedChannelUsers.Add(m_allChannelUsers[i]);
                }
            }
            if (sortByName)
            {
                // string.CompareTo orders names by the current culture's rules, not by ordinal
                // character codes.
                m_selectedChannelUsers.Sort((ChannelUser u1, ChannelUser u2) => { return (u1.name.CompareTo(u2.name)); });
            }
            test += "RaiseTheChannelUsersUpdatedEvent";
            // The updated event is raised on every call, even when the rebuilt list equals the
            // previous one.
            RaiseTheChannelUsersUpdatedEvent();
        }

        /// <summary>
        /// Returns true once the message is handed to the client, which happens only when a client
        /// exists, the channel is one of m_inChannels and the anti-spam filter returns true;
        /// otherwise nothing is sent.
        /// </summary>
        public bool PublishMessage(string channelName, string message)
        {
            Debug.Log(GetType().ToString() + ":PublishMessage");
            if (m_chatClient != null 
                && m_inChannels.Contains(channelName) 
                && AntiSpamSystem.AntiSpamFilter.Instance.FilterText(message))
            {
                m_chatClient.PublishMessage(channelName, message);
                return true;
            }
            return false;
        }

        public void OnPrivateMessage(string sender, object message, string channelName)
        {
            // as the ChatClient is buffering the messages for you, this GUI doesn't need to do anything here
            Debug.Log(GetType().ToString() + ":OnPrivateMessage");
        }

        /// <summary>
        /// A player leaving the Photon room is treated as that name going offline in chat, through
        /// the same path as a chat status update.
        /// </summary>
        void OnPhotonPlayerDisconnected(PhotonPlayer player)
        {
            Debug.Log(GetType().ToString() + ":OnPhotonPlayerDisconnected");
            test += "OnPhotonPlayerDisconnected=" + player.name + " ";
            OnStatusUpdate(player.name, ChatUserStatus.Offline, false, string.Empty);
        }

        /// <summary>
        /// Offline removes the user from the tracked lists; any other status is only stored on the
        /// user's entry.
        /// </summary>
        public void OnStatusUpdate(string user, int status, bool gotMessage, object message)
        {
            Debug.Log(GetType().ToString() + ":OnStatusUpdate");
            if (m_reconnecting)
            {
                test += "RECONNECTING";
            }
                test += "OnStatusUpdate=" + user + "=" + status + " ";

            // update buddylist
            if (status == ChatUserStatus.Offline)
            {
                // Walking backwards keeps RemoveAt from shifting entries that are still to be
                // checked, and every entry with that name is removed.
                for (int i = m_allChannelUsers.Count - 1; i >= 0; i--)
                {
                    if (m_allChannelUsers[i].name == user)
                    {
                        m_allChannelUsers.RemoveAt(i);
                        m_chatClient.RemoveFriends(new string[] { user });
                    }
                }
                // Rebuilding the selected users also raises the channel-users-updated event, so
                // views drop the user that went offline.
                UpdateSelectedChannelUsers(true);
            }
            else
            {
                for (int i = m_allChannelUsers.Count - 1; i >= 0; i--)
                {
                    if (m_allChannelUsers[i].name == user)
                    {
                        // The status is stored without raising any event, and a name not in the
                        // list is ignored.
                        m_allChannelUsers[i].status = (UserStatus)status;
                    }
                }
            }
        }

        #endregion INTERFACE IMPLEMENTATION
    }
}
