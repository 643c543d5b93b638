// Stands in for NGUI's UIWidget: a rectangle of width x height around its pivot, with colour,
// alpha and depth. Draws nothing. When anchored it places and sizes itself from its anchors.
using UnityEngine;

public class UIWidget : UIRect
{
	public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }

	[HideInInspector][SerializeField] protected Color mColor = Color.white;
	[HideInInspector][SerializeField] protected Pivot mPivot = Pivot.Center;
	[HideInInspector][SerializeField] protected int mWidth = 100;
	[HideInInspector][SerializeField] protected int mHeight = 100;
	[HideInInspector][SerializeField] protected int mDepth = 0;

	public bool autoResizeBoxCollider = false;

	[System.NonSerialized] protected bool mChanged = true;

	public int width
	{
		get { return mWidth; }
		set
		{
			int min = minWidth;
			if (value < min) value = min;

			if (mWidth != value)
			{
				if (isAnchoredHorizontally)
				{
					if (leftAnchor.target != null && rightAnchor.target != null)
					{
						if (mPivot == Pivot.BottomLeft || mPivot == Pivot.Left || mPivot == Pivot.TopLeft)
							NGUIMath.AdjustWidget(this, 0f, 0f, value - mWidth, 0f);
						else if (mPivot == Pivot.BottomRight || mPivot == Pivot.Right || mPivot == Pivot.TopRight)
							NGUIMath.AdjustWidget(this, mWidth - value, 0f, 0f, 0f);
						else
						{
							int diff = value - mWidth;
							diff = diff - (diff & 1);
							if (diff != 0) NGUIMath.AdjustWidget(this, -diff * 0.5f, 0f, diff * 0.5f, 0f);
						}
					}
					else if (leftAnchor.target != null)
						NGUIMath.AdjustWidget(this, 0f, 0f, value - mWidth, 0f);
					else NGUIMath.AdjustWidget(this, mWidth - value, 0f, 0f, 0f);
				}
				else SetDimensions(value, mHeight);
			}
		}
	}

	public int height
	{
		get { return mHeight; }
		set
		{
			int min = minHeight;
			if (value < min) value = min;

			if (mHeight != value)
			{
				if (isAnchoredVertically)
				{
					if (bottomAnchor.target != null && topAnchor.target != null)
					{
						if (mPivot == Pivot.BottomLeft || mPivot == Pivot.Bottom || mPivot == Pivot.BottomRight)
							NGUIMath.AdjustWidget(this, 0f, 0f, 0f, value - mHeight);
						else if (mPivot == Pivot.TopLeft || mPivot == Pivot.Top || mPivot == Pivot.TopRight)
							NGUIMath.AdjustWidget(this, 0f, mHeight - value, 0f, 0f);
						else
						{
							int diff = value - mHeight;
							diff = diff - (diff & 1);
							if (diff != 0) NGUIMath.AdjustWidget(this, 0f, -diff * 0.5f, 0f, diff * 0.5f);
						}
					}
					else if (bottomAnchor.target != null)
						NGUIMath.AdjustWidget(this, 0f, 0f, 0f, value - mHeight);
					else NGUIMath.AdjustWidget(this, 0f, mHeight - value, 0f, 0f);
				}
				else SetDimensions(mWidth, value);
			}
		}
	}

	public virtual int minWidth { get { return 2; } }
	public virtual int minHeight { get { return 2; } }

	public Color color
	{
		get { return mColor; }
		set
		{
			if (mColor != value)
			{
				bool alphaChange = (mColor.a != value.a);
				mColor = value;
				Invalidate(alphaChange);
			}
		}
	}

	public override float alpha
	{
		get { return mColor.a; }
		set
		{
			if (mColor.a != value)
			{
				mColor.a = value;
				Invalidate(true);
			}
		}
	}

	/// <summary>
	/// Clipping is never checked here. NGUI's isVisible also needs the widget to lie inside its
	/// panel's visible area.
	/// </summary>
	public bool isVisible { get { return enabled && gameObject.activeInHierarchy && finalAlpha > 0.001f; } }

	/// <summary>Changing the pivot keeps the widget's corners where they are.</summary>
	public Pivot pivot
	{
		get { return mPivot; }
		set
		{
			if (mPivot != value)
			{
				Vector3 before = worldCorners[0];
				mPivot = value;
				mChanged = true;
				Vector3 after = worldCorners[0];

				Transform t = cachedTransform;
				Vector3 pos = t.position;
				float z = t.localPosition.z;
				pos.x += (before.x - after.x);
				pos.y += (before.y - after.y);
				t.position = pos;

				pos = t.localPosition;
				pos.x = Mathf.Round(pos.x);
				pos.y = Mathf.Round(pos.y);
				pos.z = z;
				t.localPosition = pos;
			}
		}
	}

	public Pivot rawPivot { get { return mPivot; } set { if (mPivot != value) { mPivot = value; mChanged = true; } } }

	public int depth
	{
		get { return mDepth; }
		set
		{
			if (mDepth != value)
			{
				// This setter only sets the changed flag. NGUI's setter also takes the widget out
				// of its panel and adds it back, so the panel's widget order follows the new
				// depth.
				mDepth = value;
				mChanged = true;
			}
		}
	}

	/// <summary>Depth used to order hits: the panel's depth first, then the widget's.</summary>
	public int raycastDepth
	{
		get
		{
			UIPanel p = panel;
			return (p != null) ? p.depth * 1000 + mDepth : mDepth;
		}
	}

	public Vector2 pivotOffset { get { return NGUIMath.GetPivotOffset(mPivot); } }

	/// <summary>The panel this widget belongs to: the nearest one above it.</summary>
	public UIPanel panel { get { return NGUITools.FindInParents<UIPanel>(gameObject); } }

	/// <summary>No draw calls exist: nothing is drawn.</summary>
	public UIDrawCall drawCall { get { return null; } }

	public bool hasChanged { get { return mChanged; } }

	public override Vector3[] localCorners
	{
		get
		{
			Vector2 offset = pivotOffset;
			float x0 = -offset.x * mWidth;
			float y0 = -offset.y * mHeight;
			float x1 = x0 + mWidth;
			float y1 = y0 + mHeight;
			return new Vector3[] { new Vector3(x0, y0), new Vector3(x0, y1), new Vector3(x1, y1), new Vector3(x1, y0) };
		}
	}

	public virtual Vector2 localSize
	{
		get
		{
			Vector3[] cr = localCorners;
			return cr[2] - cr[0];
		}
	}

	public override Vector3[] worldCorners
	{
		get
		{
			Vector3[] c = localCorners;
			Transform t = cachedTransform;
			for (int i = 0; i < 4; ++i) c[i] = t.TransformPoint(c[i]);
			return c;
		}
	}

	/// <summary>The rectangle (left, bottom, right, top) in local space.</summary>
	public virtual Vector4 drawingDimensions
	{
		get
		{
			Vector2 offset = pivotOffset;
			float x0 = -offset.x * mWidth;
			float y0 = -offset.y * mHeight;
			return new Vector4(x0, y0, x0 + mWidth, y0 + mHeight);
		}
	}

	public void SetDimensions (int w, int h)
	{
		if (mWidth != w || mHeight != h)
		{
			mWidth = w;
			mHeight = h;
			if (autoResizeBoxCollider) ResizeCollider();
			MarkAsChanged();
		}
	}

	public void ResizeCollider ()
	{
		if (GetComponent<BoxCollider>() != null) NGUITools.UpdateWidgetCollider(gameObject);
	}

	public virtual void MarkAsChanged ()
	{
		// The flag is set even on an inactive widget. NGUI's MarkAsChanged sets it only while the
		// widget is active.
		mChanged = true;
	}

	public virtual void MakePixelPerfect ()
	{
		Vector3 pos = cachedTransform.localPosition;
		pos.z = Mathf.Round(pos.z);
		pos.x = Mathf.Round(pos.x);
		pos.y = Mathf.Round(pos.y);
		cachedTransform.localPosition = pos;

		Vector3 ls = cachedTransform.localScale;
		cachedTransform.localScale = new Vector3(Mathf.Sign(ls.x), Mathf.Sign(ls.y), 1f);
	}

	public override void Invalidate (bool includeChildren)
	{
		// includeChildren is ignored, and only this widget's flag is set. NGUI's Invalidate also
		// refreshes the widget's visibility and final alpha, and when includeChildren is true it
		// invalidates the rects below it.
		mChanged = true;
	}

	protected override void OnAnchor ()
	{
		float lt, bt, rt, tt;
		Transform trans = cachedTransform;
		Transform parent = trans.parent;
		Vector3 pos = trans.localPosition;
		Vector2 pvt = pivotOffset;

		if (leftAnchor.target == bottomAnchor.target &&
			leftAnchor.target == rightAnchor.target &&
			leftAnchor.target == topAnchor.target)
		{
			Vector3[] sides = leftAnchor.GetSides(parent);

			if (sides != null)
			{
				lt = NGUIMath.Lerp(sides[0].x, sides[2].x, leftAnchor.relative) + leftAnchor.absolute;
				rt = NGUIMath.Lerp(sides[0].x, sides[2].x, rightAnchor.relative) + rightAnchor.absolute;
				bt = NGUIMath.Lerp(sides[3].y, sides[1].y, bottomAnchor.relative) + bottomAnchor.absolute;
				tt = NGUIMath.Lerp(sides[3].y, sides[1].y, topAnchor.relative) + topAnchor.absolute;
			}
			else
			{
				Vector3 lp = GetLocalPos(leftAnchor, parent);
				lt = lp.x + leftAnchor.absolute;
				bt = lp.y + bottomAnchor.absolute;
				rt = lp.x + rightAnchor.absolute;
				tt = lp.y + topAnchor.absolute;
			}
		}
		else
		{
			if (leftAnchor.target)
			{
				Vector3[] sides = leftAnchor.GetSides(parent);
				if (sides != null) lt = NGUIMath.Lerp(sides[0].x, sides[2].x, leftAnchor.relative) + leftAnchor.absolute;
				else lt = GetLocalPos(leftAnchor, parent).x + leftAnchor.absolute;
			}
			else lt = pos.x - pvt.x * mWidth;

			if (rightAnchor.target)
			{
				Vector3[] sides = rightAnchor.GetSides(parent);
				if (sides != null) rt = NGUIMath.Lerp(sides[0].x, sides[2].x, rightAnchor.relative) + rightAnchor.absolute;
				else rt = GetLocalPos(rightAnchor, parent).x + rightAnchor.absolute;
			}
			else rt = pos.x - pvt.x * mWidth + mWidth;

			if (bottomAnchor.target)
			{
				Vector3[] sides = bottomAnchor.GetSides(parent);
				if (sides != null) bt = NGUIMath.Lerp(sides[3].y, sides[1].y, bottomAnchor.relative) + bottomAnchor.absolute;
				else bt = GetLocalPos(bottomAnchor, parent).y + bottomAnchor.absolute;
			}
			else bt = pos.y - pvt.y * mHeight;

			if (topAnchor.target)
			{
				Vector3[] sides = topAnchor.GetSides(parent);
				if (sides != null) tt = NGUIMath.Lerp(sides[3].y, sides[1].y, topAnchor.relative) + topAnchor.absolute;
				else tt = GetLocalPos(topAnchor, parent).y + topAnchor.absolute;
			}
			else tt = pos.y - pvt.y * mHeight + mHeight;
		}

		Vector3 newPos = new Vector3(Mathf.Lerp(lt, rt, pvt.x), Mathf.Lerp(bt, tt, pvt.y), pos.z);
		int w = Mathf.FloorToInt(rt - lt + 0.5f);
		int h = Mathf.FloorToInt(tt - bt + 0.5f);

		if (w < minWidth) w = minWidth;
		if (h < minHeight) h = minHeight;

		if (Vector3.SqrMagnitude(pos - newPos) > 0.001f) trans.localPosition = newPos;
		if (mWidth != w || mHeight != h)
		{
			mWidth = w;
			mHeight = h;
			if (autoResizeBoxCollider) ResizeCollider();
			MarkAsChanged();
		}
	}

	static Vector3 GetLocalPos (AnchorPoint ac, Transform trans)
	{
		Vector3 p = ac.target.position;
		return trans != null ? trans.InverseTransformPoint(p) : p;
	}

	protected override void OnStart ()
	{
		if (autoResizeBoxCollider) ResizeCollider();
	}
}
