// Stands in for NGUI's UIPanel: groups the widgets under it, with its own alpha, depth and
// clipping rectangle. Draws nothing. Anchors of a clipped panel move its clipping rectangle.
using UnityEngine;
using System.Collections.Generic;

public class UIPanel : UIRect
{
	public static List<UIPanel> list = new List<UIPanel>();

	[HideInInspector][SerializeField] float mAlpha = 1f;
	[HideInInspector][SerializeField] int mDepth = 0;
	[HideInInspector][SerializeField] UIDrawCall.Clipping mClipping = UIDrawCall.Clipping.None;
	[HideInInspector][SerializeField] Vector4 mClipRange = new Vector4(0f, 0f, 300f, 200f);
	[HideInInspector][SerializeField] Vector2 mClipSoftness = new Vector2(4f, 4f);
	[HideInInspector][SerializeField] Vector2 mClipOffset = Vector2.zero;

	public int sortingOrder = 0;
	public bool widgetsAreStatic = false;

	public override float alpha
	{
		get { return mAlpha; }
		set
		{
			float val = Mathf.Clamp01(value);
			if (mAlpha != val) mAlpha = val;
		}
	}

	public int depth
	{
		get { return mDepth; }
		set
		{
			if (mDepth != value)
			{
				mDepth = value;
				list.Sort(CompareFunc);
			}
		}
	}

	public static int CompareFunc (UIPanel a, UIPanel b)
	{
		if (a != b && a != null && b != null)
		{
			if (a.mDepth < b.mDepth) return -1;
			if (a.mDepth > b.mDepth) return 1;
			return (a.GetInstanceID() < b.GetInstanceID()) ? -1 : 1;
		}
		return 0;
	}

	public UIDrawCall.Clipping clipping
	{
		get { return mClipping; }
		set { mClipping = value; }
	}

	/// <summary>The clipping rectangle: centre x, y and size z, w, in the panel's space.</summary>
	public Vector4 baseClipRegion
	{
		get { return mClipRange; }
		set { mClipRange = value; }
	}

	/// <summary>Old name of baseClipRegion.</summary>
	public Vector4 clipRange
	{
		get { return baseClipRegion; }
		set { baseClipRegion = value; }
	}

	/// <summary>The clipping rectangle with the scroll offset added.</summary>
	public Vector4 finalClipRegion
	{
		get
		{
			return new Vector4(mClipRange.x + mClipOffset.x, mClipRange.y + mClipOffset.y, mClipRange.z, mClipRange.w);
		}
	}

	public Vector2 clipOffset
	{
		get { return mClipOffset; }
		set { mClipOffset = value; }
	}

	public Vector2 clipSoftness
	{
		get { return mClipSoftness; }
		set { mClipSoftness = value; }
	}

	/// <summary>Rebuilds what the panel draws; nothing is drawn here.</summary>
	public void Refresh () { }

	public void RebuildAllDrawCalls () { }

	public override Vector3[] localCorners
	{
		get
		{
			if (mClipping == UIDrawCall.Clipping.None)
			{
				Vector3[] c = worldCorners;
				for (int i = 0; i < 4; ++i) c[i] = transform.InverseTransformPoint(c[i]);
				return c;
			}
			Vector4 cr = finalClipRegion;
			float x0 = cr.x - 0.5f * cr.z;
			float y0 = cr.y - 0.5f * cr.w;
			float x1 = x0 + cr.z;
			float y1 = y0 + cr.w;
			return new Vector3[] { new Vector3(x0, y0), new Vector3(x0, y1), new Vector3(x1, y1), new Vector3(x1, y0) };
		}
	}

	/// <summary>A clipped panel's corners are its clipping rectangle; an unclipped one covers the
	/// screen of the camera that sees it.</summary>
	public override Vector3[] worldCorners
	{
		get
		{
			if (mClipping == UIDrawCall.Clipping.None)
			{
				Camera cam = NGUITools.FindCameraForLayer(gameObject.layer);
				if (cam != null)
				{
					Vector3[] s = NGUITools.GetSides(cam, null);
					return new Vector3[] { new Vector3(s[0].x, s[3].y, s[0].z), new Vector3(s[0].x, s[1].y, s[0].z), new Vector3(s[2].x, s[1].y, s[0].z), new Vector3(s[2].x, s[3].y, s[0].z) };
				}
			}
			Vector3[] c = mClipping == UIDrawCall.Clipping.None ? new Vector3[4] : localCorners;
			for (int i = 0; i < 4; ++i) c[i] = transform.TransformPoint(c[i]);
			return c;
		}
	}

	public override void Invalidate (bool includeChildren) { }

	protected override void OnEnable ()
	{
		if (!list.Contains(this))
		{
			list.Add(this);
			list.Sort(CompareFunc);
		}
		base.OnEnable();
	}

	void OnDisable ()
	{
		list.Remove(this);
	}

	/// <summary>Anchors move the sides of a clipped panel's rectangle; an unclipped panel has no
	/// sides of its own to move.</summary>
	protected override void OnAnchor ()
	{
		if (mClipping == UIDrawCall.Clipping.None) return;

		Transform trans = cachedTransform;
		Transform parent = trans.parent;
		Vector2 size = new Vector2(mClipRange.z, mClipRange.w);
		Vector3 pos = trans.localPosition;
		Vector4 cr = finalClipRegion;

		float lt, bt, rt, tt;
		float left = pos.x + cr.x - 0.5f * size.x;
		float bottom = pos.y + cr.y - 0.5f * size.y;

		lt = Side(leftAnchor, parent, true, left);
		rt = Side(rightAnchor, parent, true, left + size.x);
		bt = Side(bottomAnchor, parent, false, bottom);
		tt = Side(topAnchor, parent, false, bottom + size.y);

		// The clip region is relative to the panel's position and offset
		float newX = Mathf.Lerp(lt, rt, 0.5f) - pos.x - mClipOffset.x;
		float newY = Mathf.Lerp(bt, tt, 0.5f) - pos.y - mClipOffset.y;
		mClipRange = new Vector4(newX, newY, Mathf.Max(rt - lt, 2f), Mathf.Max(tt - bt, 2f));
	}

	static float Side (AnchorPoint ap, Transform parent, bool horizontal, float current)
	{
		if (!ap.target) return current;
		Vector3[] sides = ap.GetSides(parent);
		if (sides != null)
			return horizontal ? NGUIMath.Lerp(sides[0].x, sides[2].x, ap.relative) + ap.absolute
				: NGUIMath.Lerp(sides[3].y, sides[1].y, ap.relative) + ap.absolute;
		Vector3 p = ap.target.position;
		if (parent != null) p = parent.InverseTransformPoint(p);
		return (horizontal ? p.x : p.y) + ap.absolute;
	}
}
