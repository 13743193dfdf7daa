// Stand-in for the Unity 4 particle components UnityEngine.ParticleEmitter, ParticleAnimator
// (legacy particles) and ParticleSystem: they hold their values and emit nothing.
namespace UnityEngine
{
	public class ParticleEmitter : Component
	{
		public float minSize { get; set; } = 0.1f;
		public float maxSize { get; set; } = 0.1f;
	}

	public class ParticleAnimator : Component
	{
		// Unity's legacy animator has five colour keys
		public Color[] colorAnimation { get; set; } = new Color[] { Color.white, Color.white, Color.white, Color.white, Color.white };
	}

	public class ParticleSystem : Component
	{
		public bool loop { get; set; } = true;
		public Color startColor { get; set; } = Color.white;
		public float startSize { get; set; } = 1f;
	}
}
