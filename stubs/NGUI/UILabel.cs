// Stands in for NGUI's UILabel: a widget showing text. The text, colour and size are kept; the printed size is an
// estimate from the font size (no font is rasterised).
using UnityEngine;

public class UILabel : UIWidget
{
	public enum Overflow
	{
		ShrinkContent,
		ClampContent,
		ResizeFreely,
		ResizeHeight,
	}

	[SerializeField] string mText = "";
	[SerializeField] int mFontSize = 16;
	[SerializeField] Color mEffectColor = Color.black;
	[SerializeField] Overflow mOverflow = Overflow.ShrinkContent;

	public string text
	{
		get { return mText; }
		set { mText = value ?? ""; }
	}

	public int fontSize
	{
		get { return mFontSize; }
		set { mFontSize = Mathf.Clamp(value, 0, 256); }
	}

	public Color effectColor
	{
		get { return mEffectColor; }
		set { mEffectColor = value; }
	}

	public Overflow overflowMethod
	{
		get { return mOverflow; }
		set { mOverflow = value; }
	}

	/// <summary>
	/// Measures the text without its markup (each wide character takes the font size, each other character half of
	/// it, lines wrapping at the width) and, as the overflow method asks, resizes the label to it.
	/// </summary>
	public void ProcessText()
	{
		if (mOverflow != Overflow.ResizeFreely && mOverflow != Overflow.ResizeHeight) return;
		string s = NGUIText.StripSymbols(mText);
		float maxWidth = (mOverflow == Overflow.ResizeFreely) ? float.MaxValue : mWidth;
		float x = 0f, widest = 0f;
		int lines = s.Length > 0 ? 1 : 0;
		foreach (char ch in s)
		{
			if (ch == '\n')
			{
				widest = Mathf.Max(widest, x);
				x = 0f;
				++lines;
				continue;
			}
			float w = ch >= 0x2E80 ? mFontSize : mFontSize * 0.5f;
			if (x > 0f && x + w > maxWidth)
			{
				widest = Mathf.Max(widest, x);
				x = 0f;
				++lines;
			}
			x += w;
		}
		widest = Mathf.Max(widest, x);

		if (mOverflow == Overflow.ResizeFreely) width = Mathf.CeilToInt(widest);
		height = lines * mFontSize;
	}

	public override void MakePixelPerfect()
	{
		base.MakePixelPerfect();
		ProcessText();
	}
}
