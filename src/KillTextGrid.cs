using UnityEngine;

public class KillTextGrid : ResizableGrid
{
	public override void Reposition()
	{
		base.Reposition();
		
		// Reposition the scrollview in case there's one
		UIScrollView sv = transform.parent.GetComponent<UIScrollView>();
		// Only the direct parent is checked for a scroll view.
		if (sv != null)
		{
			sv.ResetPosition();
		}
	}
}
