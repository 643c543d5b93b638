using UnityEngine;

/// <summary>
/// Font size follows label height; with ignoreUpdate it is set once at Start instead of every
/// frame.
/// </summary>
public class FitFontToLabel : MonoBehaviour {
	
	UILabel label;
	public bool ignoreUpdate = false;
	
	// Use this for initialization
	void Start () {
		label = GetComponent<UILabel>();
		if (ignoreUpdate) {
			label.fontSize = label.height;
		}
		
	}
	
	// Update is called once per frame
	void Update () {
		if (!ignoreUpdate) {
			label.fontSize = label.height;
		}
	}
}
