/*
 * Fills the attached popup list with the localization's known languages, selects the current one,
 * and sets Localization.language whenever the popup's selection changes.
 */
using UnityEngine;

/// <summary>
/// Example script showing how to switch languages using the popup list.
/// </summary>

[AddComponentMenu("NGUI/Interaction/Language Selection"), RequireComponent(typeof(UIPopupList))]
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
			{
				mList.items.Add(Localization.knownLanguages[i]);
			}
			mList.value = Localization.language;
		}

		EventDelegate.Add(mList.onChange, OnChange);
	}

	/// <summary>
	/// UIPopupList.current is the popup that raised onChange, so its value is the newly picked
	/// language.
	/// </summary>
	void OnChange () { Localization.language = UIPopupList.current.value; }
}
