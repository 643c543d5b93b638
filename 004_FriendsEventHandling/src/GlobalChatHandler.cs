using UnityEngine;
using PhotonChatGUI.ChatClientHandler;
using ExitGames.Client.Photon.Chat;
using PhotonChatGUI.ChannelUserHandling;

/// <summary>
/// It has no members; adding behaviour here changes nothing unless the component is placed in a
/// scene.
/// </summary>
public class GlobalChatHandler : MonoBehaviour
{
}
