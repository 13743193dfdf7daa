// Stand-in for UnityEngine.Camera, RenderingPath, Light, Projector and Skybox (Unity 4 API): they
// hold their values and render nothing. The camera maps between world and screen with a simple
// fixed orthographic projection (orthographicSize = half the screen height in world units).
namespace UnityEngine
{
	public enum RenderingPath
	{
		UsePlayerSettings = -1,
		VertexLit = 0,
		Forward = 1,
		DeferredLighting = 2,
	}

	public class Camera : Behaviour
	{
		public float orthographicSize { get; set; } = 5f;
		public int cullingMask { get; set; } = -1;
		public float far { get; set; } = 1000f;
		public RenderingPath renderingPath { get; set; } = RenderingPath.UsePlayerSettings;

		// the first active camera on an object named "Main Camera", else the first enabled active camera
		public static Camera main
		{
			get
			{
				GameObject go = Engine.FirstActive(o => o.name == "Main Camera" && IsEnabledCamera(o));
				if (go == null) go = Engine.FirstActive(IsEnabledCamera);
				return go == null ? null : go.GetComponent<Camera>();
			}
		}

		private static bool IsEnabledCamera(GameObject go)
		{
			Camera c = go.GetComponent<Camera>();
			return c != null && c.enabled;
		}

		// obsolete Unity 3/4 alias of Camera.main
		public static Camera mainCamera { get { return main; } }

		private float PixelsPerUnit
		{
			get { return orthographicSize == 0f ? 1f : Screen.height / (2f * orthographicSize); }
		}

		// screen x/y in pixels from the bottom left, z = distance in front of the camera
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 local = Quaternion.Rotate(Quaternion.Inverse(transform.rotation), position - transform.position);
			float k = PixelsPerUnit;
			return new Vector3(Screen.width / 2f + local.x * k, Screen.height / 2f + local.y * k, local.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			float k = PixelsPerUnit;
			Vector3 local = new Vector3((position.x - Screen.width / 2f) / k, (position.y - Screen.height / 2f) / k, position.z);
			return transform.position + Quaternion.Rotate(transform.rotation, local);
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			Vector3 origin = ScreenToWorldPoint(new Vector3(position.x, position.y, 0f));
			return new Ray(origin, Quaternion.Rotate(transform.rotation, Vector3.forward));
		}
	}

	public class Light : Behaviour
	{
	}

	public class Projector : Behaviour
	{
	}

	public class Skybox : Behaviour
	{
		public Material material { get; set; }
	}
}
