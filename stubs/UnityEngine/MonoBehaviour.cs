// Stand-in for UnityEngine.MonoBehaviour (Unity 4 API): base of the game's scripts. The engine calls
// their Awake/Start/Update/OnGUI (found by reflection) and runs the coroutines they start.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal bool m_awoken;
		internal bool m_started;

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			return Engine.StartCoroutine(this, routine);
		}
	}
}
