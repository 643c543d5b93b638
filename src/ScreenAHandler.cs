/*
 * Turns NGUI button clicks into method calls: Open reads the ScreenACommands component on the
 * button that fired and runs the private method that matches its command. Each of those methods
 * only writes a debug log line.
 */
using UnityEngine;


/// <summary>
/// Handler can receive commands and call event functions.
/// </summary>
public class ScreenAHandler : MonoBehaviour, ScreenHandlerInterface {

    /// <summary>
    /// Holds what the UI button sent to us
    /// </summary>
    public ScreenACommands received;

    void Start () 
    {
	    
    }
	
	void Update () 
    {
	    
    }

    /// <summary>
    /// Open the command we received 
    /// </summary>
    public void Open()
    {
        ScreenACommands tempCommand = UIButton.current.gameObject.GetComponent<ScreenACommands>();

        if (tempCommand != null)
        {
            // The same command component arriving twice in a row is ignored, because received
            // keeps the last one and nothing in this class clears it.
            if (received != tempCommand)
            {
                received = tempCommand;
                // An enum value with no case is still stored in received but runs nothing.
                switch (received.command)
                {
                    case ScreenACommand.openPageA1:
		                funtion1 ();
		                break;
                    case ScreenACommand.openPageA2_1:
		                funtion2sub1 ();
		                break;
                    case ScreenACommand.openPageA2_2:
		                funtion2sub2 ();
		                break;
                    case ScreenACommand.openPageA3:
		                funtion3 ();
		                break;
                }
            }
        }
    }

    private void funtion1()
    {
        Debug.Log("funtion1 called");
    }

    private void funtion2sub1()
    {
		Debug.Log ("funtion2sub1 called");
    }
    private void funtion2sub2()
    {
        Debug.Log("funtion2sub2 called");
    }
    private void funtion3()
    {
        Debug.Log("funtion3 called");
    }
}
