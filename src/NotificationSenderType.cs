/// <summary>
/// Sender types of the notifications that the friends system sends rather than a user. They are
/// SenderType values (FRNotificationHandler switches on a notification's SenderType), taken from
/// those the request lists leave out.
/// </summary>
public static class NotificationSenderType
{
	// The answer to a friend request the player sent.
	public const SenderType Friends = SenderType.Clan;
}
