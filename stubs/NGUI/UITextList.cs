// Stands in for NGUI's UITextList: a chat-style list of paragraphs shown in its label, newest
// last, keeping at most paragraphHistory of them.
using UnityEngine;
using System.Collections.Generic;

public class UITextList : MonoBehaviour
{
	public enum Style { Text, Chat }

	public UILabel textLabel;
	public Style style = Style.Text;
	public int paragraphHistory = 50;

	protected List<string> mParagraphs = new List<string>();

	public List<string> paragraphs { get { return mParagraphs; } }

	public void Clear ()
	{
		mParagraphs.Clear();
		UpdateVisibleText();
	}

	public void Add (string text)
	{
		mParagraphs.Add(text);
		while (mParagraphs.Count > paragraphHistory) mParagraphs.RemoveAt(0);
		UpdateVisibleText();
	}

	protected void UpdateVisibleText ()
	{
		if (textLabel != null) textLabel.text = string.Join("\n", mParagraphs.ToArray());
	}
}
