using UnityEngine;

public class ResizableGrid : UIGrid {

//  Size of this UICard Gird that the cells were last fitted to.
    public UIWidget panel;
	public float originWidth ;
	public float originHeight ;

    public bool useChildWidget;
    public UIWidget childWidget;
    public bool disableChildAfterUse;

    public UICenterOnChild UIcenter;
    public bool SetThreshold;
    public bool useWidthThreshold;
    public float ThresholdPercentOfTheChild = 0.5f;
 
    // Use this for initialization
	void Start () {

		base.Start();
        if (!useChildWidget)
        {
            // Cells scale with the panel's size against the size they were last fitted to: panel
            // width 640, originWidth 320 and cellWidth 100 give 200, and a later call scales from
            // there.
            cellWidth = panel.width / originWidth * cellWidth;
            cellHeight = panel.height / originHeight * cellHeight;
            originWidth = panel.width;
            originHeight = panel.height;
        }
        else if (childWidget != null) //Directly use the childwidget width as our cell width
        {
            cellWidth = childWidget.width;
            cellHeight = childWidget.height;
            //After use , it will be immediately destroy
            if (disableChildAfterUse)
            {
                // Destroy is deferred to frame end; a later call keeps the cell size taken here.
                Destroy(childWidget.gameObject);
            }

            if (SetThreshold)
            {
                if (UIcenter == null) 
                {
                    UIcenter = GetComponent<UICenterOnChild>();
                }

                if (UIcenter != null)
                {
                    if (useWidthThreshold)
                    {
                        // Swiping half a cell (0.5 by default) moves the centered child to the
                        // next page.
                        UIcenter.nextPageThreshold = ThresholdPercentOfTheChild * cellWidth;
                    }
                    else
                    {
                        UIcenter.nextPageThreshold = ThresholdPercentOfTheChild * cellHeight;
                    }
                }
            }
        }
 
        // Every child must carry a UIWidget, otherwise this throws.
        for (int i = 0; i < transform.childCount; ++i)
        {
            UIWidget widget = transform.GetChild(i).GetComponent<UIWidget>();
            widget.height = (int)cellHeight;
            widget.width = (int)cellWidth;
        }

        // Reposition the UIGrid to adapt to the change.
        Reposition();
    }

    //If we can change the cell width and height, we want this grid to rescale and reposition itself to match the widget size change.
    public void ReScaleAndReposition() {
        // Reruns the whole setup, including base.Start, on current sizes.
        Start();
    }
}
