/*
 * Event argument classes for the chat client handler. Each one carries a single piece of state to
 * subscribers: subscribed channel names, the selected ChatChannel, a username with its channels,
 * the selected channel's users, muted or friend names, or an error type. GlobalChatHandler and
 * GlobalChatTyping read InChannels, SelectedChannel and mutedUsers from them.
 */
using System;
using ExitGames.Client.Photon.Chat;
using PhotonChatGUI.ChannelUserHandling;

namespace PhotonChatGUI.ChatClientHandler
{
    #region Subscribed Channels Event
    public class SubscribedChannelsEvent : System.EventArgs
    {
        public System.Collections.Generic.List<string> InChannels { get; set; }
    }
    #endregion

    #region Subscribed Selected Channel
    public class SelectedChannelEvent : System.EventArgs
    {
        public ExitGames.Client.Photon.Chat.ChatChannel SelectedChannel { get; set; }
    }
    #endregion

    #region Subscribed Subscribed Successfully
    public class SubscribedSuccessfullyEvent : System.EventArgs
    {
        public string Username { get; set; }
        /// <summary>
        /// List fields start as empty lists, so a subscriber can iterate them even if the sender
        /// fills nothing in. The auto-properties InChannels and Username start as null.
        /// </summary>
        public System.Collections.Generic.List<string> InThechannels = new System.Collections.Generic.List<string>();
    }
    #endregion

    #region Selected Channel Users 
    public class SelectedChannelUsersEvent : System.EventArgs
    {
        public System.Collections.Generic.List<ChannelUser> SelectedChannelUsers = new System.Collections.Generic.List<ChannelUser>();
    }
    #endregion

    #region Muted users 
    public class MutedUsersEvent : System.EventArgs
    {
        public System.Collections.Generic.List<string> mutedUsers = new System.Collections.Generic.List<string>();
    }
    #endregion

    #region Friendlist Users 
    public class FriendListUpdateEvent : System.EventArgs
    {
        public System.Collections.Generic.List<string> friends = new System.Collections.Generic.List<string>();
    }
    #endregion

    #region Photon Error Event
    public class PhotonChatErrorEvent : System.EventArgs
    {
        public PhotonError errortype;
    }
    #endregion
}
