using UnityEngine;
using ExitGames.Client.Photon.Chat;
using PhotonChatGUI.ChatClientHandler;

/// <summary>
/// This component must be attached to the Global Chat's user inputbox.
/// </summary>
public class GlobalChatTyping : MonoBehaviour
{

    public UIInput inputTyping;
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
        }
    }

    public void SendNewMessage()
    {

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
