// Stands in for the Unity engine: ColorUtility, colours to and from HTML hex strings.
using System.Globalization;

namespace UnityEngine
{
	public static class ColorUtility
	{
		public static string ToHtmlStringRGB(Color color)
		{
			Color32 c = color;
			return string.Format("{0:X2}{1:X2}{2:X2}", c.r, c.g, c.b);
		}

		public static string ToHtmlStringRGBA(Color color)
		{
			Color32 c = color;
			return string.Format("{0:X2}{1:X2}{2:X2}{3:X2}", c.r, c.g, c.b, c.a);
		}

		public static bool TryParseHtmlString(string htmlString, out Color color)
		{
			color = Color.white;
			// This stub accepts only strings that start with '#'; Unity's TryParseHtmlString also
			// accepts a set of colour names such as "red" without '#'.
			if (string.IsNullOrEmpty(htmlString) || htmlString[0] != '#')
			{
				return false;
			}
			string hex = htmlString.Substring(1);
			uint v;
			if (!uint.TryParse(hex, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out v))
			{
				return false;
			}
			switch (hex.Length)
			{
				case 3:
					color = new Color32((byte)(((v >> 8) & 0xF) * 17), (byte)(((v >> 4) & 0xF) * 17), (byte)((v & 0xF) * 17), 255);
					return true;
				case 4:
					color = new Color32((byte)(((v >> 12) & 0xF) * 17), (byte)(((v >> 8) & 0xF) * 17), (byte)(((v >> 4) & 0xF) * 17), (byte)((v & 0xF) * 17));
					return true;
				case 6:
					color = new Color32((byte)(v >> 16), (byte)(v >> 8), (byte)v, 255);
					return true;
				case 8:
					color = new Color32((byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v);
					return true;
				default:
					return false;
			}
		}
	}
}
