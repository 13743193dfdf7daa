// Stand-in for UnityEngine.Debug (Unity 4 API): log lines go to stderr with a "[Debug]" prefix.
using System;

namespace UnityEngine
{
	public static class Debug
	{
		public static void Log(object message)
		{
			Console.Error.WriteLine("[Debug] " + message);
		}

		public static void LogError(object message)
		{
			Console.Error.WriteLine("[Debug] Error: " + message);
		}

		// pauses the editor in Unity; nothing to do here
		public static void Break()
		{
		}
	}
}
