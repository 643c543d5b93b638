using UnityEngine;

/// <summary>
/// Pop-up that asks whether to unblock the selected user; SelectedBlockedUser handles its buttons.
/// </summary>
public class BlockedUserPopUp : MonoBehaviour 
{
	[SerializeField]
	private UIButton m_unBlockButton;
	[SerializeField]
	private UIButton m_cancelButton;
	[SerializeField]
	private UIButton m_closeButton;

	public UIButton UnBlockButton
	{
		get { return m_unBlockButton; }
	}

	public UIButton CancelButton
	{
		get { return m_cancelButton; }
	}

	public UIButton CloseButton
	{
		get { return m_closeButton; }
	}
}
