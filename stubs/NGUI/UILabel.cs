// Stands in for NGUI's UILabel: a widget showing text. The text, colour and size are kept; the printed size is an
// estimate from the font size (no font is rasterised).
using UnityEngine;

public class UILabel : UIWidget
{
	public enum Effect
	{
		None,
		Shadow,
		Outline,
		Outline8,
	}

	public enum Overflow
	{
		ShrinkContent,
		ClampContent,
		ResizeFreely,
		ResizeHeight,
	}

	[SerializeField] string mText = "";
	[SerializeField] int mFontSize = 16;
	[SerializeField] Effect mEffectStyle = Effect.None;
	[SerializeField] Color mEffectColor = Color.black;
	[SerializeField] Overflow mOverflow = Overflow.ShrinkContent;
	[SerializeField] int mMaxLineCount = 0;
	[SerializeField] bool mEncoding = true;
	[SerializeField] int mSpacingX = 0;
	[SerializeField] int mSpacingY = 0;

	Vector2 mPrintedSize;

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

	public Effect effectStyle
	{
		get { return mEffectStyle; }
		set { mEffectStyle = value; }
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

	public int maxLineCount
	{
		get { return mMaxLineCount; }
		set { mMaxLineCount = Mathf.Max(value, 0); }
	}

	public bool supportEncoding
	{
		get { return mEncoding; }
		set { mEncoding = value; }
	}

	public int spacingX
	{
		get { return mSpacingX; }
		set { mSpacingX = value; }
	}

	public int spacingY
	{
		get { return mSpacingY; }
		set { mSpacingY = value; }
	}

	/// <summary>The text without its colour and style symbols.</summary>
	public string processedText { get { return mEncoding ? NGUIText.StripSymbols(mText) : mText; } }

	public Vector2 printedSize
	{
		get
		{
			ProcessText();
			return mPrintedSize;
		}
	}

	/// <summary>
	/// Measures the text (each wide character takes the font size, each other character half of it) and, as the
	/// overflow method asks, resizes the label to it.
	/// </summary>
	public void ProcessText()
	{
		string s = processedText;
		float lineHeight = mFontSize + mSpacingY;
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
			float w = (ch >= 0x2E80 ? mFontSize : mFontSize * 0.5f) + mSpacingX;
			if (x > 0f && x + w > maxWidth)
			{
				widest = Mathf.Max(widest, x);
				x = 0f;
				++lines;
			}
			x += w;
		}
		widest = Mathf.Max(widest, x);
		if (mMaxLineCount > 0 && lines > mMaxLineCount) lines = mMaxLineCount;
		mPrintedSize = new Vector2(widest, lines * lineHeight);

		if (mOverflow == Overflow.ResizeFreely)
		{
			width = Mathf.CeilToInt(mPrintedSize.x);
			height = Mathf.CeilToInt(mPrintedSize.y);
		}
		else if (mOverflow == Overflow.ResizeHeight)
		{
			height = Mathf.CeilToInt(mPrintedSize.y);
		}
	}

	public override void MakePixelPerfect()
	{
		base.MakePixelPerfect();
		if (mOverflow == Overflow.ResizeFreely || mOverflow == Overflow.ResizeHeight) ProcessText();
	}
}
