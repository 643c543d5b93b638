/*
 * Calls Refresh on a UIPanel every frame. Start takes the widget's panel if a widget is set, else
 * keeps the panel field, else uses this object's UIPanel or its UIWidget's panel.
 */
using UnityEngine;

public class RefreshPanel : MonoBehaviour {

	public UIPanel panel;
	public UIWidget widget;

	// Use this for initialization
	void Start () {
		if(widget != null)
		{
	 		panel = widget.panel;
		}
		else
		{
			if(panel == null )
			{
                if (gameObject.GetComponent<UIPanel>() != null)
                {
                    panel = gameObject.GetComponent<UIPanel>();
                }
                else if (gameObject.GetComponent<UIWidget>() != null)
                {
                    panel = gameObject.GetComponent<UIWidget>().panel;
                }
			}
		}
	}
	
	// Update is called once per frame
	void Update () {
		// Does nothing if Start found no panel.
		if(panel != null)
			panel.Refresh();
	}
}
