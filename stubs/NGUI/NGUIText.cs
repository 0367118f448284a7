// Stands in for NGUI's NGUIText: the text helpers; here the reading of the markup symbols in a label's text
// ([rrggbb], [-], [b], [i], [u], [s], [sub], [sup], [c], [url=...] and their closing forms).
using System.Text;

public static class NGUIText
{
	static readonly string[] Plain = { "[-]", "[b]", "[i]", "[u]", "[s]", "[c]", "[/b]", "[/i]", "[/u]", "[/s]", "[/c]", "[/t]", "[sub]", "[sup]", "[/sub]", "[/sup]", "[/url]" };

	/// <summary>
	/// If a markup symbol starts at <paramref name="index"/>, moves the index past it and returns true.
	/// </summary>
	public static bool ParseSymbol(string text, ref int index)
	{
		if (text == null || index < 0 || index + 2 >= text.Length || text[index] != '[') return false;

		foreach (string s in Plain)
		{
			if (string.CompareOrdinal(text, index, s, 0, s.Length) == 0)
			{
				index += s.Length;
				return true;
			}
		}

		if (string.CompareOrdinal(text, index, "[url=", 0, 5) == 0)
		{
			int close = text.IndexOf(']', index + 5);
			if (close < 0) return false;
			index = close + 1;
			return true;
		}

		// [aa] (alpha), [rrggbb] and [rrggbbaa] (colour)
		foreach (int digits in new[] { 2, 6, 8 })
		{
			int end = index + 1 + digits;
			if (end >= text.Length || text[end] != ']') continue;
			bool hex = true;
			for (int i = index + 1; i < end && hex; ++i) hex = IsHex(text[i]);
			if (!hex) continue;
			index = end + 1;
			return true;
		}
		return false;
	}

	/// <summary>The text with every markup symbol removed.</summary>
	internal static string StripSymbols(string text)
	{
		if (string.IsNullOrEmpty(text) || text.IndexOf('[') < 0) return text ?? "";
		var sb = new StringBuilder(text.Length);
		for (int i = 0; i < text.Length; )
		{
			if (ParseSymbol(text, ref i)) continue;
			sb.Append(text[i]);
			++i;
		}
		return sb.ToString();
	}

	static bool IsHex(char c)
	{
		return (c >= '0' && c <= '9') || (c >= 'a' && c <= 'f') || (c >= 'A' && c <= 'F');
	}
}
