// Stand-in for DOTween's extension methods: tween settings and callbacks (SetEase, OnComplete...), sequence building (Append, Join, Insert), control (Kill...) and the Transform shortcuts (DOScale, DOLocalMove, DOPath...).
using System;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;

namespace DG.Tweening
{
	public static class TweenSettingsExtensions
	{
		public static T SetEase<T>(this T t, Ease ease) where T : Tween
		{
			t.ease = ease;
			return t;
		}

		public static T SetDelay<T>(this T t, float delay) where T : Tween
		{
			t.delay = delay;
			return t;
		}

		/** loops -1: forever. */
		public static T SetLoops<T>(this T t, int loops, LoopType loopType = LoopType.Restart) where T : Tween
		{
			t.loops = loops == 0 ? 1 : loops;
			t.loopType = loopType;
			return t;
		}

		public static T SetAutoKill<T>(this T t, bool autoKillOnCompletion = true) where T : Tween
		{
			t.autoKill = autoKillOnCompletion;
			return t;
		}

		public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
		{
			t.onComplete = action;
			return t;
		}

		public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween
		{
			t.onUpdate = action;
			return t;
		}

		public static T OnKill<T>(this T t, TweenCallback action) where T : Tween
		{
			t.onKill = action;
			return t;
		}

		/** Adds the tween at the end of the sequence. */
		public static Sequence Append(this Sequence s, Tween t)
		{
			s.Add(s.duration, t);
			return s;
		}

		/** Adds the tween at the start time of the last added one, so they run together. */
		public static Sequence Join(this Sequence s, Tween t)
		{
			s.Add(s.lastStart, t);
			return s;
		}

		public static Sequence Insert(this Sequence s, float atPosition, Tween t)
		{
			s.Add(atPosition, t);
			return s;
		}
	}

	public static class TweenExtensions
	{
		public static void Kill(this Tween t, bool complete = false)
		{
			t.Stop(complete);
		}

		/** Sends the tween to its end (unless it loops forever), firing OnComplete. */
		public static void Complete(this Tween t)
		{
			if (t.active && !float.IsInfinity(t.FullDuration))
			{
				t.Goto(t.FullDuration);
				t.playing = false;
				if (t.autoKill && t.sequence == null)
				{
					t.Stop(false);
				}
			}
		}

		public static T Pause<T>(this T t) where T : Tween
		{
			if (t.sequence == null)
			{
				t.playing = false;
			}
			return t;
		}

		public static T Play<T>(this T t) where T : Tween
		{
			if (t.active && t.sequence == null)
			{
				t.playing = true;
			}
			return t;
		}

		public static void Restart(this Tween t)
		{
			if (t.active && t.sequence == null)
			{
				t.Goto(0f);
				t.playing = true;
			}
		}
	}

	public static class ShortcutExtensions
	{
		public static TweenerCore<Vector3, Vector3, VectorOptions> DOScale(this Transform target, Vector3 endValue, float duration)
		{
			TweenerCore<Vector3, Vector3, VectorOptions> t = DOTween.To(() => target.localScale, x => target.localScale = x, endValue, duration);
			t.target = target;
			return t;
		}

		public static TweenerCore<Vector3, Vector3, VectorOptions> DOScale(this Transform target, float endValue, float duration)
		{
			return target.DOScale(new Vector3(endValue, endValue, endValue), duration);
		}

		public static TweenerCore<Vector3, Vector3, VectorOptions> DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
		{
			TweenerCore<Vector3, Vector3, VectorOptions> t = DOTween.To(() => target.localPosition, x => target.localPosition = x, endValue, duration);
			t.target = target;
			t.plugOptions.snapping = snapping;
			return t;
		}

		/** Moves only the local y; x and z stay free for others to change. */
		public static TweenerCore<Vector3, Vector3, VectorOptions> DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
		{
			TweenerCore<Vector3, Vector3, VectorOptions> t = target.DOLocalMove(new Vector3(0f, endValue, 0f), duration, snapping);
			t.plugOptions.axisConstraint = AxisConstraint.Y;
			return t;
		}

		/** Moves the world position through the waypoints, starting from where the transform is when the tween starts. */
		public static TweenerCore<Vector3, Vector3[], PathOptions> DOPath(this Transform target, Vector3[] path, float duration, PathType pathType = PathType.Linear, PathMode pathMode = PathMode.Full3D)
		{
			Vector3[] waypoints = (Vector3[])path.Clone();
			TweenerCore<Vector3, Vector3[], PathOptions> t = new TweenerCore<Vector3, Vector3[], PathOptions>(() => target.position, x => target.position = x, waypoints, duration, start =>
			{
				Vector3[] all = new Vector3[waypoints.Length + 1];
				all[0] = start;
				waypoints.CopyTo(all, 1);
				return all;
			}, (c, e) => PathPoint(c.startValue, c.plugOptions.pathType, e));
			t.target = target;
			t.plugOptions.pathType = pathType;
			t.plugOptions.mode = pathMode;
			return t;
		}

		/** The point at fraction e of the path's length (segments measured as straight lines). */
		static Vector3 PathPoint(Vector3[] points, PathType type, float e)
		{
			float total = 0f;
			for (int i = 1; i < points.Length; i++)
			{
				total += Vector3.Distance(points[i - 1], points[i]);
			}
			float left = Math.Max(0f, Math.Min(e, 1f)) * total;
			for (int i = 1; i < points.Length; i++)
			{
				float length = Vector3.Distance(points[i - 1], points[i]);
				if (length <= 0f || (left > length && i < points.Length - 1))
				{
					left -= length;
					continue;
				}
				float u = Math.Min(left / length, 1f);
				if (type == PathType.Linear)
				{
					return points[i - 1] + (points[i] - points[i - 1]) * u;
				}
				Vector3 p0 = points[Math.Max(i - 2, 0)];
				Vector3 p1 = points[i - 1];
				Vector3 p2 = points[i];
				Vector3 p3 = points[Math.Min(i + 1, points.Length - 1)];
				return 0.5f * (2f * p1 + (p2 - p0) * u + (2f * p0 - 5f * p1 + 4f * p2 - p3) * (u * u) + (3f * p1 - p0 - 3f * p2 + p3) * (u * u * u));
			}
			return points[points.Length - 1];
		}
	}
}
