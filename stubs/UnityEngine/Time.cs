// Stand-in for UnityEngine.Time (Unity 4 API): a fixed frame time of 1/60 s.
namespace UnityEngine
{
	public class Time
	{
		public static float deltaTime { get { return 1f / 60f; } }
	}
}
