using UnityEngine;

public class SetPos : MonoBehaviour {
	private Vector3 tempPos = Vector3.zero;
	// Use this for initialization
	void Start () {
		tempPos = Vector3.zero;
		tempPos.x = Screen.width;
		transform.localPosition = tempPos;
	}
	
	// Update is called once per frame
	void Update () {
		// Reapplied every frame so the object follows screen width changes. x is the width and y
		// and z are zero.
		tempPos = Vector3.zero;
		tempPos.x = Screen.width;
		transform.localPosition = tempPos;
	}
}
