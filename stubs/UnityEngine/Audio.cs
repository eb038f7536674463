// Stand-in for UnityEngine's AudioClip, AudioSource and AudioListener: sounds keep their play state for the clip's length of game time (nothing is heard).
namespace UnityEngine
{
	public class AudioClip : Object
	{
		public float length { get; set; }
	}

	public class AudioSource : Behaviour
	{
		float started = -1f;
		bool paused;
		float pausedAt;

		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public float pitch { get; set; } = 1f;
		public bool loop { get; set; }
		public bool mute { get; set; }
		public bool playOnAwake { get; set; } = true;

		/** Playing from Play until Stop, or until the clip's length has passed when it does not loop. */
		public bool isPlaying
		{
			get { return started >= 0f && !paused && (loop || time < (clip == null ? 0f : clip.length)); }
		}

		public float time
		{
			get { return started < 0f ? 0f : paused ? pausedAt : (Time.time - started) * pitch; }
		}

		public void Play()
		{
			started = Time.time;
			paused = false;
		}

		public void Stop()
		{
			started = -1f;
			paused = false;
		}

		public void Pause()
		{
			if (started >= 0f && !paused)
			{
				pausedAt = time;
				paused = true;
			}
		}

		public void UnPause()
		{
			if (paused)
			{
				started = Time.time - pausedAt / pitch;
				paused = false;
			}
		}

		public void PlayOneShot(AudioClip clip)
		{
		}

		public void PlayOneShot(AudioClip clip, float volumeScale)
		{
		}

		void Awake()
		{
			if (playOnAwake && clip != null)
			{
				Play();
			}
		}
	}

	public class AudioListener : Behaviour
	{
		public static float volume { get; set; } = 1f;
		public static bool pause { get; set; }
	}
}
