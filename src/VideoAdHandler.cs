/*
 * Grants a reward after a video. VideoWatched sends either AddBooster with 40 or AddDiamond to the
 * reward screen, depending on the diamonds flag. DontRequireReceiver means no error is raised if
 * nothing handles the message.
 */
using UnityEngine;
using PaymentService;

public class VideoAdHandler : MonoBehaviour {

	public GameObject rewardScreen;
    public bool diamonds;
    public GameObject MonetizationManager;

	private float timer;
    private PaymentInterface eventInterface = PaymentIntegration.eventInterface;

	void OnEnable() {
		timer = 0;
	}

	void OnDisable() {
	}

    void ShowVideo()
    {
    }

	void Update () {
	}

    public void VideoWatched(string eventId)
    {
        if (!diamonds)
        {
            rewardScreen.SendMessage("AddBooster", 40, SendMessageOptions.DontRequireReceiver);
        }
        else
        {
            rewardScreen.SendMessage("AddDiamond", SendMessageOptions.DontRequireReceiver);
        }
    }
}
