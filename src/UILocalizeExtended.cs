using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Localizes an NGUI Label by replacing the text of the label with the localized value 
/// for it. The value is determined by the key value specified in the inspector. It 
/// also registers the label so if the language is changed it will be replaced with new 
/// translation automatically.
/// </summary>

public class UILocalizeExtended : MonoBehaviour
{
	/// <summary>
	/// The TextField defines the composition of the text. e.g. normal text, numbers, special characters. Read http://download.microsoft.com/download/E/4/D/E4D09657-3D2B-4607-B149-A1BF6690A942/The_Complete_Guide_To_Localization_for_Windows_Phone.pdf
	/// </summary>
	public string androidSpecificKey;
	public string wp8SpecificKey;
	
	/// <summary>
	/// Format string for the label. {0}, {1} and so on are replaced by the translations of keys in
	/// list order.
	/// </summary>
	public string textField;
	
	/// <summary>
	///  A list of keys from a CSV localized file.
	/// </summary>
	public List<string> keys = new List<string>();
	
	/// <summary>
	/// A list of texts to connect
	/// </summary>
	public List<string> texts = new List<string>();
	
	/// <summary>
	/// A referance to the UILabel component if there is any.
	/// </summary>
	UILabel label;
	
	/// <summary>
	/// Runs the lookup again on every enable, so a language change made while the object was
	/// inactive is shown.
	/// </summary>
	void OnEnable ()
	{
		OnLocalize();
	}


	void OnStart () { OnLocalize(); }
	
	/// <summary>
	/// Rebuilds texts with one entry per key, in the same order, so texts[i] is always the
	/// translation of keys[i].
	/// </summary>
	public void GetTexts()
	{
		texts.Clear();
		if(keys.Count>0)
		{
			for (int i=0;i<keys.Count;i++)
		{
				texts.Add(Localization.Get(keys[i])==string.Empty?string.Empty:Localization.Get(keys[i]));
		}
	}
	}
	
	/// <summary>
	/// Creates a text with the given keys in a list and the textField which defines the composition of the text
	/// </summary>
	public void CreateText()
	{
		// The label is looked up once and cached; without a UILabel this does nothing.
		if(label == null)
		{
			label = GetComponent<UILabel>();
			if(label == null) return;
		}
		
		// With no texts the label keeps its current text.
		if (label != null && texts.Count>0)
		{
			label.text=string.Empty;
			// string.Format throws FormatException if textField uses an index beyond the texts,
			// e.g. "{1}" with only one key.
			label.text = string.Format(textField.ToString(),texts.ToArray() );
		}
	}
	
	/// <summary>
	/// Creates a text with the given keys in a list and the specific textField which defines the composition of the text
	/// This methode returns the CompiledText and assigns the text to the UILabel if assigend
	/// </summary>
	public string CreateText(List<string> keys, string textField = "first key here {0}\n and second key here {1}")
	{
		if(label == null)
		{
			label = GetComponent<UILabel>();
			if(label == null) return string.Empty;
		}
		
		// The texts are built from the given keys; the component's own keys stay as they were.
		List<string> ownKeys = this.keys;
		this.keys = keys;
		GetTexts();
		this.keys = ownKeys;
		
		// With no texts or an empty format, the label is left unchanged and an empty string is
		// returned.
		if (label != null && texts.Count>0 && textField!=string.Empty)
		{
			label.text=string.Empty;
			label.text = string.Format(textField,texts.ToArray() );
			return label.text;
		}
		else return string.Empty;
	}
	/// <summary>
	/// Creates a text with the given keys in a list and the specific textField which defines the composition of the text
	/// This methode returns the CompiledText and assigns the text to the UILabel
	/// </summary>
	public static string CreateText(UILabel label, List<string> keys,  string textField = "first key here {0}\n and second key here {1}")
	{
		// Uses only the given label and keys, not the state of any component.
		List<string> texts = new List<string>();
		if(keys.Count>0)
		{
			for (int i=0;i<keys.Count;i++)
			{
				texts.Add(Localization.Get(keys[i])==string.Empty?string.Empty:Localization.Get(keys[i]));
			}
		}
		if (label != null && texts.Count>0 && textField!=string.Empty)
		{
			label.text=string.Empty;
			label.text = string.Format(textField, texts.ToArray());
			return label.text;
		}
		else return string.Format(textField, texts.ToArray());
	}
	
	/// <summary>
	/// Determines what text the goes onto a UILabel using the given keys on Callback
	/// </summary>
	public void OnLocalize ()
	{
		// Fallback for a component with no keys: androidSpecificKey becomes the only key, shown as
		// is. It stays in keys, so it is added only once.
		if (keys.Count==0 && texts.Count ==0)
		{
			keys.Add(androidSpecificKey);
			textField = "{0}";
		}
		GetTexts();
		
		// The label is looked up again here, so one added after the first lookup is still found.
		label = GetComponent<UILabel>();
		if (label != null)
		{
			CreateText();
		}
	}
}
