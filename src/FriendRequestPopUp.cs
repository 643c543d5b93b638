/*
 * Holds the accept, decline, block and close buttons of a friend request pop-up and exposes them
 * read-only so other components can attach their handlers.
 */
using UnityEngine;

public class FriendRequestPopUp : MonoBehaviour 
{
	[SerializeField]
	private UIButton m_acceptButton;
	[SerializeField]
	private UIButton m_declineButton;
	[SerializeField]
	private UIButton m_blockButton;
	[SerializeField]
	private UIButton m_closeButton;

	public UIButton AcceptButton
	{
		get { return m_acceptButton; }
	}
	public UIButton DeclineButton
	{
		get { return m_declineButton; }
	}
	public UIButton BlockButton
	{
		get { return m_blockButton; }
	}
	public UIButton CloseButton
	{
		get { return m_closeButton; }
	}
	
}
