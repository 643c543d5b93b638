/*
 * Lets the player move and resize four button widgets, then saves or restores that arrangement
 * with PlayerPrefsX. Each frame, Update reads touches. One finger drags the tagged widget under it
 * by shifting all four of its relative anchors by the same amount. Two fingers pinch it to a new
 * size within its EditingAttributes limits. ClampAndResetAnchors runs after every change to keep
 * the widget inside its parent. A layout is 16 relative anchor values, four per button in fire,
 * zoom, move, radar order, stored under one key; button sizes are stored under another key.
 */
using UnityEngine;

public enum editButtons { Fire, Zoom, Move, Radar }

public class EditingPanel : MonoBehaviour {

	public UIWidget fireButton;
	public UIWidget zoomButton;
	public UIWidget moveButton;
	public UIWidget radarButton;
    public UIWidget parentWidget;
    private float width;
    private float height;

	/// <summary>
	/// Widget being dragged or pinched. It is set when a touch begins over an object tagged UIEdit
	/// and is kept until cleared, so later gestures act on it.
	/// </summary>
	private UIWidget manipObj;
	/// <summary>
	/// Last touch position in parent-widget units; each move uses the difference from it and then
	/// overwrites it.
	/// </summary>
	private Vector2 lastPos = new Vector2();
    private Vector2 startPos = new Vector2();
    private Vector2 startPosRel = new Vector2();

    /// <summary>
    /// Finger distance at the start of a pinch; every pinch move measures its ratio against this
    /// value, not against the previous frame.
    /// </summary>
    private float startDist = 0;
    private Vector2 lastScale = new Vector2();
    private Vector2 point1;
    private Vector2 point2;
    /// <summary>
    /// Widget size at the start of a pinch, which the ratio scales. It is refreshed when a finger
    /// lifts, so the next pinch starts from the new size.
    /// </summary>
    private Vector2 startDim;
    private EditingAttributes attr;


    public Touch firstTouch;
    public Touch secondTouch;
    /// <summary>
    /// Set during a pinch and cleared only after duration seconds without two touches, so the
    /// finger left on screen after a pinch does not drag the widget.
    /// </summary>
    public bool pinchToScale;
    public float timer = 0f;
    public float duration = 0.3f;


    public SettingsPanel settingsPanel;


    private int[] origSizes = new int[8];


	public GameObject saveButton;
    public GameObject defaultButton;

    public Camera HUDCamera;
	
	public void SetManipulatedObjNull(){
		manipObj = null;
	}

	/// <summary>
	/// Caches the parent size once; the instance GetMousePos and GetTouchPos and the drag
	/// normalisation all use these cached values.
	/// </summary>
	void Start(){
		width = parentWidget.width; 
		height = parentWidget.height;
	}

    /// <summary>
    /// Reloads the saved layout every time the panel is shown, which drops unsaved edits, and hides
    /// the settings panel's menu HUD buttons while editing; OnDisable shows them again.
    /// </summary>
    void OnEnable()
    {
        LoadPreset();
        if (settingsPanel == null)
        {
            settingsPanel = base.transform.parent.GetComponent<SettingsPanel>();
        }

        if (settingsPanel != null)
        {
            settingsPanel.ActivateMenuHUDButtons(false);
        }
    }

    void OnDisable()
    {
        if (settingsPanel != null)
        {
            settingsPanel.ActivateMenuHUDButtons(true);
        }
    }

    public void LoadPreset()
    {
        // SavePreset writes 16 values, so a result of length 2 is treated as no saved layout and
        // the defaults are loaded.
        float[] preset = PlayerPrefsX.GetFloatArray("SavedLayout", 0f, 2);
        if (preset.Length == 2)
        {
            LoadDefaultPreset();
        }
        else
        {
            LoadLayout(preset);
        }
    }

    /// <summary>
    /// Maps a screen pixel position into the given widget size. Example: a widget 1280 wide on a
    /// 640-pixel screen with mouse x at 320 gives 640.
    /// </summary>
    public static Vector2 GetMousePos(float widgetsizeX, float widgetsizeY)
    {
        return new Vector2(widgetsizeX / Screen.width * Input.mousePosition.x, widgetsizeY / Screen.height * Input.mousePosition.y);
    }

    public static Vector2 GetTouchPos(int touchID, float widgetsizeX, float widgetsizeY)
    {
        return new Vector2(widgetsizeX / Screen.width * Input.GetTouch(touchID).position.x, widgetsizeY / Screen.height * Input.GetTouch(touchID).position.y);
    }

    public Vector2 GetMousePos()
    {
        return new Vector2(width / Screen.width * Input.mousePosition.x, height / Screen.height * Input.mousePosition.y);
    }

