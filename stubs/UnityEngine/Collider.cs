// Stand-in for UnityEngine.Collider and BoxCollider (Unity 4 API): they keep their size and take no
// part in any physics.
namespace UnityEngine
{
	public class Collider : Component
	{
	}

	public class BoxCollider : Collider
	{
		public Vector3 size { get; set; } = Vector3.one;
	}
}
