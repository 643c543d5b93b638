/// <summary>
/// A friend request notification: a request the player sent (SenderType.You), one sent to the
/// player (SenderType.Other), or the answer to one the player sent (NotificationSenderType.Friends,
/// with Accepted telling the answer). Friend holds the other user, the proposer and the message.
/// </summary>
public class FriendNotification : BaseNotification
{
	private Friend m_friend;
	private bool m_accepted;

	public Friend Friend
	{
		get { return m_friend; }
		set { m_friend = value; }
	}

	public bool Accepted
	{
		get { return m_accepted; }
		set { m_accepted = value; }
	}
}
