using UnityEngine;


/// <summary>
/// This simple chat example showcases some basic chat messaging using unity's new NGUI GUI system.
/// </summary>
[RequireComponent(typeof(UIInput))]
public class Chat : Photon.MonoBehaviour
{
#region Public Variables

    public UITextList textList;
    public UIInput mInput;
    #endregion Public Variables


    #region Private Variables

    private bool ignoreNextEnter;
    private Rect collider;

    public float lastUnfocusTime;
    public class Message
    {
        public string text;
        public PhotonPlayer player;
    }
    #endregion Private Variables


    #region Custom Area

    public int chatHeight = 155;
    public Vector2 scrollPos = Vector2.zero;
    public string chatInput = string.Empty;
    #endregion Custom Area




    void Awake()
    {
        
    }
    // Start instantation
    void Start()
    {
        mInput = GetComponent<UIInput>();

        SetRectangle();
    }

    private void SetRectangle()
    {
        // Pixel sizes are truncated to whole numbers, and the rectangle stays all zeros when there
        // is no BoxCollider, so Contains then matches only a degenerate point.
        BoxCollider box = GetComponent<BoxCollider>();

        if (box != null)
        {
            collider.width = (int)box.size.x;
            collider.height = (int)box.size.y;
            collider.center = new Vector2((int)box.center.x, (int)box.center.y);
        }
    }

    // Action 
    void Update()
    {
        // A released Return focuses the input unless a message was just added; the flag is cleared
        // either way, so only one Return is swallowed.
        if (Input.GetKeyUp(KeyCode.Return) && mInput != null)
        {
            if (!ignoreNextEnter && !mInput.selected)
            {
                mInput.selected = true;
            }

            ignoreNextEnter = false;
        }
        else if (collider.Contains(Input.mousePosition) && mInput != null)
        {
            if (!ignoreNextEnter && !mInput.selected)
            {
                mInput.selected = true;
            }

            ignoreNextEnter = false;
        }
    }


    /// <summary>
    /// The text is stripped of NGUI symbol markup first, and a message that is empty after
    /// stripping is dropped without clearing the input. Only the local player's own message
    /// clears and unfocuses the input; another player's leaves what is being typed.
    /// </summary>
    public void AddMessage(string text, bool mine)
    {
        if (textList != null)
        {
            text = NGUITools.StripSymbols(text);

            if (!string.IsNullOrEmpty(text))
            {
                textList.Add(text);
                if (mine)
                {
                    mInput.text = string.Empty;
                    mInput.selected = false;
                }
            }
        }

        // This is set even when nothing was added, so the next Return after any message does not
        // refocus the input.
        ignoreNextEnter = true;
    }

    #region RPCS

    /// <summary>
    /// Every receiver prefixes the id of the player that sent the message.
    /// </summary>
    [RPC]
    void SendChatMessage(string text, PhotonMessageInfo info)
    {
        AddMessage("[" + info.sender.ID + "] " + text, info.sender.isLocal);
    }
    #endregion RPCS

    /// <summary>
    /// Messages are sent to all targets, including the local client, so the sender sees its own
    /// line through the same RPC.
    /// </summary>
    void OnSubmit()
    {
        PhotonTargets target = PhotonTargets.All;

        if (mInput.text != string.Empty)
        {
            photonView.RPC("SendChatMessage", target, mInput.text);

            mInput.text = string.Empty;
        }
    }

    void SendChat()
    {
        PhotonTargets target = PhotonTargets.All;

        if (mInput.text != string.Empty)
        {
            photonView.RPC("SendChatMessage", target, mInput.text);

            mInput.text = string.Empty;
        }
    }

    /// <summary>
    /// Private messages are built from chatInput, not from the UIInput text, and are marked with
    /// "[PM] " before sending to the single player.
    /// </summary>
    void SendChat(PhotonPlayer target)
    {
        if (chatInput != string.Empty)
        {
            chatInput = "[PM] " + chatInput;

            this.photonView.RPC("SendChatMessage", target, chatInput);

            chatInput = string.Empty;
        }
    }

    #region Photon Messaages

    //Called when the local player left the room
    void OnLeftRoom()
    {
        // The component is disabled outside a room, so Update does not focus the input while no
        // RPC target exists.
        enabled = false;
    }

    // called on client when they enter a room
    void OnJoinedRoom()
    {
        enabled = true;
    }

    // called to all clients on room creator
    void OnCreatedRoom()
    {
        enabled = true;
    }
    #endregion Photon Messages
}
