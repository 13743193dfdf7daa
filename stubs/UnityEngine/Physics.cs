// Stand-in for UnityEngine.Physics, Ray and RaycastHit (Unity 4 API): there are no physics
// colliders in the stand-in, so a ray cast hits nothing.
namespace UnityEngine
{
	public struct Ray
	{
		internal Vector3 m_origin;
		internal Vector3 m_direction;

		public Ray(Vector3 origin, Vector3 direction)
		{
			m_origin = origin;
			m_direction = direction.normalized;
		}
	}

	public struct RaycastHit
	{
		internal Vector3 m_point;

		public Vector3 point { get { return m_point; } }
	}

	public static class Physics
	{
		public static bool Raycast(Ray ray, out RaycastHit hitInfo)
		{
			hitInfo = new RaycastHit();
			return false;
		}
	}
}
