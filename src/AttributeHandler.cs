/*
 * Switches UI pages described by Attributes components. Open takes the Attributes on the NGUI
 * button that fired (UIButton.current) and, if it is a different page, hides the old page's
 * enableList, then turns on the new page's enableList and solidList and turns off its disableList.
 * Back applies the same switch to the current page's previous link. Objects in solidList are only
 * ever switched on here, so they stay visible behind later pages.
 */
using UnityEngine;

public class AttributeHandler : MonoBehaviour {

    public Attributes current;

	// Use this for initialization
	void Start () 
    {
	
	}
	
	// Update is called once per frame
	void Update () 
    {
	
	}

	public void Open()
	{
        Attributes attributes = UIButton.current.gameObject.GetComponent<Attributes>();

        if (attributes != null)
        {
            // Re-opening the page that is already current does nothing, so its lists are not
            // reapplied.
            if(attributes != current)
            {
                if(current != null)
                {
                    for (int i = 0; i < current.enableList.Count; i++)
                    {
                        current.enableList[i].SetActive(false);
                    }
                }

                current = attributes;

                for (int i = 0; i < current.enableList.Count; i++)
                {
                    current.enableList[i].SetActive(true);
                }
                for (int i = 0; i < current.disableList.Count; i++)
                {
                    current.disableList[i].SetActive(false);
                }
                for (int i = 0; i < current.solidList.Count; i++)
                {
                    current.solidList[i].SetActive(true);
                }
            }
        }
	}

    public void Back()
    {
        if (current != null)
        {
            // With no previous page set, Back leaves the current page as it is.
            if (current.previous != null)
            {
                if (current != null)
                {
                    for (int i = 0; i < current.enableList.Count; i++)
                    {
                        current.enableList[i].SetActive(false);
                    }
                }

                current = current.previous;

                for (int i = 0; i < current.enableList.Count; i++)
                {
                    current.enableList[i].SetActive(true);
                }
                for (int i = 0; i < current.disableList.Count; i++)
                {
                    current.disableList[i].SetActive(false);
                }
                for (int i = 0; i < current.solidList.Count; i++)
                {
                    current.solidList[i].SetActive(true);
                }
            }
        }
    }
}
