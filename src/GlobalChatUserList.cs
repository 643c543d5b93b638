/*
 * Both chat handler events feed one method, which stores the given user list and rebuilds the grid
 * from scratch, destroying the previous items before adding one child per user. A click on an item
 * looks that user up again in the stored list by name and opens an options pop-up with the user's
 * muted and friend flags.
 */
using UnityEngine;
using System.Collections.Generic;
using PhotonChatGUI.ChannelUserHandling;
using PhotonChatGUI;
using ExitGames.Client.Photon.Chat;
using PhotonChatGUI.ChatClientHandler;

/// <summary>
/// The users of the selected channel, one item each, coloured by their state; picking one opens
/// the user's options.
/// </summary>
public class GlobalChatUserList : MonoBehaviour
{
    public UIGrid grid;
    public GameObject prefab_user;
    public Transform popUpParent;

    PhotonChatClientHandler m_handler;
    /// <summary>
    /// Kept between rebuilds so OnUserPicked can find the flags of a clicked item.
    /// </summary>
    List<ChannelUser> m_users = new List<ChannelUser>();
    List<GameObject> m_items = new List<GameObject>();

    void Awake()
    {
        m_handler = PhotonChatClientHandler.Instance;
        m_handler.onSelectedChannelUsers += OnChannelUsers;
        m_handler.onChannelUsersUpdated += OnChannelUsers;
    }

    void OnDestroy()
    {
        if (m_handler != null)
        {
            m_handler.onSelectedChannelUsers -= OnChannelUsers;
            m_handler.onChannelUsersUpdated -= OnChannelUsers;
        }
    }

    void OnChannelUsers(object sender, SelectedChannelUsersEvent e)
    {
        m_users = e.SelectedChannelUsers;
        for (int i = 0; i < m_items.Count; i++)
        {
            // Destroyed immediately so Reposition below lays out only the new items.
            NGUITools.DestroyImmediate(m_items[i]);
        }
        m_items.Clear();

        for (int i = 0; i < m_users.Count; i++)
        {
            GameObject go = NGUITools.AddChild(grid.gameObject, prefab_user);
            go.name = m_users[i].name;
            ChatListComponent item = go.GetComponent<ChatListComponent>();
            item.UserName = m_users[i].name;
            // Any status other than Online is shown grey.
            item.SetStateColor(m_users[i].status == UserStatus.Online ? Color.green : Color.grey);
            item.muteIcon.enabled = m_users[i].muted;
            item.friendIcon.enabled = m_users[i].friend;
            go.GetComponent<UIButton>().onClick.Add(new EventDelegate(this, "OnUserPicked"));
            m_items.Add(go);
        }
        grid.Reposition();
    }

    public void OnUserPicked()
    {
        ChatListComponent item = UIButton.current.GetComponent<ChatListComponent>();
        // Matching relies on UserName being set to the same name in OnChannelUsers.
        ChannelUser user = m_users.Find(x => x.name == item.UserName);
        GameObject popUp = NGUITools.AddChild(popUpParent.gameObject, (GameObject)Resources.Load("ChannelUserOptionsPopUp"));
        popUp.GetComponent<ChannelUserOptionsHandler>().Initialize(item, user.muted, user.friend);
    }
}