    public Vector2 GetTouchPos(int touchID)
    {
        return new Vector2(width / Screen.width * Input.GetTouch(touchID).position.x, height / Screen.height * Input.GetTouch(touchID).position.y);
    }

    /// <summary>
    /// Pushes the widget back inside the parent by moving the opposite edge by the same overshoot,
    /// so its width or height is kept. Example: left -0.1 and right 0.2 become 0 and 0.3. With
    /// right 1.05 and left 0.8 the overshoot is -0.05, giving left 0.75 and right 1. ResetAnchors
    /// then applies the new relative values.
    /// </summary>
    public void ClampAndResetAnchors(UIWidget widget)
    {
        float overshoot = 0;
        if (widget.leftAnchor.relative < 0)
        {
            overshoot = Mathf.Abs(widget.leftAnchor.relative);
            widget.rightAnchor.relative += overshoot;
            widget.leftAnchor.relative = 0;
        }
        if (widget.rightAnchor.relative > 1)
        {
            overshoot = 1 - widget.rightAnchor.relative;
            widget.leftAnchor.relative += overshoot;
            widget.rightAnchor.relative = 1;
        }
        if (widget.bottomAnchor.relative < 0)
        {
            overshoot = Mathf.Abs(widget.bottomAnchor.relative);
            widget.topAnchor.relative += overshoot;
            widget.bottomAnchor.relative = 0;
        }
        if (widget.topAnchor.relative > 1)
        {
            overshoot = 1 - widget.topAnchor.relative;
            widget.bottomAnchor.relative += overshoot;
            widget.topAnchor.relative = 1;
        }
        widget.ResetAnchors();
        return;
    }


