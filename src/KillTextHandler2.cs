/*
 * Shows a stack of colour-coded kill messages in an NGUI grid and removes each one after it has
 * been shown for waitInSeconds. Start sizes the grid cells and prefab from the parent widget and
 * hides the prefab. AddText clones it, fills its label and renames every row so the alphabetically
 * sorted grid lists the newest message first. Update ages the rows and destroys expired ones.
 */
using UnityEngine;
using System.Collections.Generic;

public class KillTextHandler2 : MonoBehaviour {

    public float waitInSeconds;
    public List<KillTextItem> killTexts;
    public GameObject killTextPrefab;
    public UIGrid killTextGrid;
    public UIWidget parentWidget;
    public float offSetX = 4;

	// Use this for initialization
	void Start () 
    {
        killTexts = new List<KillTextItem>();
        killTextGrid.cellWidth = killTextPrefab.GetComponent<UIWidget>().width = parentWidget.width;
        // Each row is a quarter of the parent's height, truncated to an int; a 130-pixel parent
        // gives 32-pixel rows.
        killTextGrid.cellHeight = killTextPrefab.GetComponent<UIWidget>().height = (int)(parentWidget.height / 4.0f);
        killTextGrid.Reposition();
        killTextPrefab.SetActive(false);
        killTextGrid.sorting = UIGrid.Sorting.Alphabetic;
	}
	
	// Update is called once per frame
	void Update () 
    {
        if (killTexts.Count != 0)
        {
            float dt = Time.deltaTime;
            // The list is reversed, walked from the end so RemoveAt skips no entry, then reversed
            // back, which restores the oldest-to-newest order.
            killTexts.Reverse();
            for (int i = killTexts.Count - 1; i >= 0; i--)
            {
                killTexts[i].timer += dt;
                if (killTexts[i].timer >= waitInSeconds)
                {
                    Destroy(killTexts[i].gameObject);
                    killTexts.RemoveAt(i);
                }
            }
            killTexts.Reverse();
        }
	}

    /// <summary>
    /// Adds the text.
    /// </summary>
    /// <param name="killer">Killer.</param>
    /// <param name="killed">Killed.</param>
    /// <param name="killerColorIndex">Colour of the killer: 0 red, 1 blue, 2 green.</param>
    /// <param name="killedColorIndex">Colour of the killed: 0 red, 1 blue, 2 green.</param>
    public void AddText(string killer, string killed, int killerColorIndex, int killedColorIndex)
    {
        GameObject text = (GameObject)Instantiate(killTextPrefab, Vector3.one, Quaternion.identity);
        text.SetActive(true);
        text.transform.parent = this.transform;
        text.transform.localScale = Vector3.one;

        string killText = string.Empty;
        // Colour indices 0, 1 and 2 add an NGUI colour tag; any other index adds no tag before the
        // name.
        switch (killerColorIndex)
        {
            case 0:
                killText += "[b22222]";
                break;
            case 1:
                killText += "[4682b4]";
                break;
            case 2:
                killText += "[7cfc00]";
                break;
            default:
                break;
        }
        killText += (killer + "[ffffff] destroyed ");
        switch (killedColorIndex)
        {
            case 0:
                killText += "[b22222]";
                break;
            case 1:
                killText += "[4682b4]";
                break;
            case 2:
                killText += "[7cfc00]";
                break;
            default:
                break;
        }
        killText += killed;

        if (text.GetComponentInChildren<UILabel>() != null)
        {
            text.GetComponentInChildren<UILabel>().text = killText;
            killTexts.Add(text.GetComponent<KillTextItem>());
            ReverseList();
            killTextGrid.Reposition();
        }
        else
        {
            // A clone without a UILabel child is destroyed and never added to the list.
            Destroy(text);
        }
    }

    public void ReverseList()
    {
        // Names follow reverse list order: with rows A, B, C added in that order, C becomes "1", B
        // "2" and A "3".
        killTexts.Reverse();
        for (int i = 0; i < killTexts.Count; i++)
        {
            killTexts[i].name = (1 + i).ToString();
        }
        killTexts.Reverse();
    }
}
