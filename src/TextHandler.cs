/*
 * Keeps a scrollable NGUI grid of text rows, plain or colour-coded kill messages, cloned from a
 * hidden prefab, and removes each row after waitInSeconds unless stayStill is set. Init sizes the
 * grid cells and prefab from the parent widget or fixed values, and runs lazily from Update or the
 * first AddText. Each AddText clones the prefab, fills its label and renames all rows so the
 * alphabetically sorted grid shows the newest first. Update delays its work through
 * ignoreFirstUpdate and readyForUse.
 */
using UnityEngine;
using System.Collections.Generic;

public class TextHandler : MonoBehaviour
{

    public float waitInSeconds;
    public List<KillTextItem> killTexts;
    public GameObject killTextPrefab;
    public UIGrid killTextGrid;
    public UIWidget parentWidget;
    public bool ignoreFirstUpdate = true;
    public float offSetX = 4.0f;
    public bool stayStill;
    private int width;
    private int height;
    public bool initialized;
    public bool keepGridCellValues;
    public bool useMaxLabelSize;
    public int maxYItems = 4;
    public bool readyForUse;
    public bool reposition = true;
    private float fixHeight = 1f;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        // Frame trace for a fresh handler: frame 1 clears this flag and returns; frame 2 runs
        // Init; frame 3 sees initialized but not ready, sets the flag again and ages rows; frame 4
        // clears the flag, sets readyForUse and returns; after that, only aging runs.
        if (ignoreFirstUpdate)
        {
            ignoreFirstUpdate = false;
            if (initialized)
            {
                readyForUse = true;
            }
            return;
        }
        if (initialized)
        {
            if (!readyForUse && !ignoreFirstUpdate)
            {
                ignoreFirstUpdate = true;
            }
        }
        if (!initialized)
        {
            Init();
        }
        else if (!stayStill)
        {
            // While stayStill is set, timers do not advance, so no row expires.
            if (killTexts.Count != 0)
            {
                float dt = Time.deltaTime;
                killTexts.Reverse();
                // Walked from the end so RemoveAt skips no entry; the reversals around it cancel
                // out.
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
    }

    public void Init()
    {
        // An empty list is replaced with a new one. Existing rows are switched on so they are
        // active while the grid repositions, then switched off again at the end.
        if (killTexts.Count == 0)
        {
            killTexts = new List<KillTextItem>();
        }
        else
        {
            for (int i = 0; i < killTexts.Count; i++)
            {
                killTexts[i].gameObject.SetActive(true);
            }
        }

        // Three sizing modes: fit maxYItems rows into the parent; fixed 48-pixel rows at parent
        // width when useMaxLabelSize is set; or leave the grid cells alone and take the row height
        // from the prefab. The prefab width follows the parent in every mode.
        if (!keepGridCellValues)
        {
            killTextGrid.cellWidth = width = killTextPrefab.GetComponent<UIWidget>().width = parentWidget.width;
            // Integer division: a 200-pixel parent with maxYItems 4 gives 50-pixel rows, and
            // maxYItems 0 throws DivideByZeroException.
            killTextGrid.cellHeight = height = killTextPrefab.GetComponent<UIWidget>().height = parentWidget.height / maxYItems;
        }
        else if (useMaxLabelSize)
        {
            killTextGrid.cellWidth = width = killTextPrefab.GetComponent<UIWidget>().width = parentWidget.width;
            killTextGrid.cellHeight = height = killTextPrefab.GetComponent<UIWidget>().height = 48;
        }
        else
        {
            width = killTextPrefab.GetComponent<UIWidget>().width = parentWidget.width;
            height = killTextPrefab.GetComponent<UIWidget>().height;
            
        }
        // Integer division again: height 100 gives 1 + 100/48 = 3, while any height up to 48
        // leaves 1.
        fixHeight = 1f;

        if (height > 48)
        {
            fixHeight += height / 48;
        }

        killTextGrid.sorting = UIGrid.Sorting.Alphabetic;
        killTextGrid.Reposition();
        // The scroll view is reset only when the handler's parent has one.
        if (transform.parent.GetComponent<UIScrollView>() != null)
        {
            transform.parent.GetComponent<UIScrollView>().ResetPosition();
        }
        killTextPrefab.SetActive(false);
        initialized = true;

        for (int i = 0; i < killTexts.Count; i++)
        {
            killTexts[i].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Destroy takes effect at the end of the frame, but the list is emptied at once.
    /// </summary>
    public void ClearItems()
    {
        for (int i = killTexts.Count - 1; i >= 0; i--)
        {
            Destroy(killTexts[i].gameObject);
        }
        killTexts.Clear();
    }

    /// <summary>
    /// Repositions at once and sets repositionNow so the grid repositions again on its next update.
    /// Unlike Init, this expects a UIScrollView on the grid's parent.
    /// </summary>
    public void RepositionActiveList()
    {
        reposition = false;
        killTextGrid.Reposition();
        killTextGrid.enabled = true;
        killTextGrid.repositionNow = true;
        killTextGrid.transform.parent.GetComponent<UIScrollView>().ResetPosition();
    }

    /// <summary>
    /// Sets reposition back to true after RepositionActiveList cleared it.
    /// </summary>
    public void NotificationDisabled()
    {
        reposition = true;
    }

    /// <summary>
    /// Adds the text.
    /// </summary>
    /// <param name="text">Text.</param>
    public void AddText(string text)
    {
        if (!initialized)
        {
            Init();
        }

        GameObject textObject = (GameObject)Instantiate(killTextPrefab, Vector3.one, Quaternion.identity);

        textObject.SetActive(true);
        textObject.transform.parent = this.transform;
        textObject.transform.localScale = Vector3.one;
        // Each row gets the height stored by Init.
        textObject.GetComponent<UIWidget>().height = height;

        if (textObject.GetComponentInChildren<UILabel>() != null)
        {
            textObject.GetComponentInChildren<UILabel>().enabled = true;
            textObject.GetComponentInChildren<UILabel>().text = text;
            killTexts.Add(textObject.GetComponent<KillTextItem>());
            ReverseList();
            // Reposition runs now, and repositionNow asks for another one on the grid's next
            // update.
            killTextGrid.Reposition();
            killTextGrid.enabled = true;
            killTextGrid.repositionNow = true;
        }
        else
        {
            Destroy(textObject);
        }
    }

    /// <summary>
    /// Adds the text.
    /// </summary>
    /// <param name="text">Text.</param>
    /// <param name="label">The label that shows the text, or null if none was found.</param>
    public void AddText(string text, out UILabel label)
    {
        if (!initialized)
        {
            Init();
        }

        GameObject textObject = (GameObject)Instantiate(killTextPrefab, Vector3.one, Quaternion.identity);

        textObject.SetActive(true);
        textObject.transform.parent = this.transform;
        textObject.transform.localScale = Vector3.one;
        textObject.GetComponent<UIWidget>().height = height;

        if (textObject.GetComponentInChildren<UILabel>() != null)
        {
            label = textObject.GetComponentInChildren<UILabel>();
            label.enabled = true;
            // The label's scale is forced to 1 before it is handed back to the caller.
            label.transform.localScale = new Vector3(1, 1, 1);
            label = textObject.GetComponentInChildren<UILabel>();
            label.text = text;
            killTexts.Add(textObject.GetComponent<KillTextItem>());
            ReverseList();
            killTextGrid.Reposition();
            killTextGrid.enabled = true;
            killTextGrid.repositionNow = true;
        }
        else
        {
            // out parameters must be assigned on every path, so a clone without a label reports
            // null.
            label = null;
            Destroy(textObject);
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
        if (!initialized)
        {
            Init();
        }
        
        GameObject textObject = (GameObject)Instantiate(killTextPrefab, Vector3.one, Quaternion.identity);
        textObject.transform.parent = this.transform;
        textObject.transform.localScale = Vector3.one;
        textObject.SetActive(true);
        textObject.GetComponent<UIWidget>().width = width;
        textObject.GetComponent<UIWidget>().height = height;

        string killText = string.Empty;
        switch (killerColorIndex)
        {
            case 0:
                killText += "[b22222]";//red
                break;
            case 1:
                killText += "[4682b4]";//blue
                break;
            case 2:
                killText += "[7cfc00]";//green
                break;
            default:
                break;
        }

        // With killer "A" at index 0 and killed "B" at index 1, the text is "[b22222]A[ffffff] ",
        // then the localized Destroyed string, then " [4682b4]B".
        killText += killer + "[ffffff] " + Localization.Get("Destroyed") + " ";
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

        if (textObject.GetComponentInChildren<UILabel>() != null)
        {
            textObject.GetComponentInChildren<UILabel>().enabled = true;
            textObject.GetComponentInChildren<UILabel>().text = killText;
            killTexts.Add(textObject.GetComponent<KillTextItem>());
            ReverseList();
            killTextGrid.Reposition();
            killTextGrid.enabled = true;
            killTextGrid.repositionNow = true;
        }
        else
        {
            Destroy(textObject);
        }
    }

    public void ReverseList()
    {
        // A null or empty list is left untouched.
        if (killTexts != null && killTexts.Count > 0)
        {
            killTexts.Reverse();
            for (int i = 0; i < killTexts.Count; i++)
            {
                killTexts[i].name = (1 + i).ToString();
            }
            killTexts.Reverse();
        }
    }

    
}
