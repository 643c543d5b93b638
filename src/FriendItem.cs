/*
 * Displays one friend as a grid row, showing the friend's name and online state and exposing the
 * row's button.
 */
using UnityEngine;

public class FriendItem : MonoBehaviour 
{
	[SerializeField]
	private UIButton m_friendButton;
	[SerializeField]
	private Friend m_info;

	[SerializeField]
	private UILabel m_nameLabel;
	[SerializeField]
	private UILabel m_stateLabel;
	[SerializeField]
	private UISprite m_iconSprite;

	public UIButton FriendButton
	{
		get { return m_friendButton; }
	}
	public Friend UserInfo
	{
		set
		{
			// Only the first assignment binds the row, and later assignments leave it unchanged.
			// Any state other than Online, including Playing, shows a red icon and "Away".
			if(m_info == null)
			{
				m_info = value;
				m_nameLabel.text = value.name;
				m_iconSprite.color = value.onlineState == OnlineState.Online ? Color.green : Color.red;
				m_stateLabel.text = value.onlineState == OnlineState.Online ? "Now" : "Away"; 
			}
		}
		get { return m_info; }
	}
}
