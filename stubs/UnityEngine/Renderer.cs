// Stand-in for UnityEngine.Renderer, MeshRenderer, ParticleRenderer and ParticleSystemRenderer
// (Unity 4 API): they hold their material and flags and draw nothing. As in Unity, reading
// `material` gives the renderer its own copy of a material it shares (e.g. after Instantiate) the
// first time; a material assigned through `material` is its own.
namespace UnityEngine
{
	public class Renderer : Component
	{
		private bool m_enabled = true;
		internal Material m_material;
		internal bool m_ownsMaterial;

		public bool enabled
		{
			get { return m_enabled; }
			set { m_enabled = value; }
		}

		public Material material
		{
			get
			{
				if (!m_ownsMaterial && !Object.IsNull(m_material))
				{
					m_material = (Material)m_material.CloneAsset();
					m_material.name = m_material.name + " (Instance)";
					m_ownsMaterial = true;
				}
				return m_material;
			}
			set
			{
				m_material = value;
				m_ownsMaterial = true;
			}
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public class ParticleRenderer : Renderer
	{
	}

	public class ParticleSystemRenderer : Renderer
	{
		public float maxParticleSize { get; set; } = 0.5f;
	}
}
