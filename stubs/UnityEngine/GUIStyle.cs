// Stand-in for UnityEngine.GUISkin, GUIStyle, GUIStyleState, RectOffset, Font, TextAnchor and
// FontStyle (Unity 4 GUI styling): they only hold the values set on them.
namespace UnityEngine
{
	public class ScriptableObject : Object
	{
	}

	public class Font : Object
	{
	}

	public enum TextAnchor
	{
		UpperLeft = 0,
		UpperCenter = 1,
		UpperRight = 2,
		MiddleLeft = 3,
		MiddleCenter = 4,
		MiddleRight = 5,
		LowerLeft = 6,
		LowerCenter = 7,
		LowerRight = 8,
	}

	public enum FontStyle
	{
		Normal = 0,
		Bold = 1,
		Italic = 2,
		BoldAndItalic = 3,
	}

	/// <summary>
	/// Only box and label styles exist here; Unity's GUISkin also holds button, textField and other
	/// styles.
	/// </summary>
	public class GUISkin : ScriptableObject
	{
		private GUIStyle m_box = new GUIStyle();
		private GUIStyle m_label = new GUIStyle();

		public GUIStyle box
		{
			get { return m_box; }
			set { m_box = value; }
		}

		public GUIStyle label
		{
			get { return m_label; }
			set { m_label = value; }
		}
	}

	public class RectOffset
	{
		internal RectOffset()
		{
		}

		public RectOffset(int left, int right, int top, int bottom)
		{
			this.left = left;
			this.right = right;
			this.top = top;
			this.bottom = bottom;
		}

		public int left { get; set; }
		public int right { get; set; }
		public int top { get; set; }
		public int bottom { get; set; }
	}

	public class GUIStyleState
	{
		public Texture2D background { get; set; }
		public Color textColor { get; set; }
	}

	public class GUIStyle
	{
		public GUIStyle()
		{
			border = new RectOffset();
			padding = new RectOffset();
			normal = new GUIStyleState();
			normal.textColor = Color.black;
		}

		// copies every value; the style states and offsets are copied too
		public GUIStyle(GUIStyle other)
		{
			alignment = other.alignment;
			border = new RectOffset(other.border.left, other.border.right, other.border.top, other.border.bottom);
			padding = new RectOffset(other.padding.left, other.padding.right, other.padding.top, other.padding.bottom);
			font = other.font;
			fontSize = other.fontSize;
			fontStyle = other.fontStyle;
			normal = new GUIStyleState { background = other.normal.background, textColor = other.normal.textColor };
			richText = other.richText;
			wordWrap = other.wordWrap;
		}

		public TextAnchor alignment { get; set; }
		public RectOffset border { get; set; }
		public RectOffset padding { get; set; }
		public Font font { get; set; }
		public int fontSize { get; set; }
		public FontStyle fontStyle { get; set; }
		public GUIStyleState normal { get; set; }
		public bool richText { get; set; }
		public bool wordWrap { get; set; }
	}
}
