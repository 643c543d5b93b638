using UnityEngine;


namespace PhotonChatGUI.ChannelUserOptions
{
    /// <summary>
    /// Attached to every option button of the channel user pop-up.
    /// Tells which option the button stands for.
    /// </summary>
    public class ChannelUserOptionEvent : MonoBehaviour
    {

        /// <summary>
        /// Buttons left at the default act as ADD_FRIEND.
        /// </summary>
        public ChannelUserOption option = ChannelUserOption.ADD_FRIEND;
    }

}
