using UnityEngine;
/// <summary>
/// Attached to every channel user in a users item list, stores the current user name<para/>
/// and shows the user's state, mute and friend icons<para/>
/// </summary>
public class ChatListComponent : MonoBehaviour
{
    /// <summary>
    /// Username label
    /// </summary>
    public UILabel usernameLabel;

    public UISprite sprite;

    // User infos
    public UISprite stateIcon; // Shows User state
    public UISprite muteIcon; // Shows if user is muted
    public UISprite friendIcon; // Shows if user is friend

    /// <summary>
    /// User name container to fetch it
    /// </summary>
    string username = string.Empty;
    public string UserName
    {
        get
        {
            // An empty name is read lazily from the label once; later label changes are ignored
            // unless the name is set through the setter.
            if (username == string.Empty)
            {
                username = usernameLabel.text;
                return username;
            }
            
            return username;
        }
        set
        {
            username = value;
            usernameLabel.text = value;
        }
    }

    public void SetStateColor(Color _color)
    {
        stateIcon.color = _color;
    }
}
