using UnityEngine;


/// <summary>
/// ScreenACommands just declares what you want.
/// </summary>
public class ScreenACommands : MonoBehaviour 
{    
    /// <summary>
    /// The Enum of the command you want. 
    /// Add it to your button in Unity and it will tell us what we want.
    /// </summary>
    public ScreenACommand command;
}
