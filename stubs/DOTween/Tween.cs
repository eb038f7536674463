// Stand-in for DOTween's Tween, Tweener and Sequence: timed animations moved along by the frame loop, with delay, loops, ease and callbacks.
using System;
using System.Collections.Generic;
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening
{
	public abstract class Tween
	{
		public TweenCallback onComplete;
		public TweenCallback onUpdate;
		public TweenCallback onKill;

		internal object target;
		internal float duration;
		internal float delay;
		internal int loops = 1;
		internal LoopType loopType = LoopType.Restart;
		internal Ease ease = Ease.Linear;
		internal bool autoKill = true;
		internal bool active = true;
		internal bool playing = true;
		internal bool started;
		internal bool completed;
		/** Time reached so far, delay included. */
		internal float position;
		internal Sequence sequence;

		internal Tween()
		{
			DOTweenComponent.Add(this);
		}

		/** Delay plus every loop; infinite when it loops forever. */
		internal float FullDuration
		{
			get { return loops < 0 ? float.PositiveInfinity : delay + duration * loops; }
		}

		/** Takes the start values when the tween first gets past its delay. */
		internal abstract void Startup();

		/** Shows the tween at an eased fraction of one loop; loop counts the loops done when they add up (Incremental). */
		internal abstract void Render(float eased, int loop);

		/** One frame of a running top-level tween. */
		internal void Update(float dt)
		{
			UnityEngine.Object o = target as UnityEngine.Object;
			if (!ReferenceEquals(o, null) && o == null)
			{
				Stop(false);
				return;
			}
			Goto(position + dt);
			if (completed)
			{
				playing = false;
				if (autoKill)
				{
					Stop(false);
				}
			}
		}

		/** Moves to the given time (delay included) and shows it; fires OnUpdate, and OnComplete on reaching the end. */
		internal void Goto(float time)
		{
			float full = FullDuration;
			time = Math.Max(0f, Math.Min(time, full));
			if (time < delay)
			{
				if (started && position > delay)
				{
					Render(0f, 0);
				}
				position = time;
				completed = false;
				return;
			}
			if (!started)
			{
				started = true;
				Startup();
			}
			int loop;
			float t;
			if (duration <= 0f)
			{
				loop = Math.Max(loops, 1) - 1;
				t = 1f;
			}
			else
			{
				float done = (time - delay) / duration;
				loop = (int)done;
				t = done - loop;
				if (loops >= 0 && loop >= loops)
				{
					loop = loops - 1;
					t = 1f;
				}
			}
			bool backwards = loopType == LoopType.Yoyo && loop % 2 == 1;
			Render(EaseCurve.Evaluate(ease, backwards ? 1f - t : t), loopType == LoopType.Incremental ? loop : 0);
			position = time;
			Fire(onUpdate);
			if (time < full)
			{
				completed = false;
			}
			else if (!completed)
			{
				completed = true;
				Fire(onComplete);
			}
		}

		internal void Fire(TweenCallback callback)
		{
			if (callback == null)
			{
				return;
			}
			try
			{
				callback();
			}
			catch (Exception e)
			{
				Debug.LogException(e);
			}
		}

		/** Kills the tween, first sending it to its end when complete is set. */
		internal void Stop(bool complete)
		{
			if (!active)
			{
				return;
			}
			if (complete && !float.IsInfinity(FullDuration))
			{
				Goto(FullDuration);
			}
			Deactivate();
			Fire(onKill);
		}

		internal virtual void Deactivate()
		{
			active = false;
			playing = false;
		}
	}

	public abstract class Tweener : Tween
	{
		internal Tweener()
		{
			ease = DOTween.defaultEaseType;
		}
	}

	/** A timeline of tweens: each runs from its insert time, the sequence ends with the last one. */
	public sealed class Sequence : Tween
	{
		struct Part
		{
			public Tween tween;
			public float start;
		}

		readonly List<Part> parts = new List<Part>();

		internal Sequence()
		{
		}

		/** Start time of the tween added last (where Join puts the next one). */
		internal float lastStart;

		/** Adds a tween that starts at the given time of the sequence. */
		internal void Add(float at, Tween t)
		{
			if (t == null || t == this || !t.active || t.sequence != null)
			{
				return;
			}
			t.sequence = this;
			t.playing = false;
			if (t.loops < 0)
			{
				t.loops = 1;
			}
			parts.Add(new Part { tween = t, start = at });
			duration = Math.Max(duration, at + t.FullDuration);
			lastStart = at;
		}

		internal override void Startup()
		{
		}

		internal override void Render(float eased, int loop)
		{
			float p = eased * duration;
			for (int i = parts.Count - 1; i >= 0; i--)
			{
				Part part = parts[i];
				if (p < part.start && part.tween.active && part.tween.position > 0f)
				{
					part.tween.Goto(0f);
				}
			}
			foreach (Part part in parts)
			{
				if (p < part.start || !part.tween.active)
				{
					continue;
				}
				float local = Math.Min(p - part.start, part.tween.FullDuration);
				if (local != part.tween.position || !part.tween.started)
				{
					part.tween.Goto(local);
				}
			}
		}

		internal override void Deactivate()
		{
			base.Deactivate();
			foreach (Part part in parts)
			{
				part.tween.Deactivate();
			}
		}
	}
}
