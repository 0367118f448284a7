// Stands in for NGUI's Localization: the languages of the key -> text table read from the "Localization" CSV text asset
// (first row: KEY, then one column per language). The chosen language is kept in the player's preferences.
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public static class Localization
{
	static bool mLoaded = false;
	static string[] mLanguages;
	static string mLanguage;

	/// <summary>The languages of the loaded table (null when there is none).</summary>
	public static string[] knownLanguages
	{
		get
		{
			if (!mLoaded) LoadDictionary();
			return mLanguages;
		}
	}

	public static string language
	{
		get
		{
			if (string.IsNullOrEmpty(mLanguage))
			{
				mLanguage = PlayerPrefs.GetString("Language", "English");
			}
			return mLanguage;
		}
		set
		{
			if (mLanguage == value) return;
			mLanguage = value;
			PlayerPrefs.SetString("Language", value);
		}
	}

	static void LoadDictionary()
	{
		mLoaded = true;
		TextAsset asset = Resources.Load<TextAsset>("Localization");
		if (asset == null) return;
		LoadCSV(asset.text);
	}

	/// <summary>Reads the languages from the table's first row; a field may be quoted, with "" standing for a quote.</summary>
	static void LoadCSV(string text)
	{
		mLoaded = true;
		mLanguages = null;
		List<List<string>> rows = ParseCSV(text ?? "");
		if (rows.Count == 0 || rows[0].Count < 2) return;
		mLanguages = rows[0].GetRange(1, rows[0].Count - 1).ToArray();
	}

	static List<List<string>> ParseCSV(string text)
	{
		var rows = new List<List<string>>();
		var row = new List<string>();
		var field = new StringBuilder();
		bool quoted = false;
		for (int i = 0; i < text.Length; ++i)
		{
			char c = text[i];
			if (quoted)
			{
				if (c == '"')
				{
					if (i + 1 < text.Length && text[i + 1] == '"')
					{
						field.Append('"');
						++i;
					}
					else quoted = false;
				}
				else field.Append(c);
			}
			else if (c == '"') quoted = true;
			else if (c == ',')
			{
				row.Add(field.ToString());
				field.Length = 0;
			}
			else if (c == '\n' || c == '\r')
			{
				if (c == '\r' && i + 1 < text.Length && text[i + 1] == '\n') ++i;
				row.Add(field.ToString());
				field.Length = 0;
				rows.Add(row);
				row = new List<string>();
			}
			else field.Append(c);
		}
		if (field.Length > 0 || row.Count > 0)
		{
			row.Add(field.ToString());
			rows.Add(row);
		}
		return rows;
	}
}
