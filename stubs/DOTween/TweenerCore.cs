// Stand-in for DOTween's TweenerCore, DOGetter/DOSetter and plugin options: a tweener that reads its start through a getter and writes each frame's value through a setter.
using System;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;

namespace DG.Tweening.Core
{
	public delegate T DOGetter<out T>();

	public delegate void DOSetter<in T>(T pNewValue);

	public class TweenerCore<T1, T2, TPlugOptions> : Tweener where TPlugOptions : struct
	{
		public DOGetter<T1> getter;
		public DOSetter<T1> setter;
		public T2 startValue;
		public T2 endValue;
		public TPlugOptions plugOptions;

		readonly Func<T1, T2> capture;
		readonly Func<TweenerCore<T1, T2, TPlugOptions>, float, T1> evaluate;

		/** capture turns the getter's value into the start value; evaluate gives the value at an eased fraction (past 1 for Incremental loops). */
		internal TweenerCore(DOGetter<T1> getter, DOSetter<T1> setter, T2 endValue, float duration, Func<T1, T2> capture, Func<TweenerCore<T1, T2, TPlugOptions>, float, T1> evaluate)
		{
			this.getter = getter;
			this.setter = setter;
			this.endValue = endValue;
			this.duration = duration;
			this.capture = capture;
			this.evaluate = evaluate;
		}

		internal override void Startup()
		{
			startValue = capture(getter());
		}

		internal override void Render(float eased, int loop)
		{
			setter(evaluate(this, eased + loop));
		}
	}
}

namespace DG.Tweening.Plugins.Options
{
	public struct FloatOptions
	{
		public bool snapping;

		internal float Shape(float value)
		{
			return snapping ? (float)Math.Round(value) : value;
		}
	}

	public struct VectorOptions
	{
		public AxisConstraint axisConstraint;
		public bool snapping;

		/** Rounds when snapping; with an axis constraint only that axis moves, the others keep the target's current values. */
		internal Vector3 Shape(Vector3 value, DOGetter<Vector3> current)
		{
			if (axisConstraint != AxisConstraint.None)
			{
				Vector3 now = current();
				value = new Vector3(axisConstraint == AxisConstraint.X ? value.x : now.x, axisConstraint == AxisConstraint.Y ? value.y : now.y, axisConstraint == AxisConstraint.Z ? value.z : now.z);
			}
			return snapping ? new Vector3((float)Math.Round(value.x), (float)Math.Round(value.y), (float)Math.Round(value.z)) : value;
		}

		internal Vector2 Shape(Vector2 value, DOGetter<Vector2> current)
		{
			Vector3 v = Shape(new Vector3(value.x, value.y, 0f), () =>
			{
				Vector2 now = current();
				return new Vector3(now.x, now.y, 0f);
			});
			return new Vector2(v.x, v.y);
		}
	}

	/// <summary>
	/// Only type and mode here; DOTween's PathOptions also holds closed-path and orientation
	/// settings.
	/// </summary>
	public struct PathOptions
	{
		public PathType pathType;
		public PathMode mode;
	}
}
