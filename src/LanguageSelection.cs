/*
 * Fills the attached popup list with the known languages and sets Localization.language whenever
 * the player picks another entry.
 */
using UnityEngine;

/// <summary>
/// Simple script that can be used to switch the active language.
/// </summary>

[RequireComponent(typeof(UIPopupList))]
[AddComponentMenu("NGUI/Interaction/Language Selection")]
public class LanguageSelection : MonoBehaviour
{
	UIPopupList mList;

	void Start ()
	{
		mList = GetComponent<UIPopupList>();

		if (Localization.knownLanguages != null)
		{
			mList.items.Clear();
			for (int i = 0, imax = Localization.knownLanguages.Length; i < imax; ++i)
                mList.items.Add(Localization.knownLanguages[i]);
			// Preselects the active language so the popup matches it.
			mList.value = Localization.language;
		}

		EventDelegate.Add(mList.onChange, OnChange);
	}

	/// <summary>
	/// UIPopupList.current is the popup that raised the change.
	/// </summary>
	void OnChange () { Localization.language = UIPopupList.current.value; }
}
