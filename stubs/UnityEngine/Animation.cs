// Stand-in for UnityEngine.Animation (Unity 4 legacy animation component): keeps its clips by
// name and the default clip; nothing is animated.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Animation : Behaviour
	{
		private readonly Dictionary<string, AnimationClip> m_clips = new Dictionary<string, AnimationClip>();

		public AnimationClip clip { get; set; }
		public bool playAutomatically { get; set; } = true;

		public AnimationClip GetClip(string name)
		{
			AnimationClip c;
			return m_clips.TryGetValue(name, out c) ? c : null;
		}

		public void AddClip(AnimationClip clip, string newName)
		{
			m_clips[newName] = clip;
		}

		// plays the default clip: true when there is one
		public bool Play()
		{
			return !Object.IsNull(clip);
		}
	}
}
