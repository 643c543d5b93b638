/*
 * Positions the on-screen fire, zoom, move and radar widgets from a saved 16-value layout or a
 * built-in default, and shows the fire button only when double-tap firing is on. Load reads the
 * layout, keeps it in presetValues, applies it through LoadLayout and then reads the control
 * setting. It runs at Start and again on the first Update after each enable. AnchorWidget and
 * UnAnchorWidget attach the move button to parentWidget or detach it, reusing presetValues.
 */
using UnityEngine;

public class GamePanel : MonoBehaviour 
{
	public UIWidget	parentWidget;
	
	public UIWidget	fireButton;
	public UIWidget	zoomButton;
	public UIWidget	moveButton;
	public UIWidget	radar;
	public UISprite moveKnob;
	public Transform moveButtonAnchor;
	
	bool doubleTap;
	public float[] presetValues;
	
	// This way the layout will load after the inputs are initialized
	bool loadLayout = true;
	
	void OnEnable()
	{
		this.loadLayout = true;
	}
	
	void Update()
	{
		// OnEnable sets this flag again, so the layout is reloaded once on the first frame after
		// every enable.
		if (this.loadLayout)
		{
			this.Load();
			this.loadLayout = false;
		}
	}
	
	public void Load()
	{		
		var savedLayout = PlayerPrefsX.GetFloatArray("SavedLayout", 0, 2);
		
		// A result of exactly 2 entries, the default size passed above, counts as no saved layout,
		// and the tutorial always uses the built-in layout.
		if (Application.loadedLevelName == "TutorialMission" || savedLayout.Length == 2)
		{			
			savedLayout = new float[]{0.852539f, 0.965039f, 0.1373174f, 0.3370518f, //FireButton
									0.852539f, 0.965039f, 0.3994688f, 0.5992032f, //zoomButton
									0.03515625f, 0.2085937f, 0.02502388f, 0.3378224f,//moveButton
									0.8586031f, 1f, 0.7520436f, 1f};//map
		}
		
		// Kept so AnchorWidget can reapply the move button's values at indices 8 to 11.
		this.presetValues = savedLayout;
		LoadLayout(savedLayout);
		LoadControlSettings();		
	}
	
	public void LoadControlSettings()
	{
		if (Application.loadedLevelName == "TutorialMission")
		{
			this.doubleTap = false;	
		}
		else
		{
			this.doubleTap = PlayerPrefsX.GetBool("DoubleTapToFire", false);
		}
		// The tutorial forces double tap off, so its fire button is always hidden.
		this.fireButton.gameObject.SetActive(this.doubleTap);
	}
	
	// Use this for initialization
	void Start () {
		this.Load();
	}
	
	void LoadLayout(float[] layout)
	{
		// There are four values per widget in left, right, bottom, top order; for example, the
		// radar uses 12 to 15. Zeroing the absolute offsets puts each edge exactly at its relative
		// fraction.
		this.fireButton.leftAnchor.relative = layout[0];
		this.fireButton.rightAnchor.relative = layout[1];
		this.fireButton.bottomAnchor.relative = layout[2];
		this.fireButton.topAnchor.relative = layout[3];
		
		this.fireButton.leftAnchor.absolute = 0;
		this.fireButton.rightAnchor.absolute = 0;
		this.fireButton.bottomAnchor.absolute = 0;
		this.fireButton.topAnchor.absolute = 0;
		
		this.zoomButton.leftAnchor.relative = layout[4];
		this.zoomButton.rightAnchor.relative = layout[5];
		this.zoomButton.bottomAnchor.relative = layout[6];
		this.zoomButton.topAnchor.relative = layout[7];
		
		this.zoomButton.leftAnchor.absolute = 0;
		this.zoomButton.rightAnchor.absolute = 0;
		this.zoomButton.bottomAnchor.absolute = 0;
		this.zoomButton.topAnchor.absolute = 0;
		
		this.moveButton.leftAnchor.relative = layout[8];
		this.moveButton.rightAnchor.relative = layout[9];
		this.moveButton.bottomAnchor.relative = layout[10];
		this.moveButton.topAnchor.relative = layout[11];
		
		this.moveButton.leftAnchor.absolute = 0;
		this.moveButton.rightAnchor.absolute = 0;
		this.moveButton.bottomAnchor.absolute = 0;
		this.moveButton.topAnchor.absolute = 0;
		
		this.radar.leftAnchor.relative = layout[12];
		this.radar.rightAnchor.relative = layout[13];
		this.radar.bottomAnchor.relative = layout[14];
		this.radar.topAnchor.relative = layout[15];
		
		this.radar.leftAnchor.absolute = 0;
		this.radar.rightAnchor.absolute = 0;
		this.radar.bottomAnchor.absolute = 0;
		this.radar.topAnchor.absolute = 0;
	}
	
	public void ToggleMenuPanel()
	{
		if (this.gameObject.activeSelf)
			this.gameObject.SetActive(false);
		else
			this.gameObject.SetActive(true);
	}
	
	public void AnchorWidget()
	{
		if (this.moveButton != null && this.presetValues.Length >= 16)
		{
			bool wasActive = this.moveButton.gameObject.activeSelf;
			// The move button is activated only for the anchor calls, and then its earlier active
			// state is restored.
			this.moveButton.gameObject.SetActive(true);
			this.moveButton.SetAnchor(this.parentWidget.transform);
			this.moveButton.ResetAnchors();
			this.moveButton.leftAnchor.relative = presetValues[8];
			this.moveButton.rightAnchor.relative = presetValues[9];
			this.moveButton.bottomAnchor.relative = presetValues[10];
			this.moveButton.topAnchor.relative = presetValues[11];				
			this.moveButton.gameObject.SetActive(wasActive);
		}
	}
	
	public void UnAnchorWidget()
	{
		if (this.moveButton != null)
		{
			bool wasActive = this.moveButton.gameObject.activeSelf;
			this.moveButton.gameObject.SetActive(true);
			this.moveButton.SetAnchor((Transform)null);
			this.moveButton.ResetAnchors();
			this.moveButton.gameObject.SetActive(wasActive);
		}
	}
}
