// Stand-in for UnityEngine.Application (Unity 4 API): the level load (applied at the end of the
// frame by the engine loop) and the loaded level's name.
namespace UnityEngine
{
	public class Application
	{
		internal static string s_loadedLevelName = string.Empty;
		private static int s_targetFrameRate = -1;

		public static string loadedLevelName { get { return s_loadedLevelName; } }

		public static void LoadLevel(string name)
		{
			Engine.s_pendingLevel = name;
		}

		public static int targetFrameRate
		{
			get { return s_targetFrameRate; }
			set { s_targetFrameRate = value; }
		}

		internal static void Reset()
		{
			s_loadedLevelName = string.Empty;
			s_targetFrameRate = -1;
		}
	}
}
