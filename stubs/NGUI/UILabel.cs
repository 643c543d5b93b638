// Stands in for NGUI's UILabel: a widget that keeps its text and font settings. Draws nothing.
using UnityEngine;

/// <summary>
/// Stores text and font settings and reports them back. Unlike NGUI's UILabel, the setters here
/// don't reprocess the text themselves, and processedText is the text with symbols stripped rather
/// than the wrapped text NGUI prints.
/// </summary>
public class UILabel : UIWidget
{
	public enum Effect { None, Shadow, Outline }
	public enum Overflow { ShrinkContent, ClampContent, ResizeFreely, ResizeHeight }

	[HideInInspector][SerializeField] protected string mText = "";
	[HideInInspector][SerializeField] protected int mFontSize = 16;
	[HideInInspector][SerializeField] protected Overflow mOverflow = Overflow.ShrinkContent;
	[HideInInspector][SerializeField] protected bool mEncoding = true;
	[HideInInspector][SerializeField] protected int mMaxLineCount = 0;
	[HideInInspector][SerializeField] protected Effect mEffectStyle = Effect.None;
	[HideInInspector][SerializeField] protected Color mEffectColor = Color.black;

	public string text
	{
		get { return mText; }
		set
		{
			if (mText == value) return;

			if (string.IsNullOrEmpty(value))
			{
				if (!string.IsNullOrEmpty(mText))
				{
					mText = "";
					MarkAsChanged();
				}
			}
			else if (mText != value)
			{
				mText = value;
				MarkAsChanged();
			}

			if (autoResizeBoxCollider) ResizeCollider();
		}
	}

	public int fontSize
	{
		get { return mFontSize; }
		set
		{
			value = Mathf.Clamp(value, 0, 256);
			if (mFontSize != value)
			{
				mFontSize = value;
				MarkAsChanged();
			}
		}
	}

	public Overflow overflowMethod
	{
		get { return mOverflow; }
		set { if (mOverflow != value) { mOverflow = value; MarkAsChanged(); } }
	}

	/// <summary>Whether [RRGGBB] colour codes and other symbols in the text are read as markup.</summary>
	public bool supportEncoding
	{
		get { return mEncoding; }
		set { if (mEncoding != value) { mEncoding = value; MarkAsChanged(); } }
	}

	public int maxLineCount
	{
		get { return mMaxLineCount; }
		set { if (mMaxLineCount != value) { mMaxLineCount = Mathf.Max(value, 0); MarkAsChanged(); } }
	}

	public Effect effectStyle
	{
		get { return mEffectStyle; }
		set { if (mEffectStyle != value) { mEffectStyle = value; MarkAsChanged(); } }
	}

	public Color effectColor
	{
		get { return mEffectColor; }
		set { if (mEffectColor != value) { mEffectColor = value; MarkAsChanged(); } }
	}

	/// <summary>The text as shown: without markup when encoding is on.</summary>
	public string processedText { get { return mEncoding ? NGUITools.StripSymbols(mText) : mText; } }
}
