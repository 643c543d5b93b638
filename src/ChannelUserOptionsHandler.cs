using UnityEngine;

using PhotonChatGUI.ChatClientHandler;

using PhotonChatGUI.ChannelUserOptions;

public class ChannelUserOptionsHandler : MonoBehaviour
{
    ChatListComponent m_target;


    public UILabel m_muteUser, m_addFriend;

    GameObject inputBlocker;

    bool initialized = false;

    /// <summary>
    /// These flags hold the action to request: true means mute or add, and false means undo.
    /// </summary>
    bool canMute = true, canAddFriend = true;

    #region Unity Methods
    // Use this for initialization
    void Start()
    {
        // A full-screen blocker catches clicks outside the pop-up and closes it.
        inputBlocker = (GameObject)Instantiate(Resources.Load("InputBlocker"), Vector3.zero, Quaternion.identity);
        inputBlocker.GetComponent<UIButton>().onClick.Add(new EventDelegate(this, "OnInputBlockerHit"));
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Initialize User Menu which will be activated on user hit event.
    /// </summary>
    public void Initialize(ChatListComponent _target ,bool _userMuted, bool _friend)
    {
        m_target = _target;
        // The label shows the action that will be taken, which is the inverse of the current
        // state.
        m_muteUser.text = _userMuted == true ? "Allow Speak":"Mute";
        canMute = !_userMuted;

        m_addFriend.text = _friend == true ? "Remove Friend" : "Add Friend";
        canAddFriend = !_friend;
    }


    /// <summary>
    /// When user hits a related button on the menu.
    /// </summary>
    public void OnSelectedOption()
    {
        Debug.Log("OnSelectedOption");
        // See wich button has been pressed.
        if (UIButton.current != null)
        {
            // Get Comp
            if (UIButton.current.gameObject.GetComponent<ChannelUserOptionEvent>() != null)
            {
                ChannelUserOptionEvent comp = UIButton.current.gameObject.GetComponent<ChannelUserOptionEvent>();
                // Check on which option button the user hit

                switch (comp.option)
                {
                    case ChannelUserOption.BLOCK_FRIEND:
                        Debug.Log("BLOCK_FRIEND");
                        PhotonChatClientHandler.Instance.SetFriendBlocked(m_target.UserName);
                        break;

                    case ChannelUserOption.FAVORITE_FRIEND:
                        Debug.Log("FAVORITE_FRIEND");
                        PhotonChatClientHandler.Instance.SetFriendFavorite(m_target.UserName);
                        break;

                    case ChannelUserOption.ADD_FRIEND:
                        Debug.Log("ADD_FRIEND");
                        // canAddFriend false means the target is already a friend, so the request
                        // passes false.
                        PhotonChatClientHandler.Instance.SetNewFriendRequest(m_target.UserName, canAddFriend);
                        break;

                    case ChannelUserOption.MUTE_USER:
                        Debug.Log("MUTE_USER");
                            PhotonChatClientHandler.Instance.SetMutedUser(m_target.UserName, canMute);
                        break;
                }
            }

            // The pop-up closes on any button click, even one without an option component or with
            // an unhandled option.
            OnPopUpClose();
        }
    }


    /// <summary>
    /// When User hits the background between popup menu and game, the popup closes.
    /// </summary>
    public void OnInputBlockerHit(GameObject go)
    {
        OnPopUpClose();
    }

    public void OnPopUpClose()
    {
        // The blocker is destroyed first because this object's own destruction ends the method.
        DestroyImmediate(inputBlocker);
        DestroyImmediate(gameObject);
    }
    #endregion
}
