// Stands in for NGUI's UIToggle: a checkbox or, with a group number, a radio button. OnClick
// flips it; turning one of a group on turns the others of that group off. onChange runs with
// UIToggle.current set to the toggle that changed. Before Start, value only sets startsActive.
using UnityEngine;
using System.Collections.Generic;

public class UIToggle : MonoBehaviour
{
	public static List<UIToggle> list = new List<UIToggle>();
	public static UIToggle current;

	public int group = 0;
	public UIWidget activeSprite;
	public bool startsActive = false;
	public bool instantTween = false;
	public bool optionCanBeNone = false;
	public List<EventDelegate> onChange = new List<EventDelegate>();

	bool mIsActive = true;
	bool mStarted = false;

	public bool value
	{
		get { return mStarted ? mIsActive : startsActive; }
		set
		{
			if (!mStarted) startsActive = value;
			else if (group == 0 || value || optionCanBeNone || !mStarted) Set(value);
		}
	}

	public bool isChecked { get { return value; } set { this.value = value; } }

	public static UIToggle GetActiveToggle (int group)
	{
		for (int i = 0; i < list.Count; ++i)
		{
			UIToggle toggle = list[i];
			if (toggle != null && toggle.group == group && toggle.mIsActive) return toggle;
		}
		return null;
	}

	void OnEnable () { if (!list.Contains(this)) list.Add(this); }
	void OnDisable () { list.Remove(this); }

	void Start ()
	{
		mIsActive = !startsActive;
		mStarted = true;
		bool instant = instantTween;
		instantTween = true;
		Set(startsActive);
		instantTween = instant;
	}

	void OnClick () { if (enabled) value = !value; }

	/// <summary>Makes it start checked, or checks it now if it has started.</summary>
	public void StartAsChecked ()
	{
		startsActive = true;
		if (mStarted) Set(true);
	}

	/// <summary>Makes it start unchecked, or unchecks it now if it has started.</summary>
	public void StartAsUnChecked ()
	{
		startsActive = false;
		if (mStarted) Set(false);
	}

	/// <summary>Sets the state, switching off the rest of the group and running onChange when it
	/// changes.</summary>
	public void Set (bool state)
	{
		if (!mStarted)
		{
			mIsActive = state;
			startsActive = state;
			if (activeSprite != null) activeSprite.alpha = state ? 1f : 0f;
		}
		else if (mIsActive != state)
		{
			if (group != 0 && state)
			{
				for (int i = 0, imax = list.Count; i < imax; )
				{
					UIToggle cb = list[i];
					if (cb != this && cb.group == group) cb.Set(false);

					if (list.Count != imax)
					{
						imax = list.Count;
						i = 0;
					}
					else ++i;
				}
			}

			mIsActive = state;

			if (activeSprite != null)
			{
				if (instantTween || !NGUITools.GetActive(this)) activeSprite.alpha = mIsActive ? 1f : 0f;
				else TweenAlpha.Begin(activeSprite.gameObject, 0.15f, mIsActive ? 1f : 0f);
			}

			if (current == null)
			{
				UIToggle tog = current;
				current = this;

				try
				{
					EventDelegate.Execute(onChange);
				}
				finally
				{
					current = tog;
				}
			}
		}
	}
}
