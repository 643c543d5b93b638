/*
 * Displays one friend request notification as a row and exposes its open and remove buttons.
 */
using UnityEngine;

public class FriendRequestItem : MonoBehaviour 
{
	[SerializeField]
	private UILabel m_byUser;
	[SerializeField]
	private UILabel m_topic;
	[SerializeField]
	private UILabel m_madeDate;
	[SerializeField]
	private UILabel m_message;

	[SerializeField]
	private UIButton m_button;
	[SerializeField]
	private UIButton m_removeButton;

	private FriendNotification m_notificationInfo;

	public UIButton ItemButton
	{
		get { return m_button; }
	}
	public UIButton RemoveButton
	{
		get { return m_removeButton; }
	}

	public FriendNotification Info
	{
		set
		{
			// The row binds only once: a null value and any later assignment are ignored.
			if(m_notificationInfo == null && value != null)
			{
				m_notificationInfo = value;

				// Both sender types fill the same labels from the request and differ only in the
				// topic text. The date label always gets a fixed text. Any other sender type
				// leaves the labels untouched.
				if(value.SenderType == SenderType.You)
				{
					m_topic.text = "Received Friend Request";
					m_madeDate.text = "00.00.00";
					m_message.text = value.Friend.msg;
					m_byUser.text = value.Friend.proposer;
				}
				else if(value.SenderType == SenderType.Other)
				{
					m_topic.text = "Sent Friend Request";
					m_madeDate.text = "00.00.00";
					m_message.text = value.Friend.msg;
					m_byUser.text = value.Friend.proposer;
				}
			}
		}

		get { return m_notificationInfo; }
	}
}
