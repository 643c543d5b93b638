using UnityEngine;
using System.Collections.Generic;
using PhotonChatGUI.ChatClientHandler;
using ExitGames.Client.Photon.Chat;
using PhotonChatGUI.ChannelUserHandling;

/// <summary>
/// The global chat window: connects the chat as the player who logged in, to the channels it lists,
/// shows the window once they are subscribed, and the selected channel's messages without those of
/// muted users. The senders become the channel's users; the player's friends and favourites are
/// handed to the chat, which starts again whenever the account's friends change.
/// </summary>
public class GlobalChatHandler : MonoBehaviour
{
    public List<string> channels = new List<string>();
    public GameObject window;
    public UILabel channelList;
    public UITextList messageList;

    PhotonChatClientHandler m_handler;
    string m_userName = string.Empty;
    ChatChannel m_channel;
    List<string> m_mutedUsers = new List<string>();

    void Awake()
    {
        m_handler = PhotonChatClientHandler.Instance;
        m_handler.onSubscribedChannels += OnSubscribedChannels;
        m_handler.onSelectedChannel += OnSelectedChannel;
        m_handler.onNewMessagesReceived += OnNewMessagesReceived;
        m_handler.onMutedUsersUpdated += OnMutedUsersUpdated;
        Account.Instance.onFriendsUpdatedEvent += OnFriendsUpdated;
    }

    void OnDestroy()
    {
        if (m_handler != null)
        {
            m_handler.onSubscribedChannels -= OnSubscribedChannels;
            m_handler.onSelectedChannel -= OnSelectedChannel;
            m_handler.onNewMessagesReceived -= OnNewMessagesReceived;
            m_handler.onMutedUsersUpdated -= OnMutedUsersUpdated;
        }
        Account.Instance.onFriendsUpdatedEvent -= OnFriendsUpdated;
    }

    void Update()
    {
        if (Account.Instance.GetLoggedIn() && m_userName != Account.Instance.userName)
        {
            m_userName = Account.Instance.userName;
            List<string> friends = new List<string>();
            foreach (Friend friend in Account.Instance.GetFriendList())
            {
                if (friend.friendState == FriendState.Friends || friend.friendState == FriendState.Favorites)
                {
                    friends.Add(friend.name);
                }
            }
            m_handler.InitClient(m_userName, new List<string>(channels), friends: friends);
        }
    }

    /// <summary>
    /// The next Update starts the chat again with the new friends.
    /// </summary>
    void OnFriendsUpdated(ref AccountFriendsUpdatedEvent e)
    {
        m_userName = string.Empty;
    }

    void OnSubscribedChannels(object sender, SubscribedChannelsEvent e)
    {
        window.SetActive(true);
        channelList.text = string.Join("\n", e.InChannels.ToArray());
    }

    void OnSelectedChannel(object sender, SelectedChannelEvent e)
    {
        m_channel = e.SelectedChannel;
        ShowMessages();
    }

    void OnNewMessagesReceived(object sender, System.EventArgs e)
    {
        if (m_channel == null)
        {
            return;
        }
        m_handler.AddChannelUsers(m_channel.Name, m_channel.Senders);
        m_handler.UpdateSelectedChannelUsers();
        ShowMessages();
    }

    void OnMutedUsersUpdated(object sender, MutedUsersEvent e)
    {
        m_mutedUsers = e.mutedUsers;
        ShowMessages();
    }

    void ShowMessages()
    {
        messageList.Clear();
        if (m_channel == null)
        {
            return;
        }
        for (int i = 0; i < m_channel.MessageCount; i++)
        {
            if (!m_mutedUsers.Contains(m_channel.Senders[i]))
            {
                messageList.Add(m_channel.Senders[i] + ": " + m_channel.Messages[i]);
            }
        }
    }
}
