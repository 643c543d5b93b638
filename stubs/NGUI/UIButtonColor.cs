// Stands in for NGUI's UIButtonColor: tints its target widget for the button states (normal,
// hover, pressed, disabled) with a TweenColor, reacting to the UI camera's OnHover/OnPress.
using UnityEngine;

public class UIButtonColor : MonoBehaviour
{
	public enum State { Normal, Hover, Pressed, Disabled }

	public GameObject tweenTarget;
	public Color hover = new Color(225f / 255f, 200f / 255f, 150f / 255f, 1f);
	public Color pressed = new Color(183f / 255f, 163f / 255f, 123f / 255f, 1f);
	public Color disabledColor = Color.grey;
	public float duration = 0.2f;

	[System.NonSerialized] protected Color mStartingColor;
	[System.NonSerialized] protected Color mDefaultColor;
	[System.NonSerialized] protected bool mInitDone = false;
	[System.NonSerialized] protected UIWidget mWidget;
	[System.NonSerialized] protected State mState = State.Normal;

	public State state
	{
		get { return mState; }
		set { SetState(value, false); }
	}

	/// <summary>The colour of the normal state (the target's colour when first seen).</summary>
	public Color defaultColor
	{
		get
		{
			if (!mInitDone) OnInit();
			return mDefaultColor;
		}
		set
		{
			if (!mInitDone) OnInit();
			mDefaultColor = value;

			State st = mState;
			mState = State.Disabled;
			SetState(st, false);
		}
	}

	public virtual bool isEnabled { get { return enabled; } set { enabled = value; } }

	public void ResetDefaultColor () { defaultColor = mStartingColor; }

	void Start ()
	{
		if (!mInitDone) OnInit();
		if (!isEnabled) SetState(State.Disabled, true);
	}

	protected virtual void OnInit ()
	{
		mInitDone = true;
		if (tweenTarget == null) tweenTarget = gameObject;
		mWidget = tweenTarget.GetComponent<UIWidget>();

		if (mWidget != null)
		{
			mDefaultColor = mWidget.color;
			mStartingColor = mDefaultColor;
		}
		else
		{
			Renderer ren = tweenTarget.GetComponent<Renderer>();

			if (ren != null)
			{
				mDefaultColor = ren.material.color;
				mStartingColor = mDefaultColor;
			}
			else
			{
				// A target with neither a widget nor a renderer is dropped here, unlike NGUI's
				// UIButtonColor, which first also tries a Light on it and takes that light's
				// colour.
				tweenTarget = null;
				mInitDone = false;
			}
		}
	}

	protected virtual void OnEnable ()
	{
		if (mInitDone) OnHover(UICamera.IsHighlighted(gameObject));
	}

	protected virtual void OnDisable ()
	{
		if (mInitDone && tweenTarget != null)
		{
			SetState(State.Normal, true);

			TweenColor tc = tweenTarget.GetComponent<TweenColor>();

			if (tc != null)
			{
				tc.value = mDefaultColor;
				tc.enabled = false;
			}
		}
	}

	protected virtual void OnHover (bool isOver)
	{
		if (isEnabled)
		{
			if (!mInitDone) OnInit();
			if (tweenTarget != null) SetState(isOver ? State.Hover : State.Normal, false);
		}
	}

	/// <summary>
	/// Only hover and press change the state in this stub, while NGUI's UIButtonColor also reacts
	/// to OnDragOver and OnDragOut.
	/// </summary>
	protected virtual void OnPress (bool isPressed)
	{
		if (isEnabled)
		{
			if (!mInitDone) OnInit();

			if (tweenTarget != null)
			{
				if (isPressed) SetState(State.Pressed, false);
				else if (UICamera.IsHighlighted(gameObject)) SetState(State.Hover, false);
				else SetState(State.Normal, false);
			}
		}
	}

	/// <summary>Switches to the state's colour, tweened or at once.</summary>
	public virtual void SetState (State state, bool instant)
	{
		if (!mInitDone)
		{
			mInitDone = true;
			OnInit();
		}

		if (mState != state)
		{
			mState = state;
			UpdateColor(instant);
		}
	}

	public void UpdateColor (bool instant)
	{
		if (tweenTarget == null) return;
		TweenColor tc;

		switch (mState)
		{
			case State.Hover: tc = TweenColor.Begin(tweenTarget, duration, hover); break;
			case State.Pressed: tc = TweenColor.Begin(tweenTarget, duration, pressed); break;
			case State.Disabled: tc = TweenColor.Begin(tweenTarget, duration, disabledColor); break;
			default: tc = TweenColor.Begin(tweenTarget, duration, mDefaultColor); break;
		}

		if (instant && tc != null)
		{
			tc.value = tc.to;
			tc.enabled = false;
		}
	}
}
