/*
 * In Awake, deactivates its GameObject when the android flag is set and leaves it active
 * otherwise.
 */
using UnityEngine;

public class HideComponent : MonoBehaviour {
	
	public bool android = false;
	public bool wp8 = false;
	public bool editor = false;
	
	
	// Use this for initialization
	void Awake () {
		gameObject.SetActive(!android);
	}
}
