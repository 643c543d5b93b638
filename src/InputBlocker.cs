/*
 * Stretches its widget over the whole screen in UIRoot units by scaling the pixel size by
 * pixelSizeAdjustment. It also exposes the button that serves as its click area.
 */
using UnityEngine;

public class InputBlocker : MonoBehaviour {
	
	[SerializeField] private UIButton m_clickArea;
	
	public UIButton ClickArea {get {return m_clickArea;}}
	
	// Use this for initialization
	void Start () {
		UIWidget widget = GetComponent<UIWidget>();
		UIRoot root = FindObjectOfType(typeof(UIRoot)) as UIRoot;
		widget.width = (int)(Screen.width * root.pixelSizeAdjustment);
		widget.height = (int)(Screen.height * root.pixelSizeAdjustment);
	}
}
