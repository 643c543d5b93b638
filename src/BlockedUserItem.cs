using UnityEngine;

/// <summary>
/// Row for one blocked user in the blocked users grid: the user's name and an unblock button.
/// </summary>
public class BlockedUserItem : MonoBehaviour 
{
	[SerializeField]
	private UIButton m_unBlockButton;
	[SerializeField]
	private UILabel m_nameLabel;

	private Friend m_info;

	public UIButton UnBlockButton
	{
		get { return m_unBlockButton; }
	}

	public Friend UserInfo
	{
		set
		{
			m_info = value;
			m_nameLabel.text = value.name;
		}
		get { return m_info; }
	}
}
