/*
 * Shared chat enums and delegates: an authentication kind stored as a byte with None at 255, and
 * handlers for one private message or for lists of public senders and messages on a channel. Also
 * defines error, spam and sender categories.
 */
using System.Collections.Generic;

namespace ExitGames.Client.Photon.Chat
{
    public enum CustomAuthenticationType : byte
    {
        Custom = 0,
        Steam = 1,
        Facebook = 2,
        None = byte.MaxValue
    }
}

namespace PhotonChatGUI
{
    public delegate void OnGetPrivateMessage(string sender, string message, string channelName);

    public delegate void OnGetPublicMessages(List<string> senders, List<string> messages, string channelName);
}

namespace PhotonChatGUI.ChatClientHandler
{
    public enum PhotonError
    {
        UnAbleToSubscribeAll,
        UnWantedDisconnection
    }
}

namespace AntiSpamSystem
{
    public enum SpammingType
    {
        FloodError,
        SimilarityError,
        GreyWordError,
        BlackWordError
    }
}

public enum SenderType { You, Other, Clan }
