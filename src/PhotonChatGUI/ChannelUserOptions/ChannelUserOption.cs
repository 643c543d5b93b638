using ExitGames.Client.Photon.Chat;
using UnityEngine;
using PhotonChatGUI.ChatClientHandler;

namespace PhotonChatGUI.ChannelUserOptions
{
    /// <summary>
    /// Specific user options including: mute, add as frind, favorite, block... 
    /// </summary>
    public enum ChannelUserOption
    {
        /// <summary>
        /// Declaration order fixes the values, from MUTE_USER 0 to BLOCK_FRIEND 3.
        /// </summary>
        MUTE_USER,
        ADD_FRIEND,
        FAVORITE_FRIEND,
        BLOCK_FRIEND
    }
}
