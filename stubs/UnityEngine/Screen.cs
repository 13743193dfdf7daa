// Stand-in for UnityEngine.Screen (Unity 4 API): a fixed screen of 960 x 640 pixels.
namespace UnityEngine
{
	public static class Screen
	{
		private static bool s_fullScreen;

		public static int width { get { return 960; } }
		public static int height { get { return 640; } }

		public static bool fullScreen
		{
			get { return s_fullScreen; }
			set { s_fullScreen = value; }
		}

		internal static void Reset()
		{
			s_fullScreen = false;
		}
	}
}