    void Update()
    {
        // A press on the save or default button drops the current widget and skips gesture
        // handling, so tapping those buttons does not move the last edited widget.
        if (UICamera.IsPressed(saveButton) || UICamera.IsPressed(defaultButton))
        {
            manipObj = null;
            return;
        }

        // While two fingers are down the timer stays at zero; once fewer fingers remain it counts
        // up to duration and then clears pinchToScale.
        if (Time.timeScale != 0 && pinchToScale) 
        {            
            if (Input.touchCount == 2)
            {
                timer = 0;
            }
            timer += Time.deltaTime;

            if (timer >= duration)
            {
                timer = 0;
                pinchToScale = false;
            }
        }
        else if ( Time.timeScale == 0 && pinchToScale)
        {
            if (Input.touchCount == 2)
            {
                timer = 0;
            }
            timer += 0.03f;
            if (timer >= duration)
            {
                timer = 0;
                pinchToScale = false;
            }
        }
        
        

        if (!pinchToScale && Input.touchCount == 1)
        {
            if (Input.GetTouch(0).phase == TouchPhase.Began)
            {
                // If the touched object is not tagged UIEdit, manipObj keeps its previous value.
                if (UICamera.hoveredObject != null)
                {
                    if (UICamera.hoveredObject.tag.Equals("UIEdit"))
                    {
                         manipObj = UICamera.hoveredObject.transform.GetComponent<UIWidget>();
                    }
                }
                lastPos = GetTouchPos(0);
                if (manipObj != null)
                {
                    startDim = manipObj.localSize;
                    attr = manipObj.GetComponent<EditingAttributes>();
                }
            }
            else if (Input.GetTouch(0).phase == TouchPhase.Moved)
            {
                if (manipObj != null)
                {
                    // The delta in parent units, divided by the cached size, is added to both
                    // edges on each axis, which moves the widget without resizing it. Example:
                    // width 1280 and delta.x 64 add 0.05 to both left and right.
                    Vector2 delta = new Vector2(GetTouchPos(0).x - lastPos.x,GetTouchPos(0).y - lastPos.y);
                    lastPos = GetTouchPos(0);
                    manipObj.leftAnchor.relative += delta.x / width;
                    manipObj.rightAnchor.relative += delta.x / width;
                    manipObj.bottomAnchor.relative += delta.y / height;
                    manipObj.topAnchor.relative += delta.y / height;
                    ClampAndResetAnchors(manipObj);
                }
            }
            else if (Input.GetTouch(0).phase == TouchPhase.Ended || Input.GetTouch(0).phase == TouchPhase.Canceled)
            {
                // The last bit of movement is applied on release too, so the final finger position
                // is not lost.
                if (manipObj != null)
                {
                    Vector2 delta = new Vector2(GetTouchPos(0).x - lastPos.x,GetTouchPos(0).y - lastPos.y);
                    lastPos = GetTouchPos(0);
                    manipObj.leftAnchor.relative += delta.x / width;
                    manipObj.rightAnchor.relative += delta.x / width;
                    manipObj.bottomAnchor.relative += delta.y / height;
                    manipObj.topAnchor.relative += delta.y / height;
                    ClampAndResetAnchors(manipObj);
                }
            }
        }
        else if (Input.touchCount == 2)
        {
            // A pinch acts on the hovered UIEdit widget, or else on the one already chosen, and
            // records the finger distance and size as its baseline.
            if (Input.GetTouch(0).phase == TouchPhase.Began || Input.GetTouch(1).phase == TouchPhase.Began)
            {
                if (UICamera.hoveredObject != null)
                {
                    if (UICamera.hoveredObject.tag.Equals("UIEdit"))
                    {
                        manipObj = UICamera.hoveredObject.transform.GetComponent<UIWidget>();
                    }
                }
                if (manipObj != null)
                {
                    attr = manipObj.GetComponent<EditingAttributes>();
                    point1 = GetTouchPos(0);
                    point2 = GetTouchPos(1);
                    startDist = Vector2.Distance(point1, point2);

                    startDim = manipObj.localSize;

                    lastScale = new Vector2(manipObj.width, manipObj.height);
                    pinchToScale = true;
                }

            }
            else if (Input.GetTouch(0).phase == TouchPhase.Ended || Input.GetTouch(1).phase == TouchPhase.Ended)
            {
                // Folds any absolute pixel offsets into the relative anchors and zeroes them, so
                // one-finger drags and SavePreset, which deal only in relative values, see the
                // final size. Example: an absolute offset of 64 on a parent 1280 wide adds 0.05.
                if (manipObj != null)
                {
                    manipObj.leftAnchor.relative += (float)manipObj.leftAnchor.absolute / parentWidget.width;
                    manipObj.leftAnchor.absolute = 0;
                    manipObj.rightAnchor.relative += (float)manipObj.rightAnchor.absolute / parentWidget.width;
                    manipObj.rightAnchor.absolute = 0;
                    manipObj.bottomAnchor.relative += (float)manipObj.bottomAnchor.absolute / parentWidget.height;
                    manipObj.bottomAnchor.absolute = 0;
                    manipObj.topAnchor.relative += (float)manipObj.topAnchor.absolute / parentWidget.height;
                    manipObj.topAnchor.absolute = 0;
                    ClampAndResetAnchors(manipObj);
                    startDim = manipObj.localSize;
                }
            }
            else if (Input.GetTouch(0).phase == TouchPhase.Moved || Input.GetTouch(1).phase == TouchPhase.Moved)
            {
                // Example: startDist 200, newDist 456 and parent width 1280 give a ratio of 1.2,
                // so a 100×80 start size becomes 120×96 before clamping.
                if (manipObj != null)
                {
                    // Get the distance between the points now
                    float newDist = Vector2.Distance(GetTouchPos(0), GetTouchPos(1));

                    // Get the ratio of the distance diff between startDist and the newDist
                    // We then scale the ratio by the width of the parentWidget -> normalizing it
                    float ratio = 1 + ((newDist - startDist) / parentWidget.width);

                    // We'll be using a new Vector2 to store the values beforehand
                    Vector2 size = ratio * startDim;

                    // Clamp the height between the attribute limits
                    size.y = Mathf.Clamp(size.y, attr.minHeight, attr.maxHeight);

                    // Clamp the width between the attribute limits
                    size.x = Mathf.Clamp(size.x, attr.minWidth, attr.maxWidth);

                    // Finally, we already have the dimensions, so we use the helper method NGUIMath's ResizeWidget to finish the job
                    NGUIMath.ResizeWidget(manipObj, UIWidget.Pivot.Center, size.x, size.y, attr.minWidth, attr.minHeight, attr.maxWidth, attr.maxHeight);

                    ClampAndResetAnchors(manipObj);
                    pinchToScale = true;

                }
            }
        }

    }

