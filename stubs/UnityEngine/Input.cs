// Stand-in for UnityEngine.Input (Unity 4 API): the keys the host holds this frame; axes are 0.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Input
	{
		private static HashSet<KeyCode> s_next = new HashSet<KeyCode>();
		private static HashSet<KeyCode> s_now = new HashSet<KeyCode>();
		private static HashSet<KeyCode> s_before = new HashSet<KeyCode>();

		internal static void SetHeld(IEnumerable<KeyCode> held)
		{
			s_next = held == null ? new HashSet<KeyCode>() : new HashSet<KeyCode>(held);
		}

		internal static void BeginFrame()
		{
			s_before = s_now;
			s_now = new HashSet<KeyCode>(s_next);
		}

		internal static void Reset()
		{
			s_next = new HashSet<KeyCode>();
			s_now = new HashSet<KeyCode>();
			s_before = new HashSet<KeyCode>();
		}

		public static bool GetKey(KeyCode key)
		{
			return s_now.Contains(key);
		}

		public static bool GetKeyDown(KeyCode key)
		{
			return s_now.Contains(key) && !s_before.Contains(key);
		}

		/// <summary>
		/// Unity throws for undefined axis names; this returns 0.
		/// </summary>
		public static float GetAxis(string axisName)
		{
			return 0f;
		}
	}
}
