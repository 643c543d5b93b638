/*
 * While enabled, the panel halts the tank slider and draws the tank camera above the UI camera,
 * since higher depth renders on top. It also optionally sends functionName to eventReceiver and
 * hides the track object every frame. OnDisable reverses this: it calls turnTable.Remove, shows
 * the track again unless closeTrack is set, swaps the camera depths back and lets the slider move
 * again.
 */
using UnityEngine;

public class TankPanel : MonoBehaviour {
	
	public TankManager tm;
	public GameObject track;
	public Camera UICamera;
	public Camera TankCamera;
	public GameObject eventReceiver;
	public bool closeTrack;
	public string functionName = string.Empty;
	
	void OnEnable() {
		tm.tankSlider.Stop();

		if (UICamera != null) {
			UICamera.depth = 1;
		}

		if (TankCamera != null) {
			TankCamera.depth = 2;
		}

		if (eventReceiver != null && functionName != string.Empty) {
			eventReceiver.SendMessage(functionName);
		}

		if (track != null && track.activeSelf) {
			track.SetActive(false);
		}
	}

	void Start() {
		if (track != null && track.activeSelf) {
			track.SetActive(false);
		}
	}

	void LateUpdate() {
		if (track != null && track.activeSelf) {
			track.SetActive(false);
		}
	}

	void OnDisable() {
		tm.turnTable.Remove();

		if (!closeTrack && track != null) {
			track.SetActive(true);
		}
		
		if (UICamera != null) {
			UICamera.depth = 2;
		}

		if (TankCamera != null) {
			TankCamera.depth = 1;
		}

		tm.tankSlider.Move();
	}
}
