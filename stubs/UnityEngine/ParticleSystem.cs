// Stand-in for UnityEngine.ParticleSystem: its settings and play state over game time (no particles are made).
namespace UnityEngine
{
	public class ParticleSystem : Component
	{
		float started = -1f;
		float simulated;

		public float duration { get; set; } = 5f;
		public bool loop { get; set; } = true;
		public bool playOnAwake { get; set; } = true;
		public float startSize { get; set; } = 1f;
		public float startSpeed { get; set; } = 5f;
		public float startLifetime { get; set; } = 5f;
		public float startRotation { get; set; }
		public float startDelay { get; set; }
		public Color startColor { get; set; } = Color.white;
		public float playbackSpeed { get; set; } = 1f;
		public bool enableEmission { get; set; } = true;

		/** Seconds since Play (plus any simulated time), 0 when stopped. */
		public float time
		{
			get { return started < 0f ? 0f : (Time.time - started) * playbackSpeed + simulated; }
		}

		/** Playing from Play until Stop, or until the last particle's lifetime is over when it does not loop. */
		public bool isPlaying
		{
			get { return started >= 0f && (loop || time < startDelay + duration + startLifetime); }
		}

		public bool isStopped
		{
			get { return !isPlaying; }
		}

		public int particleCount
		{
			get { return 0; }
		}

		public void Play()
		{
			Play(true);
		}

		public void Play(bool withChildren)
		{
			if (!isPlaying)
			{
				started = Time.time;
				simulated = 0f;
			}
			ForChildren(withChildren, p => p.Play(false));
		}

		public void Stop()
		{
			Stop(true);
		}

		public void Stop(bool withChildren)
		{
			started = -1f;
			simulated = 0f;
			ForChildren(withChildren, p => p.Stop(false));
		}

		public void Clear()
		{
			Clear(true);
		}

		public void Clear(bool withChildren)
		{
			ForChildren(withChildren, p => p.Clear(false));
		}

		/** Restarts the system as if t seconds had already passed. */
		public void Simulate(float t)
		{
			started = Time.time;
			simulated = t;
		}

		void ForChildren(bool withChildren, System.Action<ParticleSystem> action)
		{
			if (!withChildren)
			{
				return;
			}
			foreach (ParticleSystem p in gameObject.GetComponentsInChildren<ParticleSystem>(true))
			{
				if (p != this)
				{
					action(p);
				}
			}
		}

		void Awake()
		{
			if (playOnAwake)
			{
				Play(false);
			}
		}
	}
}
