// Stand-in for UnityEngine.Terrain and TerrainData (Unity 4 API): a flat terrain (height 0
// everywhere) that keeps its size and distance settings.
namespace UnityEngine
{
	public class TerrainData : Object
	{
		public Vector3 size { get; set; } = new Vector3(100f, 100f, 100f);
	}

	public class Terrain : Behaviour
	{
		public TerrainData terrainData { get; set; } = new TerrainData();
		public float treeDistance { get; set; } = 5000f;
		public float detailObjectDistance { get; set; } = 80f;
		public float detailObjectDensity { get; set; } = 1f;

		// the first enabled terrain on an active object
		public static Terrain activeTerrain
		{
			get
			{
				GameObject go = Engine.FirstActive(o => { Terrain t = o.GetComponent<Terrain>(); return t != null && t.enabled; });
				return go == null ? null : go.GetComponent<Terrain>();
			}
		}

		// flat: the height above the terrain object is 0 everywhere
		public float SampleHeight(Vector3 worldPosition)
		{
			return 0f;
		}
	}
}
