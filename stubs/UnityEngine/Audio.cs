// Stand-in for UnityEngine.AudioSource (Unity 4 API): keeps clip, volume and flags; Play marks it
// playing (when it has a clip) until Stop. No sound is made.
namespace UnityEngine
{
	public class AudioSource : Behaviour
	{
		private bool m_playing;

		public AudioClip clip { get; set; }
		public bool loop { get; set; }
		public bool playOnAwake { get; set; } = true;
		public float time { get; set; }
		public float volume { get; set; } = 1f;

		public bool isPlaying { get { return m_playing && !Object.IsNull(clip); } }

		// delay in samples (44.1 kHz)
		public void Play(ulong delay)
		{
			m_playing = true;
			time = 0f;
		}

		public void Stop()
		{
			m_playing = false;
			time = 0f;
		}
	}
}