    /// <summary>
    /// Applies the saved button sizes first, then sets each button's relative anchors from four
    /// consecutive values and zeroes its absolute offsets, so each edge sits at a pure fraction of
    /// the parent; layout needs at least 16 entries.
    /// </summary>
    void LoadLayout(float[] layout)
    {
        Debug.Log("Load Layout");
        LoadSavedWidgetSizes();


        fireButton.leftAnchor.relative = layout[0];
        fireButton.rightAnchor.relative = layout[1];
        fireButton.bottomAnchor.relative = layout[2];
        fireButton.topAnchor.relative = layout[3];
        fireButton.leftAnchor.absolute = 0;
        fireButton.rightAnchor.absolute = 0;
        fireButton.bottomAnchor.absolute = 0;
        fireButton.topAnchor.absolute = 0;

        zoomButton.leftAnchor.relative = layout[4];
        zoomButton.rightAnchor.relative = layout[5];
        zoomButton.bottomAnchor.relative = layout[6];
        zoomButton.topAnchor.relative = layout[7];
        zoomButton.leftAnchor.absolute = 0;
        zoomButton.rightAnchor.absolute = 0;
        zoomButton.bottomAnchor.absolute = 0;
        zoomButton.topAnchor.absolute = 0;

        moveButton.leftAnchor.relative = layout[8];
        moveButton.rightAnchor.relative = layout[9];
        moveButton.bottomAnchor.relative = layout[10];
        moveButton.topAnchor.relative = layout[11];
        moveButton.leftAnchor.absolute = 0;
        moveButton.rightAnchor.absolute = 0;
        moveButton.bottomAnchor.absolute = 0;
        moveButton.topAnchor.absolute = 0;

        radarButton.leftAnchor.relative = layout[12];
        radarButton.rightAnchor.relative = layout[13];
        radarButton.bottomAnchor.relative = layout[14];
        radarButton.topAnchor.relative = layout[15];
        radarButton.leftAnchor.absolute = 0;
        radarButton.rightAnchor.absolute = 0;
        radarButton.bottomAnchor.absolute = 0;
        radarButton.topAnchor.absolute = 0;
    }

    /// <summary>
    /// Expects eight values: width then height for fire, zoom, move and radar, in that order.
    /// </summary>
    private void LoadDefaultWidgetSizes(int[] sizes)
    {
        fireButton.width = sizes[0];
        fireButton.height = sizes[1];
        zoomButton.width = sizes[2];
        zoomButton.height = sizes[3];
        moveButton.width = sizes[4];
        moveButton.height = sizes[5];
        radarButton.width = sizes[6];
        radarButton.height = sizes[7];
    }

    /// <summary>
    /// Writes sizes in the same order that LoadSavedWidgetSizes reads them.
    /// </summary>
    private void SaveCurrentWidgetSizes()
    {
        int[] sizes = new int[8];
		sizes[0] = fireButton.width;
        sizes[1] = fireButton.height;
        sizes[2] = zoomButton.width;
        sizes[3] = zoomButton.height;
        sizes[4] = moveButton.width;
        sizes[5] = moveButton.height;
        sizes[6] = radarButton.width;
        sizes[7] = radarButton.height;

        PlayerPrefsX.SetIntArray("ButtonSizes", sizes);
    }

    private void LoadSavedWidgetSizes()
    {
        // The read order must match SaveCurrentWidgetSizes.
        int[] sizes = PlayerPrefsX.GetIntArray("ButtonSizes",0,8);
        fireButton.width = sizes[0];
        fireButton.height = sizes[1];
        zoomButton.width = sizes[2];
        zoomButton.height = sizes[3];
        moveButton.width = sizes[4];
        moveButton.height = sizes[5];
        radarButton.width = sizes[6];
        radarButton.height = sizes[7];
    }

    public void LoadDefaultPreset()
    {
        // Default fractions of the parent for each button. LoadLayout still applies the sizes
        // saved under ButtonSizes, so restoring the default positions keeps the saved sizes.
        float[] preset =
            {  // LEFT	//RIGHT 		//BOTTOM 		//TOP
                0.852539f, 0.965039f, 0.1373174f, 0.3370518f, //fire
                0.852539f, 0.965039f, 0.3994688f, 0.5992032f, //zoom
                0.03515625f, 0.2085937f, 0.02502388f, 0.3378224f, //move
                0.8586031f, 1.0000000f, 0.7520436f, 1.0000000f //radar
            };


        LoadLayout(preset);
    }

    public void SavePreset()
    {
        // The order must match the indices LoadLayout reads.
        float[] currentSettings = {
                fireButton.leftAnchor.relative,
                fireButton.rightAnchor.relative,
                fireButton.bottomAnchor.relative,
                fireButton.topAnchor.relative,

                zoomButton.leftAnchor.relative,
                zoomButton.rightAnchor.relative,
                zoomButton.bottomAnchor.relative,
                zoomButton.topAnchor.relative,

                moveButton.leftAnchor.relative,
                moveButton.rightAnchor.relative,
                moveButton.bottomAnchor.relative,
                moveButton.topAnchor.relative,

                radarButton.leftAnchor.relative,
                radarButton.rightAnchor.relative,
                radarButton.bottomAnchor.relative,
                radarButton.topAnchor.relative
                };

        // The layout and sizes are both written before PlayerPrefs.Save flushes them together.
        PlayerPrefsX.SetFloatArray("SavedLayout", currentSettings);
        SaveCurrentWidgetSizes();
        PlayerPrefs.Save();
    }
}
