// Stands in for NGUI's UIInput: an editable text field. Its value shows in its label (the label's
// first text is the default text shown while empty; passwords show as '*'). Submit() runs onSubmit
// with UIInput.current set; a change of value runs onChange. No keyboard: the host sets value.
using UnityEngine;
using System.Collections.Generic;

public class UIInput : MonoBehaviour
{
	public enum InputType { Standard, AutoCorrect, Password }

	public static UIInput current;
	public static UIInput selection;

	public UILabel label;
	public InputType inputType = InputType.Standard;
	public int characterLimit = 0;
	public string savedAs;
	public Color activeTextColor = Color.white;
	public List<EventDelegate> onSubmit = new List<EventDelegate>();
	public List<EventDelegate> onChange = new List<EventDelegate>();

	[HideInInspector][SerializeField] protected string mValue = "";

	protected string mDefaultText = "";
	protected Color mDefaultColor = Color.white;
	protected bool mDoInit = true;
	protected bool mLoadSavedValue = true;

	public string defaultText
	{
		get
		{
			if (mDoInit) Init();
			return mDefaultText;
		}
		set
		{
			if (mDoInit) Init();
			mDefaultText = value;
			UpdateLabel();
		}
	}

	/// <summary>Old name of value.</summary>
	public string text { get { return value; } set { this.value = value; } }

	public string value
	{
		get
		{
			if (mDoInit) Init();
			return mValue;
		}
		set
		{
			if (mDoInit) Init();
			value = Validate(value);

			if (mValue != value)
			{
				mValue = value;
				mLoadSavedValue = false;
				if (!isSelected) SaveToPlayerPrefs(value);
				UpdateLabel();
				ExecuteOnChange();
			}
		}
	}

	public bool selected { get { return isSelected; } set { isSelected = value; } }

	public bool isSelected
	{
		get { return selection == this; }
		set
		{
			if (!value)
			{
				if (isSelected)
				{
					selection = null;
					if (UICamera.selectedObject == gameObject) UICamera.selectedObject = null;
					SaveToPlayerPrefs(mValue);
					UpdateLabel();
				}
			}
			else if (!isSelected)
			{
				if (selection != null) selection.isSelected = false;
				selection = this;
				UICamera.selectedObject = gameObject;
				UpdateLabel();
			}
		}
	}

	/// <summary>Length limit applied to every value.</summary>
	protected string Validate (string val)
	{
		// This stub only turns empty input into "" and applies the length limit; NGUI also checks
		// each character against its validation setting and onValidate.
		if (string.IsNullOrEmpty(val)) return "";
		if (characterLimit > 0 && val.Length > characterLimit) return val.Substring(0, characterLimit);
		return val;
	}

	void Start ()
	{
		if (mLoadSavedValue && !string.IsNullOrEmpty(savedAs)) LoadValue();
		else value = (mValue ?? "").Replace("\\n", "\n");
	}

	protected void Init ()
	{
		if (mDoInit && label != null)
		{
			mDoInit = false;
			mDefaultText = label.text;
			mDefaultColor = label.color;
			label.supportEncoding = false;
		}
	}

	protected void SaveToPlayerPrefs (string val)
	{
		if (!string.IsNullOrEmpty(savedAs))
		{
			if (string.IsNullOrEmpty(val)) PlayerPrefs.DeleteKey(savedAs);
			else PlayerPrefs.SetString(savedAs, val);
		}
	}

	public void LoadValue ()
	{
		if (!string.IsNullOrEmpty(savedAs))
		{
			string val = (mValue ?? "").Replace("\\n", "\n");
			mValue = "";
			value = PlayerPrefs.HasKey(savedAs) ? PlayerPrefs.GetString(savedAs) : val;
		}
	}

	protected virtual void OnDisable ()
	{
		if (isSelected) isSelected = false;
	}

	/// <summary>Runs onSubmit with UIInput.current set to this input (only while it is active).</summary>
	public void Submit ()
	{
		if (NGUITools.GetActive(this))
		{
			mValue = value;

			if (current == null)
			{
				current = this;
				try
				{
					EventDelegate.Execute(onSubmit);
				}
				finally
				{
					current = null;
				}
			}
			SaveToPlayerPrefs(mValue);
		}
	}

	protected void ExecuteOnChange ()
	{
		if (current == null && EventDelegate.IsValid(onChange))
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

	public void RemoveFocus () { isSelected = false; }

	/// <summary>Shows the value (or the default text while empty) in the label.</summary>
	public void UpdateLabel ()
	{
		if (label != null)
		{
			if (mDoInit) Init();
			bool selected = isSelected;
			string fullText = value;
			bool isEmpty = string.IsNullOrEmpty(fullText);
			label.color = (isEmpty && !selected) ? mDefaultColor : activeTextColor;

			string processed;
			if (isEmpty) processed = selected ? "" : mDefaultText;
			else if (inputType == InputType.Password) processed = new string('*', fullText.Length);
			else processed = fullText;

			// No caret or selection highlight is drawn while the input is selected, whereas NGUI
			// draws a caret beside the text of a selected input.
			label.text = processed;
		}
	}
}
