// Stands in for NGUI's UIProgressBar: a value from 0 to 1 (in numberOfSteps steps when set) shown
// by the foreground widget (a Filled sprite's fillAmount) and the thumb. A change runs
// onChange with UIProgressBar.current set.
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Keeps a clamped, optionally stepped value and shows it more simply than NGUI's UIProgressBar.
/// </summary>
public class UIProgressBar : MonoBehaviour
{
	public enum FillDirection { LeftToRight, RightToLeft, BottomToTop, TopToBottom }

	public static UIProgressBar current;

	public Transform thumb;
	[HideInInspector][SerializeField] protected UIWidget mBG;
	[HideInInspector][SerializeField] protected UIWidget mFG;
	[HideInInspector][SerializeField] protected float mValue = 1f;
	[HideInInspector][SerializeField] protected FillDirection mFill = FillDirection.LeftToRight;

	public int numberOfSteps = 0;
	public List<EventDelegate> onChange = new List<EventDelegate>();

	public UIWidget foregroundWidget { get { return mFG; } set { if (mFG != value) { mFG = value; ForceUpdate(); } } }
	public UIWidget backgroundWidget { get { return mBG; } set { mBG = value; } }

	public FillDirection fillDirection
	{
		get { return mFill; }
		set { if (mFill != value) { mFill = value; ForceUpdate(); } }
	}

	public float value
	{
		get
		{
			if (numberOfSteps > 1) return Mathf.Round(mValue * (numberOfSteps - 1)) / (numberOfSteps - 1);
			return mValue;
		}
		set
		{
			float val = Mathf.Clamp01(value);

			if (mValue != val)
			{
				float before = this.value;
				mValue = val;

				if (before != this.value)
				{
					ForceUpdate();

					if (current == null && NGUITools.GetActive(this) && EventDelegate.IsValid(onChange))
					{
						current = this;
						try
						{
							EventDelegate.Execute(onChange);
						}
						finally
						{
							current = null;
						}
					}
				}
			}
		}
	}

	public float alpha
	{
		get
		{
			if (mFG != null) return mFG.alpha;
			if (mBG != null) return mBG.alpha;
			return 1f;
		}
		set
		{
			if (mFG != null) mFG.alpha = value;
			if (mBG != null) mBG.alpha = value;
		}
	}

	public bool isHorizontal { get { return (mFill == FillDirection.LeftToRight || mFill == FillDirection.RightToLeft); } }
	public bool isInverted { get { return (mFill == FillDirection.RightToLeft || mFill == FillDirection.TopToBottom); } }

	protected void Start ()
	{
		OnStart();

		if (current == null && onChange != null)
		{
			current = this;
			try
			{
				EventDelegate.Execute(onChange);
			}
			finally
			{
				current = null;
			}
		}
		ForceUpdate();
	}

	protected virtual void OnStart () { }

	/// <summary>Shows the current value: a Filled foreground sprite's fillAmount; the thumb moves
	/// to that fraction of the foreground.</summary>
	public virtual void ForceUpdate ()
	{
		if (mFG == null) return;
		float val = value;
		UISprite sprite = mFG as UISprite;
		// Only a Filled sprite changes here, and its invert flag is not set from fillDirection.
		// NGUI's UIProgressBar sets that flag, and it shrinks the drawRegion of any other
		// foreground, which this stub leaves as it is.
		if (sprite != null && sprite.type == UISprite.Type.Filled) sprite.fillAmount = val;

		if (thumb != null)
		{
			Vector3[] c = mFG.worldCorners;
			Vector3 left = Vector3.Lerp(c[0], c[1], 0.5f), right = Vector3.Lerp(c[2], c[3], 0.5f);
			Vector3 bottom = Vector3.Lerp(c[0], c[3], 0.5f), top = Vector3.Lerp(c[1], c[2], 0.5f);
			if (isInverted) val = 1f - val;
			thumb.position = isHorizontal ? Vector3.Lerp(left, right, val) : Vector3.Lerp(bottom, top, val);
		}
	}
}
