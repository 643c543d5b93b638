/*
 * Lets the player drag a horizontal row of tank slots with the mouse and snap to the nearest slot.
 * On release, Update starts SnapToPosition, which eases the slider into place and passes the
 * chosen index to TankManager.SelectTank. allowMove gates all input, and after login input also
 * waits until the panel manager has finished loading.
 */
using UnityEngine;
using System.Collections;

public class TankSlider : MonoBehaviour {

	public GameObject slider;
	public float speed;
	public float snapFactor;

	private Vector2 lastPos;
	private bool buttonTouch = false;

	public int select;
	private bool allowMove;
	private float width;
	private float height;

	private TankManager manager;
	
	public bool comingFromLogin;

	// Use this for initialization
	void Start () {
		width = Screen.width;
		height = Screen.width;

		allowMove = true;

		manager = GetComponent<TankManager>();
	}

	public void OnDisable() {
		allowMove = false;
	}

	public void OnEnable() {
		allowMove = true;
	}

	// Update is called once per frame
	void Update () {
		if (allowMove == false) {
			return;
		}

		if (comingFromLogin) {
			if (Account.Instance.panelManager.loadingContent) {
				// im loading
				return;
			} else {
				// finished loading
				comingFromLogin = false;
			}
		}



		// Block background input when taking input over NGUI button
		if (UICamera.hoveredObject == null) {
			if (Input.GetMouseButtonDown(0)) {
				lastPos = Input.mousePosition;
			}
			else if (Input.GetMouseButton(0)) {
				// The drag is normalised by screen width, so dragging across the full width moves
				// the slider by speed units.
				float step = (Input.mousePosition.x - lastPos.x) / width;
				lastPos = Input.mousePosition;
				slider.transform.Translate(Vector3.right * speed * step);
			}
			else if (Input.GetMouseButtonUp(0)) {
				// Slots are 3 units apart and the index grows as x goes negative: x = -7.4 rounds
				// to snap -2, giving select 2 and a target of -6.
				int snap = Mathf.RoundToInt(slider.transform.position.x / 3.0f);
				
				select = -snap;
				
				StopCoroutine("SnapToPosition");
				StartCoroutine("SnapToPosition", snap * 3.0f);
			}
		}
	}

	IEnumerator SnapToPosition(float pos) {
		// The index is clamped to 0..2 in single player and to 0..14 otherwise, and an
		// out-of-range release snaps to the nearest end slot.
		int max = (Account.Instance.GetSinglePlayer()) ? 2 : 14;

		if (select < 0) {
			select = 0;
			pos = 0.0f;
		}

		if (select > max) {
			select = max;
			pos = max * -3.0f;
		}

		float dist = pos - slider.transform.position.x;
		do {
			// Each frame covers a fraction of the remaining distance, so the motion slows near the
			// target; within 0.05 units it is placed exactly.
			slider.transform.Translate(Vector3.right * dist * snapFactor * Time.deltaTime);
			dist = pos - slider.transform.position.x;
			yield return null;
		} while (Mathf.Abs(dist) > 0.05f);

		slider.transform.position = new Vector3(pos, slider.transform.position.y, slider.transform.position.z);
		manager.SelectTank(select);
	}

	public void SetPosition(int index) {
		if (gameObject.activeInHierarchy) {
			select = index;
			StopCoroutine("SnapToPosition");
			StartCoroutine("SnapToPosition", -index * 3.0f);
		}
	}

	public void Stop() {
		allowMove = false;
	}

	public void Move() {
		allowMove = true;
	}

}
