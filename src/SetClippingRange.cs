/*
 * On its first Update, sets the clip range of this object's UIPanel from clippingArea's local
 * scale, optionally multiplied by targetScale. Normally the clip centre moves to the edge or
 * corner named by fixDirection. With justResize, the centre stays at zero and offSet is subtracted
 * from the size.
 */
using UnityEngine;

public class SetClippingRange : MonoBehaviour {
	public bool justResize;
	public Transform clippingArea;
	public Transform targetScale;
	public enum FixDirection
	{
		TopLeft,
		Top,
		TopRight,
		Left,
		Right,
		BottomLeft,
		Bottom,
		BottomRight,
	}
	public FixDirection fixDirection = FixDirection.BottomRight;
	public Vector2 offSet = Vector2.zero;
	bool init = true;
	void Update()
	{
		if(init)
		{
			UIPanel panel = GetComponent<UIPanel>();
			if(panel != null)
			{
				if(!justResize)
				{			
					float _x;
					float _y;						
					// These are half extents. A 400x300 scale with a targetScale of 0.5x0.5 gives
					// 100 and 75, so BottomRight centres the clip at (100, -75).
					if(targetScale == null)
					{
						_x = clippingArea.localScale.x / 2;
						_y = clippingArea.localScale.y / 2;
					}
					else
					{
						_x = clippingArea.localScale.x * targetScale.localScale.x/ 2;
						_y = clippingArea.localScale.y * targetScale.localScale.y/ 2;
					}
					float _posX = 0;
					float _posY = 0;
					switch(fixDirection)
					{
						case FixDirection.TopLeft:
						{
							_posX = -_x;
							_posY = _y;
						}
						break;
					case FixDirection.Top:
						{
							_posX = 0;
							_posY = _y;
						}
						break;
					case FixDirection.TopRight:
						{
							_posX = _x;
							_posY = _y;
						}
						break;
					case FixDirection.Left:
						{
							_posX = -_x;
							_posY = 0;
						}
						break;
					case FixDirection.Right:
						{
							_posX = _x;
							_posY = 0;
						}
						break;
					case FixDirection.BottomLeft:
						{
							_posX = -_x;
							_posY = -_y;
						}
						break;
					case FixDirection.Bottom:
						{
							_posX = 0;
							_posY = -_y;
						}
						break;
					case FixDirection.BottomRight:
						{
							_posX = _x;
							_posY = -_y;
						}
						break;						
									
					}
				// The size uses clippingArea's scale alone, without targetScale.
				_x = clippingArea.localScale.x;
				_y = clippingArea.localScale.y;							
				panel.clipRange = new Vector4(_posX, _posY, _x, _y);
				}
				else
				{
					float _x;
					float _y;
					if(targetScale == null)
					{
						_x = clippingArea.localScale.x;
						_y = clippingArea.localScale.y;
					}
					else
					{
						_x = clippingArea.localScale.x * targetScale.localScale.x;
						_y = clippingArea.localScale.y * targetScale.localScale.y;
					}
					panel.clipRange = new Vector4(0, 0, _x - offSet.x, _y - offSet.y);
				}
			}
			// This is cleared even without a UIPanel, so the setup is tried only once.
			init = false;
		}
	}
}
