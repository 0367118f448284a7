/*
 * Fills the UILabel with the localized string for its key. InitTeldatiaUILabel first calls
 * TeldatiaUISpriteOrTexture.Replace, then fills every such label below the object, including
 * inactive ones.
 */
using System;
using UnityEngine;

[RequireComponent(typeof(UILabel))]
public class TeldatiaUILabel : MonoBehaviour
{
	[Tooltip("鍵值")]	
	public string key;

	// Use this for initialization
	void Start ()
	{
	}
	
	void InitText()
	{
		if (!string.IsNullOrEmpty(key)) {
			GetComponent<UILabel> ().text = TeldatiaLocalization.Get(key);
		}
	}

	public static void InitTeldatiaUILabel(GameObject go) {
		TeldatiaUISpriteOrTexture.Replace (go);
		foreach (var i in go.GetComponentsInChildren<TeldatiaUILabel> (true)) {
			i.InitText ();
		}
	}
}
