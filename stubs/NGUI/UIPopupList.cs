// Stands in for NGUI's UIPopupList: a drop-down list of items. Setting value selects an item and
// runs onChange with UIPopupList.current set; the chosen item shows in textLabel. Nothing opens:
// the host picks an item by setting value.
using UnityEngine;
using System.Collections.Generic;

public class UIPopupList : MonoBehaviour
{
	public static UIPopupList current;

	public List<string> items = new List<string>();
	public UILabel textLabel;
	public List<EventDelegate> onChange = new List<EventDelegate>();

	[HideInInspector][SerializeField] string mSelectedItem;

	public string value
	{
		get { return mSelectedItem; }
		set
		{
			mSelectedItem = value;
			if (mSelectedItem == null) return;
			if (textLabel != null) textLabel.text = mSelectedItem;
			TriggerCallbacks();
		}
	}

	/// <summary>Old name of value.</summary>
	public string selection { get { return value; } set { this.value = value; } }

	public bool isOpen { get { return false; } }

	protected void TriggerCallbacks ()
	{
		if (current != this)
		{
			UIPopupList old = current;
			current = this;
			try
			{
				EventDelegate.Execute(onChange);
			}
			finally
			{
				current = old;
			}
		}
	}

	void Start ()
	{
		if (string.IsNullOrEmpty(mSelectedItem) && items.Count > 0)
		{
			value = items[0];
		}
		else
		{
			string s = mSelectedItem;
			mSelectedItem = null;
			value = s;
		}
	}
}
