/*
 * Trigger logic for tutorial checkpoints and the start of the battle. Entry marks the object
 * engaged. The object named BattleTrigger also activates and reveals every TutorialBot and plays
 * its exploder animations, and it turns solid once the player leaves. Objects marked disappearing
 * hide when something enters them.
 */
using UnityEngine;

public class TutorialObject : MonoBehaviour {

	public bool engaged;
	public bool disappearing;
	public bool exploded;
	public GameObject[] exploders;
	public Collider bridgeCollider;
	public TutorialScript tutorialScript;
	public bool cameraInitialized;
	public PointingArrow pointingArrow;

	void Start () 
	{
		engaged = exploded = false;
	}

	void OnTriggerEnter (Collider other) 
	{
		if (other.transform.root.GetComponent<Player>() != null && this.GetComponent<TutorialBot>() == null) 
		{
			engaged = true;
		}

		// Runs once, for the first collider of any kind to enter. Moving this object 15 units
		// along -X moves the trigger itself.
		if (this.name == "BattleTrigger" && !exploded) 
		{
			exploded = true;
			this.collider.transform.position -= new Vector3(15,0,0);
			TutorialBot[] bots = (TutorialBot[])GameObject.FindObjectsOfType (typeof(TutorialBot));
			for (int i = 0; i < bots.Length; i++) {
				bots[i].active = true;
				for (int j = 0; j < bots[i].renderers.Length; j++)
				{
					bots[i].renderers[j].enabled = true;
				}
			}

			for (int i = 0; i < exploders.Length; i++) {
				exploders[i].GetComponent<Animation>().Play ();
			}
		}

		if (disappearing) 
		{
			if (this.name == "BattleTrigger") {
				// BattleTrigger stays active so that OnTriggerExit can still fire; only its
				// renderers are hidden.
				if (!cameraInitialized) 
				{
					tutorialScript.PlayBridgeCameraMovements();
					Renderer[] renderers = this.GetComponentsInChildren<Renderer>();
					for (int i = 0; i < renderers.Length; i++) {
						renderers[i].enabled = false;
					}
					cameraInitialized = true;
				}
			}
			else
				this.gameObject.SetActive(false);
		}
	}

	void OnTriggerExit (Collider other) 
	{
		if (other.transform.root.GetComponent<Player>() != null && this.name == "BattleTrigger") {
			this.collider.isTrigger = false;
		}
	}

	public void DisablePointingArrow () 
	{
		// Unity's object truth test also skips an arrow that has been destroyed.
		if (pointingArrow)
			pointingArrow.gameObject.SetActive(false);
	}
}
