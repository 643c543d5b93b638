using UnityEngine;

using System.Collections.Generic;

using PhotonChatGUI.Others;

public class FRNotificationHandler : MonoBehaviour
{
    #region Variables
    GameObject m_prefab_notificationPopUp;
    List<FriendNotification> m_notificationInfos = new List<FriendNotification>();
    /// <summary>
    /// The field is declared as a List, and StackList must derive from it.
    /// </summary>
    List<FRNotificationPopUp> m_popUps = new StackList<FRNotificationPopUp>();

    bool m_ReadingState;
    // The user whose answers the list holds.
    string m_user;

    [SerializeField]
    UIGrid m_grid;

    [SerializeField]
    int m_startDepth = 5, m_maxInView = 3;

    GameObject inputBlocker;
    #endregion Variables

    #region Unity Methods

    void Awake()
    {
        m_prefab_notificationPopUp = (GameObject)Resources.Load("FRNotificationPopUp");
        inputBlocker = (GameObject)Instantiate(Resources.Load("InputBlocker"), Vector3.zero, Quaternion.identity);

        m_grid.sorting = UIGrid.Sorting.Alphabetic;

        SetDefaultView();
    }

    void OnEnable()
    {
        Account.Instance.onFriendsUpdatedEvent += ListenFriendsUpdated;
    }


    void OnDisable()
    {
        Account.Instance.onFriendsUpdatedEvent -= ListenFriendsUpdated;
    }

    /// <summary>
    /// The answers to the player's requests in the friends update become the notifications. The
    /// server gives each answer once, so the player's earlier ones stay until removed, and the
    /// pop-ups shown are laid out again to match the list.
    /// </summary>
    void ListenFriendsUpdated(ref AccountFriendsUpdatedEvent e)
    {
        List<FriendNotification> answers = m_user == Account.Instance.userName ? m_notificationInfos : new List<FriendNotification>();
        m_user = Account.Instance.userName;
        for (int i = 0; i < e.notifications.Count; i++)
        {
            FriendNotification notification = e.notifications[i] as FriendNotification;
            if (notification != null && notification.SenderType == NotificationSenderType.Friends)
            {
                answers.Add(notification);
            }
        }
        SetNotificationInfo(answers);
        if (m_popUps.Count > 0)
        {
            SetReadingView();
        }
    }
    #endregion Unity Methods

    #region API Public Methods

    /// <summary>
    /// Set the notification info so the class knows which prefabs pop up.
    /// </summary>
    /// <param name="notificationsInfo"></param>
    public void SetNotificationInfo(List<FriendNotification> notificationsInfo)
    {
        m_notificationInfos = notificationsInfo;

    }

    public void UpdateNotificationTemplates()
    {

    }


    /// <summary>
    /// Prepations when user presses on friends button.
    /// Set the depth so that notifications are in front.
    /// Pop up the latest notifications, up to the max in view.
    /// </summary>
    public void SetReadingView()
    {
        // Every existing pop-up is destroyed and rebuilt from m_notificationInfos on each call.
        for (int i = m_popUps.Count - 1; i >= 0; i--)
        {
            NGUITools.DestroyImmediate(m_popUps[i].gameObject);
        }

        m_popUps.Clear();

        // Only the newest m_maxInView entries are shown; with 5 infos and 3 in view, indices 4, 3
        // and 2 are shown.
        int maxInView = m_maxInView;
        string msg = string.Empty;

        // Latest first in the list.
        for (int i = m_notificationInfos.Count - 1; i >= 0; i--)
        {
            GameObject notification = (GameObject)Instantiate(m_prefab_notificationPopUp, Vector3.zero, Quaternion.identity);
            notification.transform.parent = transform;
            notification.transform.localPosition = Vector3.zero;
            notification.transform.localScale = Vector3.one;
            notification.transform.rotation = Quaternion.identity;

            FRNotificationPopUp comp = notification.GetComponent<FRNotificationPopUp>();

            switch (m_notificationInfos[i].SenderType)
            {
                case NotificationSenderType.Friends:
                    // Only friend notices set msg; other sender types reuse the previous text or
                    // an empty one.
                    msg = m_notificationInfos[i].Friend.proposer + " ";
                    msg += m_notificationInfos[i].Accepted ? "is your friend now." : "declined your request.";
                    break;
            }

            // OrderID is the index into m_notificationInfos, used later for RemoveAt, so the list
            // must not change between build and click.
            comp.OrderID = i;
            comp.SetText(msg);
            // A newer entry gets a higher depth and is drawn on top.
            notification.GetComponent<UIWidget>().depth = m_startDepth + i;

            comp.NotificationButton.onClick.Add(new EventDelegate(this, "OnNotificationClick"));
            comp.RemoveButton.onClick.Add(new EventDelegate(this, "OnNotificationRemoveButtonClick"));

            notification.name = "Notification" + i;

            // Quickstorage for state system.
            m_popUps.Add(comp);
            // A maxInView of 0 never reaches zero again and shows all entries.
            maxInView--;
            if (maxInView == 0)
                break;
        }

        m_grid.Reposition();
    }


    /// <summary>
    /// When Notification has been pushed the "X" on the top right of the popup.
    /// Only allowed on reading view state.
    /// </summary>
    public void OnNotificationRemoveButtonClick()
    {
        if (UIButton.current != null)
        {
            // The remove button sits inside the pop-up.
            FRNotificationPopUp comp = UIButton.current.GetComponentInParent<FRNotificationPopUp>();
            if (comp != null)
            {
                // Removal is ignored unless m_ReadingState is true, which the first notification
                // click sets.
                if (m_ReadingState)
                {
                    m_notificationInfos.RemoveAt(comp.OrderID);
                    m_popUps.Remove(comp);
                    NGUITools.DestroyImmediate(comp.gameObject);
                    // The list is rebuilt so the indices and OrderIDs match again after the
                    // removal.
                    SetReadingView();
                }
            }
        }
    }

    /// <summary>
    /// Notification Click activates the reading view where the user can remove the notifications.
    /// </summary>
    public void OnNotificationClick()
    {
        if (UIButton.current != null)
        {
            FRNotificationPopUp comp = UIButton.current.GetComponent<FRNotificationPopUp>();
            if (comp != null)
            {
                if (!m_ReadingState)
                {
                    SetReadingState();
                }
                else
                {
                    m_notificationInfos.RemoveAt(comp.OrderID);
                    m_popUps.Remove(comp);
                    NGUITools.DestroyImmediate(comp.gameObject);
                    SetReadingView();
                }
            }
        }
    }

    void SetReadingState()
    {
        // The blocker from Awake, or one destroyed on a hit, is recreated only when it is missing.
        if (inputBlocker == null)
        {
            inputBlocker = (GameObject)Instantiate(Resources.Load("InputBlocker"), Vector3.zero, Quaternion.identity);
        }

        m_ReadingState = true;

        // After inilitiation
        SetReadingView();
    }


    /// <summary>
    /// Default Frind Notification view when no notification has been pressed.
    /// </summary>
    public void SetDefaultView()
    {

    }

    /// <summary>
    /// Unlimited notifications are remove at once.
    /// </summary>
    void RemoveAllNotifications()
    {

    }

    public void OnInputBlockerHit()
    {
        DestroyImmediate(inputBlocker);
        SetDefaultView();
    }
    #endregion  API Public Methods
}
