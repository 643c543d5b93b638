using UnityEngine;
using ExitGames.Client.Photon.Chat;
using PhotonChatGUI.ChatClientHandler;
using AntiSpamSystem;

/// <summary>
/// This component must be attached to the Global Chat's user inputbox.
/// </summary>
public class GlobalChatTyping : MonoBehaviour
{

    public UIInput inputTyping;
    public UILabel spamNotice;

    PhotonChatClientHandler m_handler;
    AntiSpamFilter m_filter;
    string m_channelName = string.Empty;

    void Awake()
    {
        m_handler = PhotonChatClientHandler.Instance;
        m_handler.onSelectedChannel += OnSelectedChannel;
        m_filter = AntiSpamFilter.Instance;
        m_filter.onSpamErrorReceived += OnSpamErrorReceived;
    }

    void OnDestroy()
    {
        if (m_handler != null)
        {
            m_handler.onSelectedChannel -= OnSelectedChannel;
        }
        if (m_filter != null)
        {
            m_filter.onSpamErrorReceived -= OnSpamErrorReceived;
        }
    }

    void OnSelectedChannel(object sender, SelectedChannelEvent e)
    {
        m_channelName = e.SelectedChannel.Name;
    }

    /// <summary>
    /// The filter's refusal, in the player's language, with the seconds left to wait.
    /// </summary>
    void OnSpamErrorReceived(object sender, AntiSpamErrorEvent e)
    {
        spamNotice.text = string.Format(Localization.Get("Spam" + e.errorType), Mathf.CeilToInt(e.waitTime));
    }

    void Start()
    {
        if (inputTyping == null)
        {
            inputTyping = GetComponent<UIInput>();
        }
    }

    void OnEnable()
    {
        if (inputTyping != null)
        {
            inputTyping.onSubmit.Add(new EventDelegate(this, "SendNewMessage"));
        }
    }

    /// <summary>
    /// A message that is sent leaves the field; a refused one stays, with the notice.
    /// </summary>
    public void SendNewMessage()
    {
        spamNotice.text = string.Empty;
        if (m_handler.PublishMessage(m_channelName, inputTyping.value))
        {
            inputTyping.value = string.Empty;
        }
        else if (spamNotice.text == string.Empty)
        {
            spamNotice.text = Localization.Get("ChatNotSent");
        }
    }



    /// <summary>
    /// All submit listeners on the input are removed, including ones added by other components.
    /// </summary>
    void OnDisable()
    {
        if (inputTyping != null)
        {
            inputTyping.onSubmit.Clear();
        }
    }

}
