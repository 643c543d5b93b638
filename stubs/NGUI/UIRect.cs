// Stands in for NGUI's UIRect: the base of widgets and panels, with alpha and the four anchors
// (left, right, bottom, top), each a target plus a relative fraction of the target's size and an
// absolute pixel offset. Anchors are applied every frame in Update, as NGUI does.
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
	[System.Serializable]
	public class AnchorPoint
	{
		public Transform target;
		public float relative = 0f;
		public int absolute = 0;

		[System.NonSerialized] public UIRect rect;
		[System.NonSerialized] public Camera targetCam;

		public AnchorPoint () { }
		public AnchorPoint (float relative) { this.relative = relative; }

		public void Set (float relative, float absolute)
		{
			this.relative = relative;
			this.absolute = Mathf.FloorToInt(absolute + 0.5f);
		}

		public void Set (Transform target, float relative, float absolute)
		{
			this.target = target;
			this.relative = relative;
			this.absolute = Mathf.FloorToInt(absolute + 0.5f);
		}

		/// <summary>Keeps the relative value and sets the absolute so the side lands on localPos.</summary>
		public void SetHorizontal (Transform parent, float localPos)
		{
			Vector3[] sides = GetSides(parent);
			if (sides != null)
			{
				float targetPos = NGUIMath.Lerp(sides[0].x, sides[2].x, relative);
				absolute = Mathf.FloorToInt(localPos - targetPos + 0.5f);
			}
			else
			{
				Vector3 targetPos = target.position;
				if (parent != null) targetPos = parent.InverseTransformPoint(targetPos);
				absolute = Mathf.FloorToInt(localPos - targetPos.x + 0.5f);
			}
		}

		public void SetVertical (Transform parent, float localPos)
		{
			Vector3[] sides = GetSides(parent);
			if (sides != null)
			{
				float targetPos = NGUIMath.Lerp(sides[3].y, sides[1].y, relative);
				absolute = Mathf.FloorToInt(localPos - targetPos + 0.5f);
			}
			else
			{
				Vector3 targetPos = target.position;
				if (parent != null) targetPos = parent.InverseTransformPoint(targetPos);
				absolute = Mathf.FloorToInt(localPos - targetPos.y + 0.5f);
			}
		}

		/// <summary>Left, top, right and bottom side centres of the target in relativeTo's space, or
		/// null for a plain transform target.</summary>
		public Vector3[] GetSides (Transform relativeTo)
		{
			if (target != null)
			{
				if (rect != null) return rect.GetSides(relativeTo);
				if (targetCam != null) return NGUITools.GetSides(targetCam, relativeTo);
			}
			return null;
		}
	}

	public enum AnchorUpdate { OnEnable, OnUpdate, OnStart }

	public AnchorPoint leftAnchor = new AnchorPoint();
	public AnchorPoint rightAnchor = new AnchorPoint(1f);
	public AnchorPoint bottomAnchor = new AnchorPoint();
	public AnchorPoint topAnchor = new AnchorPoint(1f);
	public AnchorUpdate updateAnchors = AnchorUpdate.OnUpdate;

	protected bool mAnchorsCached = false;
	protected bool mUpdateAnchors = true;
	protected int mUpdateFrame = -1;
	bool mStarted = false;

	public GameObject cachedGameObject { get { return gameObject; } }
	public Transform cachedTransform { get { return transform; } }

	/// <summary>The nearest UIRect above this one.</summary>
	public UIRect parent { get { return transform.parent != null ? NGUITools.FindInParents<UIRect>(transform.parent) : null; } }

	public UIRoot root { get { return NGUITools.FindInParents<UIRoot>(transform); } }

	public bool isFullyAnchored { get { return leftAnchor.target && rightAnchor.target && topAnchor.target && bottomAnchor.target; } }
	public virtual bool isAnchoredHorizontally { get { return leftAnchor.target || rightAnchor.target; } }
	public virtual bool isAnchoredVertically { get { return bottomAnchor.target || topAnchor.target; } }
	public virtual bool canBeAnchored { get { return true; } }
	public bool isAnchored { get { return (leftAnchor.target || rightAnchor.target || topAnchor.target || bottomAnchor.target) && canBeAnchored; } }

	public abstract float alpha { get; set; }

	/// <summary>Alpha multiplied by the alpha of every rect above it.</summary>
	public virtual float finalAlpha
	{
		get
		{
			UIRect p = parent;
			return alpha * (p != null ? p.finalAlpha : 1f);
		}
	}

	public abstract Vector3[] localCorners { get; }
	public abstract Vector3[] worldCorners { get; }

	/// <summary>Side centres (left, top, right, bottom) in relativeTo's space.</summary>
	public virtual Vector3[] GetSides (Transform relativeTo)
	{
		Vector3[] c = worldCorners;
		Vector3[] sides = new Vector3[4];
		sides[0] = Vector3.Lerp(c[0], c[1], 0.5f);
		sides[1] = Vector3.Lerp(c[1], c[2], 0.5f);
		sides[2] = Vector3.Lerp(c[2], c[3], 0.5f);
		sides[3] = Vector3.Lerp(c[3], c[0], 0.5f);
		if (relativeTo != null)
			for (int i = 0; i < 4; ++i) sides[i] = relativeTo.InverseTransformPoint(sides[i]);
		return sides;
	}

	public virtual void Invalidate (bool includeChildren) { }

	/// <summary>Anchors all four sides to t (null removes the anchors) and applies them.</summary>
	public void SetAnchor (Transform t)
	{
		leftAnchor.target = t;
		rightAnchor.target = t;
		topAnchor.target = t;
		bottomAnchor.target = t;
		ResetAnchors();
		UpdateAnchors();
	}

	public void SetAnchor (GameObject go)
	{
		SetAnchor(go != null ? go.transform : null);
	}

	public void SetAnchor (GameObject go, int left, int bottom, int right, int top)
	{
		Transform t = go != null ? go.transform : null;
		leftAnchor.Set(t, 0f, left);
		rightAnchor.Set(t, 1f, right);
		bottomAnchor.Set(t, 0f, bottom);
		topAnchor.Set(t, 1f, top);
		ResetAnchors();
		UpdateAnchors();
	}

	/// <summary>Looks up the anchor targets' rects and cameras again.</summary>
	public void ResetAnchors ()
	{
		mAnchorsCached = true;
		CacheAnchor(leftAnchor);
		CacheAnchor(rightAnchor);
		CacheAnchor(bottomAnchor);
		CacheAnchor(topAnchor);
	}

	static void CacheAnchor (AnchorPoint ap)
	{
		ap.rect = ap.target != null ? ap.target.GetComponent<UIRect>() : null;
		ap.targetCam = (ap.target != null && ap.rect == null) ? ap.target.GetComponent<Camera>() : null;
	}

	public void ResetAndUpdateAnchors ()
	{
		ResetAnchors();
		UpdateAnchors();
	}

	/// <summary>Applies the anchors now.</summary>
	public void UpdateAnchors ()
	{
		if (isAnchored && updateAnchors != AnchorUpdate.OnStart) OnAnchor();
	}

	protected abstract void OnAnchor ();

	protected virtual void OnEnable ()
	{
		mUpdateFrame = -1;
		if (updateAnchors == AnchorUpdate.OnEnable)
		{
			mAnchorsCached = false;
			mUpdateAnchors = true;
		}
		if (mStarted) OnInit();
		mUpdateFrame = -1;
	}

	protected virtual void OnInit () { }

	protected void Start ()
	{
		mStarted = true;
		OnInit();
		OnStart();
	}

	protected virtual void OnStart () { }

	public void Update ()
	{
		if (!mAnchorsCached) ResetAnchors();

		int frame = Time.frameCount;

		if (mUpdateFrame != frame)
		{
			if (updateAnchors == AnchorUpdate.OnUpdate || mUpdateAnchors)
			{
				mUpdateFrame = frame;
				mUpdateAnchors = false;

				bool anchored = false;
				anchored |= UpdateTarget(leftAnchor, frame);
				anchored |= UpdateTarget(bottomAnchor, frame);
				anchored |= UpdateTarget(rightAnchor, frame);
				anchored |= UpdateTarget(topAnchor, frame);
				if (anchored) OnAnchor();
			}
			OnUpdate();
		}
	}

	// A target rect is brought up to date first, so this rect follows its current placement.
	static bool UpdateTarget (AnchorPoint ap, int frame)
	{
		if (!ap.target) return false;
		if (ap.rect != null && ap.rect.mUpdateFrame != frame && ap.rect.isActiveAndEnabled) ap.rect.Update();
		return true;
	}

	protected virtual void OnUpdate () { }
}
