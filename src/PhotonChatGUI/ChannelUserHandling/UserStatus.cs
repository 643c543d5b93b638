namespace PhotonChatGUI.ChannelUserHandling
{
    /// <summary>
    /// A chat user's status. The values are those of Photon Chat's ChatUserStatus, so the integer
    /// a status update carries casts straight to it.
    /// </summary>
    public enum UserStatus
    {
        Offline = 0,
        Invisible = 1,
        Online = 2,
        Away = 3,
        DND = 4,
        LFG = 5,
        Playing = 6
    }
}
