// Stand-in for DOTween's DOTween class, delegates and enums: creates value tweens (float, Vector2, Vector3) and sequences.
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;

namespace DG.Tweening
{
	public delegate void TweenCallback();

	/// <summary>
	/// Lacks the Flash, InFlash, OutFlash and InOutFlash eases that DOTween has; EaseCurve treats
	/// Unset and Linear as linear.
	/// </summary>
	public enum Ease
	{
		Unset,
		Linear,
		InSine,
		OutSine,
		InOutSine,
		InQuad,
		OutQuad,
		InOutQuad,
		InCubic,
		OutCubic,
		InOutCubic,
		InQuart,
		OutQuart,
		InOutQuart,
		InQuint,
		OutQuint,
		InOutQuint,
		InExpo,
		OutExpo,
		InOutExpo,
		InCirc,
		OutCirc,
		InOutCirc,
		InElastic,
		OutElastic,
		InOutElastic,
		InBack,
		OutBack,
		InOutBack,
		InBounce,
		OutBounce,
		InOutBounce
	}

	public enum LoopType
	{
		Restart,
		Yoyo,
		Incremental
	}

	public enum PathType
	{
		Linear,
		CatmullRom
	}

	public enum PathMode
	{
		Ignore,
		Full3D,
		TopDown2D,
		Sidescroller2D
	}

	public enum AxisConstraint
	{
		None = 0,
		X = 2,
		Y = 4,
		Z = 8,
		W = 16
	}

	public static class DOTween
	{
		/** Ease given to new tweeners (sequences start Linear). */
		public static Ease defaultEaseType = Ease.OutQuad;

		public static TweenerCore<float, float, FloatOptions> To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
		{
			return new TweenerCore<float, float, FloatOptions>(getter, setter, endValue, duration, v => v, (c, e) => c.plugOptions.Shape(c.startValue + (c.endValue - c.startValue) * e));
		}

		public static TweenerCore<Vector2, Vector2, VectorOptions> To(DOGetter<Vector2> getter, DOSetter<Vector2> setter, Vector2 endValue, float duration)
		{
			return new TweenerCore<Vector2, Vector2, VectorOptions>(getter, setter, endValue, duration, v => v, (c, e) =>
				c.plugOptions.Shape(c.startValue + (c.endValue - c.startValue) * e, c.getter));
		}

		public static TweenerCore<Vector3, Vector3, VectorOptions> To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration)
		{
			return new TweenerCore<Vector3, Vector3, VectorOptions>(getter, setter, endValue, duration, v => v, (c, e) =>
				c.plugOptions.Shape(c.startValue + (c.endValue - c.startValue) * e, c.getter));
		}

		public static Sequence Sequence()
		{
			return new Sequence();
		}
	}
}
