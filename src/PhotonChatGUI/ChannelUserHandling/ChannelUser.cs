using System.Collections.Generic;
using UnityEngine;

using ExitGames.Client.Photon.Chat;

using PhotonChatGUI.ChatClientHandler;


namespace PhotonChatGUI.ChannelUserHandling
{
    /// <summary>
    /// User Class saves data from connected users
    /// </summary>
    public class ChannelUser
    {
        /// <summary>
        /// These flags are local view state that the options pop-up reads to label and toggle its
        /// actions.
        /// </summary>
        public bool muted = false;
        public bool friend = false;
        public bool clanMember = false;

        /// <summary>
        /// User name
        /// </summary>
        public string name = string.Empty;

        /// <summary>
        /// Users current channels
        /// </summary>
        public List<string> inChannels = new List<string>();

        /// <summary>
        /// Current User Status
        /// </summary>
        public UserStatus status = UserStatus.Online;
    }
}
