using UnityEngine;

// NGUI panels are usually redered with pixle vallue, and may not fit the screen.

public class NGUIAdvancedPanel : MonoBehaviour {

    UIRoot root;
    UIPanel panel;

    public float left;
    public float right;
    public float top;
    public float bottom;
	// Use this for initialization

	void Awake () {
        // SetAnchors needs both panel and root, and uses whichever UIRoot is found first in the
        // scene.
        panel = GetComponent<UIPanel>();
        root = (UIRoot)FindObjectOfType(typeof(UIRoot));
	}

    void Start() {
        SetAnchors();
    }

    public void SetAnchors() {
        // Values are fractions of the screen, so 0.1 on a 1280-wide screen with
        // pixelSizeAdjustment 1 gives 128. Zero leaves that anchor's existing offset untouched, so
        // a zero offset cannot be set here.
        if (left != 0) panel.leftAnchor.absolute = (int)(left * root.pixelSizeAdjustment * Screen.width);
        if (right != 0) panel.rightAnchor.absolute = (int)(right * root.pixelSizeAdjustment * Screen.width);
        if (top != 0) panel.topAnchor.absolute = (int)(top * root.pixelSizeAdjustment * Screen.height);
        if (bottom != 0) panel.bottomAnchor.absolute = (int)(bottom * root.pixelSizeAdjustment * Screen.height);
    }
	// Update is called once per frame
	void Update () {
	
	}
}
