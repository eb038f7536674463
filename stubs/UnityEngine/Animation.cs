// Stand-in for UnityEngine's Animation, AnimationState, AnimationClip and Animator: clips play for their length as game time passes (nothing is animated); an Animator keeps its state and parameters.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class AnimationClip : Object
	{
		/// <summary>
		/// Settable here, unlike Unity, where a clip's length is read-only.
		/// </summary>
		public float length { get; set; }
		public WrapMode wrapMode { get; set; }
	}

	public class AnimationState
	{
		internal AnimationState(string name, AnimationClip clip)
		{
			this.name = name;
			this.clip = clip;
			wrapMode = clip.wrapMode;
		}

		public string name { get; set; }
		public AnimationClip clip { get; private set; }
		public bool enabled { get; set; }
		public float time { get; set; }
		public float speed { get; set; } = 1f;
		public float weight { get; set; }
		public int layer { get; set; }
		public WrapMode wrapMode { get; set; }

		public float length
		{
			get { return clip.length; }
		}

		public float normalizedTime
		{
			get { return length > 0f ? time / length : 0f; }
			set { time = value * length; }
		}

		/** Moves the time on by dt; false when a clip that does not repeat has reached its end. */
		internal bool Advance(float dt)
		{
			time += dt * speed;
			if (wrapMode == WrapMode.Loop || wrapMode == WrapMode.PingPong || wrapMode == WrapMode.ClampForever)
			{
				if (wrapMode == WrapMode.ClampForever)
				{
					time = Mathf.Clamp(time, 0f, length);
				}
				return true;
			}
			return speed >= 0f ? time < length : time > 0f;
		}
	}

	public class Animation : Behaviour, IEnumerable
	{
		List<AnimationState> states = new List<AnimationState>();

		public AnimationClip clip { get; set; }
		public bool playAutomatically { get; set; } = true;
		public WrapMode wrapMode { get; set; }

		/** The state of a clip; a placeholder's animation (the prefab's) has every clip asked for, of length 0. */
		public AnimationState this[string name]
		{
			get
			{
				AnimationState s = states.Find(x => x.name == name);
				// In Unity, a name with no clip gives null; here that holds only when
				// placeholderDepth is below 0.
				if (s == null && gameObject.placeholderDepth >= 0)
				{
					AnimationClip c = new AnimationClip();
					c.name = name;
					AddClip(c, name);
					s = states[states.Count - 1];
				}
				return s;
			}
		}

		public bool isPlaying
		{
			get { return states.Exists(s => s.enabled); }
		}

		public IEnumerator GetEnumerator()
		{
			return states.ToArray().GetEnumerator();
		}

		public void AddClip(AnimationClip clip, string newName)
		{
			states.RemoveAll(s => s.name == newName);
			states.Add(new AnimationState(newName, clip));
			if (this.clip == null)
			{
				this.clip = clip;
			}
		}

		/** Plays the default clip; false when there is none. */
		public bool Play()
		{
			AnimationState s = states.Find(x => x.clip == clip);
			return s != null && Play(s.name);
		}

		/** Starts a clip from the beginning (or from its end when running backwards) and stops the others; false when there is no such clip. */
		public bool Play(string animation)
		{
			AnimationState s = states.Find(x => x.name == animation);
			if (s == null || !isActiveAndEnabled)
			{
				return false;
			}
			// Unity's default mode stops only the clips in the same layer; this stops and rewinds
			// every other clip, whatever its layer.
			foreach (AnimationState other in states)
			{
				if (other != s)
				{
					other.enabled = false;
					other.time = 0f;
				}
			}
			if (!s.enabled && s.speed < 0f && s.time <= 0f)
			{
				s.time = s.length;
			}
			s.enabled = true;
			s.weight = 1f;
			return true;
		}

		public bool IsPlaying(string name)
		{
			AnimationState s = states.Find(x => x.name == name);
			return s != null && s.enabled;
		}

		public void Stop()
		{
			foreach (AnimationState s in states)
			{
				s.enabled = false;
				s.time = 0f;
			}
		}

		public void Stop(string name)
		{
			AnimationState s = states.Find(x => x.name == name);
			if (s != null)
			{
				s.enabled = false;
				s.time = 0f;
			}
		}

		public void Rewind()
		{
			foreach (AnimationState s in states)
			{
				s.time = 0f;
			}
		}

		public void Rewind(string name)
		{
			AnimationState s = states.Find(x => x.name == name);
			if (s != null)
			{
				s.time = 0f;
			}
		}

		void Start()
		{
			if (playAutomatically)
			{
				Play();
			}
		}

		void Update()
		{
			foreach (AnimationState s in states.ToArray())
			{
				if (s.enabled && !s.Advance(Time.deltaTime))
				{
					s.enabled = false;
					s.time = 0f;
				}
			}
		}

		internal override void ResetCopy()
		{
			base.ResetCopy();
			List<AnimationState> copies = new List<AnimationState>();
			foreach (AnimationState s in states)
			{
				AnimationState c = new AnimationState(s.name, s.clip);
				c.speed = s.speed;
				c.wrapMode = s.wrapMode;
				copies.Add(c);
			}
			states = copies;
		}
	}

	public class Animator : Behaviour
	{
		/// <summary>
		/// Takes any name without a warning, unlike Unity, which warns when a name is not a
		/// parameter of the controller.
		/// </summary>
		Dictionary<string, object> parameters = new Dictionary<string, object>();

		public float speed { get; set; } = 1f;

		/** The name of the state last played. */
		public string currentState { get; private set; }

		public void Play(string stateName)
		{
			currentState = stateName;
		}

		/// <summary>
		/// The layer is ignored here, unlike Unity, which plays the state on that layer.
		/// </summary>
		public void Play(string stateName, int layer)
		{
			currentState = stateName;
		}

		public void SetBool(string name, bool value)
		{
			parameters[name] = value;
		}

		public bool GetBool(string name)
		{
			object v;
			return parameters.TryGetValue(name, out v) && v is bool && (bool)v;
		}

		public void SetTrigger(string name)
		{
			// The trigger stays set until ResetTrigger; in Unity, a transition that fires on it
			// also clears it.
			parameters[name] = true;
		}

		public void ResetTrigger(string name)
		{
			parameters.Remove(name);
		}

		public void SetInteger(string name, int value)
		{
			parameters[name] = value;
		}

		public int GetInteger(string name)
		{
			object v;
			return parameters.TryGetValue(name, out v) && v is int ? (int)v : 0;
		}

		public void SetFloat(string name, float value)
		{
			parameters[name] = value;
		}

		public float GetFloat(string name)
		{
			object v;
			return parameters.TryGetValue(name, out v) && v is float ? (float)v : 0f;
		}

		internal override void ResetCopy()
		{
			base.ResetCopy();
			parameters = new Dictionary<string, object>(parameters);
		}
	}

	public enum WrapMode
	{
		Default = 0,
		Once = 1,
		Clamp = 1,
		Loop = 2,
		PingPong = 4,
		ClampForever = 8
	}
}
