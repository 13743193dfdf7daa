// Stand-in for UnityEngine.Coroutine, YieldInstruction and WaitForSeconds (Unity 4 API):
// a running coroutine (yieldable, so another coroutine can wait for it) and the wait in seconds,
// counted in frames of 1/60 s.
using System.Collections;

namespace UnityEngine
{
	public class YieldInstruction
	{
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour m_owner;
		internal IEnumerator m_routine;
		internal bool m_done;
		internal int m_resumeFrame;
		internal Coroutine m_waitFor;

		internal Coroutine() { }
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float m_seconds;

		public WaitForSeconds(float seconds)
		{
			m_seconds = seconds;
		}
	}
}
