using UnityEngine;

/// <summary>
/// Key node of a SplineHandler camera path: how long the camera takes to get here, how long it
/// waits here, and what it calls on arrival.
/// </summary>
public class SplineKeyNode : MonoBehaviour
{
	// Seconds the camera takes from the node before to this one.
	public float arriveInSeconds = 3.0f;

	// Seconds the camera waits here before it goes on.
	public float waitForASeconds = 0.0f;

	// On arrival, functionName is sent to eventReceiver (and the text below is shown).
	public bool callWhenArrived = false;
	public GameObject eventReceiver;
	public string functionName = string.Empty;

	// Tank that shows a text over it on arrival, and the Localization key of that text.
	public Shared textTarget;
	public string textKey = string.Empty;

	/// <summary>
	/// Shows this node's text over its tank, if the node has one.
	/// </summary>
	public void TutorialOpenTextMessage()
	{
		if (textTarget != null && textKey != string.Empty)
		{
			textTarget.ShowHitTextTutorial(Localization.Get(textKey));
		}
	}
}
