// Stand-in for UnityEngine.AudioSource and AudioListener: hosts that keep their values; nothing sounds.
namespace UnityEngine
{
	public sealed class AudioSource : Behaviour
	{
		bool m_Playing;
		public AudioClip clip;
		public float volume = 1f;
		public float pitch = 1f;
		public float minDistance = 1f;
		public float maxDistance = 500f;
		public bool loop;
		public bool mute;
		public bool playOnAwake = true;

		// playing until Stop, or until the clip's length has passed when it does not loop
		float m_StartTime;
		public bool isPlaying
		{
			get { return m_Playing && (loop || Time.time < m_StartTime + (clip != null ? clip.length : 0f)); }
		}

		public void Play() { m_Playing = true; m_StartTime = Time.time; }
		public void Stop() { m_Playing = false; }
		public void Pause() { m_Playing = false; }
		public void PlayOneShot(AudioClip clip) { }

		public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { }
	}

	public sealed class AudioListener : Behaviour
	{
		public static bool pause { get; set; }
		public static float volume { get; set; } = 1f;
	}
}
