// Stand-in for UnityEngine.GUI (Unity 4 immediate-mode GUI): nothing is drawn; the text of each
// Label/Box/Button/TextField/TextArea call is recorded for the host (Host.GuiText).
using System.Collections.Generic;

namespace UnityEngine
{
	public class GUI
	{
		internal static readonly List<string> s_text = new List<string>();
		private static GUISkin s_skin = new GUISkin();
		private static Color s_color = Color.white;

		public static GUISkin skin
		{
			get { return s_skin; }
			set { s_skin = value ?? new GUISkin(); }
		}

		public static Color color
		{
			get { return s_color; }
			set { s_color = value; }
		}

		internal static void BeginFrame()
		{
			s_text.Clear();
		}

		internal static void Reset()
		{
			s_text.Clear();
			s_skin = new GUISkin();
			s_color = Color.white;
		}

		private static void Record(string text)
		{
			if (!string.IsNullOrEmpty(text)) s_text.Add(text);
		}

		public static void Label(Rect position, string text)
		{
			Record(text);
		}

		public static void Label(Rect position, string text, GUIStyle style)
		{
			Record(text);
		}

		public static void Box(Rect position, string text)
		{
			Record(text);
		}

		// nobody clicks: always false
		public static bool Button(Rect position, string text)
		{
			Record(text);
			return false;
		}

		/// <summary>
		/// Returns the text unchanged here; Unity returns it as edited by the user.
		/// </summary>
		public static string TextField(Rect position, string text)
		{
			Record(text);
			return text;
		}

		public static string TextArea(Rect position, string text)
		{
			Record(text);
			return text;
		}

		public static void DrawTexture(Rect position, Texture image)
		{
		}
	}
}
