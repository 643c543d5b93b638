using UnityEngine;
using PhotonChatGUI.ChannelUserHandling;
using PhotonChatGUI;
using ExitGames.Client.Photon.Chat;
using PhotonChatGUI.ChatClientHandler;

/// <summary>
/// It has no members and is only a placeholder component.
/// </summary>
public class GlobalChatUserList : MonoBehaviour
{
}
