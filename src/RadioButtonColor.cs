/*
 * Tints a target object so that, among all instances sharing a groupID, only the one last clicked
 * shows the selected colour. Start collects the other members once, and OnClick tweens this
 * instance to selected and the others back to start.
 */
using UnityEngine;
using System.Collections.Generic;

public class RadioButtonColor : MonoBehaviour {
	public List<RadioButtonColor> group;
	public int groupID;
	public bool startAsChecked;
	public GameObject target;
	public Color start = new Color(0.0f, 0.0f, 0.0f, 1.0f);
	public Color selected = new Color(0.0f, 0.0f, 0.0f, 1.0f);
	public float duration = 0.3f;

	// Use this for initialization
	void Start () {
		if(startAsChecked)
			ColorTo(selected);
		else
			ColorTo(start);
		RadioButtonColor[] allGroup = (RadioButtonColor[])FindObjectsOfType(typeof(RadioButtonColor));
		for(int i = 0; i < allGroup.Length; i++)
		{
			if(allGroup[i].groupID == groupID && allGroup[i] != this)
			{
				group.Add(allGroup[i]);
			}
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void ColorTo(Color _color)
	{
		TweenColor.Begin(target, duration, _color);
	}

	public void OnClick()
	{
		ColorTo (selected);
		for(int i = 0; i < group.Count; i++)
		{
			if(group[i] != this)
			{
				group[i].ColorTo(start);
			}
		}
	}
}
