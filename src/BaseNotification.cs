/// <summary>
/// Base of the notifications the account's friends updates carry; SenderType tells who they come from.
/// </summary>
public class BaseNotification
{
	private SenderType m_senderType;

	public SenderType SenderType
	{
		get { return m_senderType; }
		set { m_senderType = value; }
	}
}
