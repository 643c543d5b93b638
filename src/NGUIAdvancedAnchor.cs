/*
 * Sets NGUI widget anchor offsets as fractions of the screen size, converted to UIRoot units.
 * Awake caches the widget and the UIRoot, and Start applies the anchors. SetAnchors is public, so
 * it can be called again to reapply them.
 */
using UnityEngine;

public class NGUIAdvancedAnchor : MonoBehaviour {
	
	UIRoot root;
	UIWidget widget;
	
	public float left;
	public float right;
	public float top;
	public float bottom;
	
	void Awake () {
		widget = GetComponent<UIWidget>();
		root = FindObjectOfType(typeof(UIRoot)) as UIRoot;
	}

	// Use this for initialization
	void Start () {
		SetAnchors();
	}
	
	public void SetAnchors() {
		// A zero fraction leaves that anchor's existing absolute offset untouched. For example,
		// left 0.1 on a 1280-pixel-wide screen with an adjustment of 1 gives 128.
		if (left != 0)
			widget.leftAnchor.absolute = (int)(left * root.pixelSizeAdjustment * Screen.width);
		
		if (right != 0)
			widget.rightAnchor.absolute = (int)(right * root.pixelSizeAdjustment * Screen.width);
		
		if (top != 0)
			widget.topAnchor.absolute = (int)(top * root.pixelSizeAdjustment * Screen.height);
		
		if (bottom != 0)
			widget.bottomAnchor.absolute = (int)(bottom * root.pixelSizeAdjustment * Screen.height);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
