/*
 * Builds kill feed rows from a prefab template, colors both names and lays the rows out in a grid.
 * Each row gets a rising index from counter, so the oldest row is the one with the smallest index.
 * Rows remove themselves through RemoveText when their time runs out.
 */
using UnityEngine;
using System.Collections.Generic;

public class KillTextHandler : MonoBehaviour {
	public GameObject killTextPrefab;
	public KillTextGrid grid;
	public List<KillText> killTexts = new List<KillText>();
	public float lifeTime;
	
	private int counter;
	
	void Start()
	{
		// The template stays hidden, and each copy is activated when it is created.
		killTextPrefab.SetActive(false);
	}
	
	public void AddText(string killer, string killed, int killerColorIndex, int killedColorIndex)
	{
		GameObject t = Instantiate(killTextPrefab) as GameObject;
		t.SetActive(true);
		t.transform.parent = grid.transform;
		t.transform.localPosition = Vector3.zero;
		
		KillText kt = t.GetComponent<KillText>();
		kt.killTextLabel.leftAnchor = grid.panel.leftAnchor;
		
		// Color indices 0 to 2 prepend an NGUI color tag, and any other index leaves the name
		// uncolored.
		string finalText = "";
		// Add killer and coloring if needed
		if (killerColorIndex == 0)
		{
			finalText+="[b22222]";
		}
		else if (killerColorIndex == 1)
		{
			finalText+="[4682b4]";
		}
		else if (killerColorIndex == 2)
		{
			finalText+="[7cfc00]";
		}
		finalText+=killer+"[ffffff] destroyed ";
		
		// Add killed and coloring if needed
		if (killedColorIndex == 0)
		{
			finalText+="[b22222]";
		}
		else if (killedColorIndex == 1)
		{
			finalText+="[4682b4]";
		}
		else if (killedColorIndex == 2)
		{
			finalText+="[7cfc00]";
		}
		finalText+=killed;
		
		// Setup the text
		kt.Setup(finalText,lifeTime, this);
		kt.index = counter;
		counter++;
		
		grid.Reposition();
	}
	
	public void RemoveText(KillText t)
	{
		killTexts.Remove(t);
		Destroy(t.gameObject);
	}
	
	private void RemoveOldestText()
	{
		// With indices 3, 5 and 4, the row with index 3 is removed.
		int minIndex = killTexts[0].index;
		KillText oldest = killTexts[0];
		
		foreach (KillText t in killTexts)
		{
			if (t.index < minIndex)
			{
				minIndex = t.index;
				oldest = t;
			}
		}
		
		RemoveText(oldest);
	}
}
