// Stands in for the Unity engine: the immediate-mode GUI (GUI, GUILayout, GUIContent, GUIStyle, TextEditor). Nothing is
// drawn and nothing is clicked here: buttons answer false and fields give back the value they were given.
namespace UnityEngine
{
	public class GUIContent
	{
		public string text { get; set; }
		public Texture image { get; set; }
		public string tooltip { get; set; }

		/// <summary>
		/// A new GUIContent is made on every read, unlike Unity, where none is a single shared
		/// instance, so changes to it here never carry over.
		/// </summary>
		public static GUIContent none
		{
			get { return new GUIContent(string.Empty); }
		}

		public GUIContent()
		{
			text = string.Empty;
		}

		public GUIContent(string text)
		{
			this.text = text;
		}

		public GUIContent(string text, Texture image)
		{
			this.text = text;
			this.image = image;
		}

		public GUIContent(Texture image)
		{
			this.image = image;
		}
	}

	public class GUIStyle
	{
		public int fontSize { get; set; }
		public bool wordWrap { get; set; }
		public bool richText { get; set; }
		public TextAnchor alignment { get; set; }
		public FontStyle fontStyle { get; set; }

		public GUIStyle()
		{
		}

		public GUIStyle(GUIStyle other)
		{
			fontSize = other.fontSize;
			wordWrap = other.wordWrap;
			richText = other.richText;
			alignment = other.alignment;
			fontStyle = other.fontStyle;
		}

		/// <summary>
		/// Each read gives a fresh blank style, unlike Unity, which hands back one shared style.
		/// </summary>
		public static GUIStyle none
		{
			get { return new GUIStyle(); }
		}
	}

	public sealed class GUILayoutOption
	{
		internal GUILayoutOption()
		{
		}
	}

	public static class GUIUtility
	{
		/// <summary>
		/// A plain static string, not the system clipboard Unity reads and writes, so copying here
		/// never leaves the process.
		/// </summary>
		public static string systemCopyBuffer { get; set; } = string.Empty;
	}

	public class TextEditor
	{
		public GUIContent content { get; set; } = new GUIContent();
		private bool m_All;

		public string text
		{
			get { return content.text; }
			set { content.text = value; }
		}

		public void SelectAll()
		{
			m_All = true;
		}

		/// <summary>
		/// Only the whole text is ever copied, and only after SelectAll; Unity copies whatever
		/// range is selected, so any other selection copies nothing here.
		/// </summary>
		public void Copy()
		{
			if (m_All)
			{
				GUIUtility.systemCopyBuffer = content.text ?? string.Empty;
			}
		}

		/// <summary>
		/// The whole text is replaced by the buffer and true is always given back, unlike Unity,
		/// which inserts the buffer at the cursor, over the selection.
		/// </summary>
		public bool Paste()
		{
			content.text = GUIUtility.systemCopyBuffer;
			return true;
		}
	}

	public static class GUI
	{
		public static Color color { get; set; } = Color.white;
		public static Color backgroundColor { get; set; } = Color.white;
		public static Color contentColor { get; set; } = Color.white;
		public static bool enabled { get; set; } = true;
		public static int depth { get; set; }
		public static Matrix4x4 matrix { get; set; } = Matrix4x4.identity;

		public static void Label(Rect position, string text)
		{
		}

		public static void Label(Rect position, string text, GUIStyle style)
		{
		}

		public static void Label(Rect position, GUIContent content)
		{
		}

		public static void Box(Rect position, string text)
		{
		}

		public static void DrawTexture(Rect position, Texture image)
		{
		}

		public static bool Button(Rect position, string text)
		{
			return false;
		}

		public static bool Button(Rect position, string text, GUIStyle style)
		{
			return false;
		}

		public static bool Button(Rect position, GUIContent content)
		{
			return false;
		}

		public static bool Button(Rect position, Texture image)
		{
			return false;
		}

		public static string TextField(Rect position, string text)
		{
			return text;
		}

		public static string TextField(Rect position, string text, int maxLength)
		{
			return text;
		}

		public static string TextArea(Rect position, string text)
		{
			return text;
		}

		public static bool Toggle(Rect position, bool value, string text)
		{
			return value;
		}

		public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue)
		{
			return value;
		}

		public static float VerticalSlider(Rect position, float value, float topValue, float bottomValue)
		{
			return value;
		}

		public static void BeginGroup(Rect position)
		{
		}

		public static void EndGroup()
		{
		}
	}

	public static class GUILayout
	{
		/// <summary>
		/// Every layout option comes out blank with its argument dropped, so widths, heights and
		/// expansion have no effect in this stub.
		/// </summary>
		public static GUILayoutOption Width(float width)
		{
			return new GUILayoutOption();
		}

		public static GUILayoutOption Height(float height)
		{
			return new GUILayoutOption();
		}

		public static GUILayoutOption MinWidth(float minWidth)
		{
			return new GUILayoutOption();
		}

		public static GUILayoutOption MinHeight(float minHeight)
		{
			return new GUILayoutOption();
		}

		public static GUILayoutOption ExpandWidth(bool expand)
		{
			return new GUILayoutOption();
		}

		public static GUILayoutOption ExpandHeight(bool expand)
		{
			return new GUILayoutOption();
		}

		public static void Label(string text, params GUILayoutOption[] options)
		{
		}

		public static void Label(string text, GUIStyle style, params GUILayoutOption[] options)
		{
		}

		public static void Box(string text, params GUILayoutOption[] options)
		{
		}

		public static bool Button(string text, params GUILayoutOption[] options)
		{
			return false;
		}

		public static bool Button(string text, GUIStyle style, params GUILayoutOption[] options)
		{
			return false;
		}

		public static string TextField(string text, params GUILayoutOption[] options)
		{
			return text;
		}

		public static string TextField(string text, int maxLength, params GUILayoutOption[] options)
		{
			return text;
		}

		public static string TextArea(string text, params GUILayoutOption[] options)
		{
			return text;
		}

		public static bool Toggle(bool value, string text, params GUILayoutOption[] options)
		{
			return value;
		}

		public static float HorizontalSlider(float value, float leftValue, float rightValue, params GUILayoutOption[] options)
		{
			return value;
		}

		public static void Space(float pixels)
		{
		}

		public static void FlexibleSpace()
		{
		}

		public static void BeginHorizontal(params GUILayoutOption[] options)
		{
		}

		public static void BeginHorizontal(GUIStyle style, params GUILayoutOption[] options)
		{
		}

		public static void EndHorizontal()
		{
		}

		public static void BeginVertical(params GUILayoutOption[] options)
		{
		}

		public static void BeginVertical(GUIStyle style, params GUILayoutOption[] options)
		{
		}

		public static void EndVertical()
		{
		}

		public static void BeginArea(Rect screenRect)
		{
		}

		public static void EndArea()
		{
		}

		public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options)
		{
			return scrollPosition;
		}

		public static void EndScrollView()
		{
		}
	}

	public enum TextAnchor
	{
		UpperLeft,
		UpperCenter,
		UpperRight,
		MiddleLeft,
		MiddleCenter,
		MiddleRight,
		LowerLeft,
		LowerCenter,
		LowerRight
	}

	public enum FontStyle
	{
		Normal,
		Bold,
		Italic,
		BoldAndItalic
	}
}
