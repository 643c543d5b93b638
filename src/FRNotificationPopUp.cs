/*
 * A single friend-notification pop-up. It holds its label, widget and two buttons, all set in the
 * Inspector, and exposes the buttons so FRNotificationHandler can add click delegates. It also
 * keeps the list index it was built from.
 */
using UnityEngine;

public class FRNotificationPopUp : MonoBehaviour
{
    #region  Variables

    [SerializeField]
    UILabel m_label;

    [SerializeField]
    UIWidget m_widget;

    [SerializeField]
    UIButton m_removeButton;

    [SerializeField]
    UIButton m_notificationButton;

    /// <summary>
    /// When PopUp is initilized this nr holds the array postion of the actual item.
    /// </summary>
    int m_orderID;

    #endregion


    #region API Public Methods
    /// <summary>
    /// Set by FRNotificationHandler to the notification's list index, so a click on this pop-up
    /// removes that entry.
    /// </summary>
    public int OrderID
    {
        get { return m_orderID; }
        set { m_orderID = value; }
    }

    public int Depth
    {
        set { m_widget.depth = value; }
    }

    public UIButton NotificationButton
    {
        get { return this.m_notificationButton; }
        set { this.m_notificationButton = value; }
    }

    public UIButton RemoveButton
    {
        get { return this.m_removeButton; }
        set { this.m_removeButton = value; }
    }

    public void SetText(string message)
    {
        this.m_label.text = message;
    }
    #endregion API Public Methods
}
