// Stand-in for DOTween's ease functions (also used by the iTween stand-in): maps a 0..1 time fraction to an eased fraction.
using System;

namespace DG.Tweening.Core
{
	internal static class EaseCurve
	{
		/// <summary>
		/// Fixed here; DOTween's SetEase can pass another overshoot for Back eases.
		/// </summary>
		const double Overshoot = 1.70158;

		internal static float Evaluate(Ease ease, float t)
		{
			return Evaluate(ease.ToString(), t);
		}

		/** name is In/Out/InOut followed by a family (Sine, Quad, Cubic, Quart, Quint, Expo, Circ, Back, Elastic, Bounce); anything else is linear. */
		internal static float Evaluate(string name, float t)
		{
			if (t <= 0f || t >= 1f)
			{
				return t <= 0f ? 0f : 1f;
			}
			if (name.StartsWith("InOut", StringComparison.Ordinal))
			{
				string family = name.Substring(5);
				return (float)(t < 0.5f ? In(family, 2.0 * t) / 2.0 : 1.0 - In(family, 2.0 - 2.0 * t) / 2.0);
			}
			if (name.StartsWith("In", StringComparison.Ordinal))
			{
				return (float)In(name.Substring(2), t);
			}
			if (name.StartsWith("Out", StringComparison.Ordinal))
			{
				return (float)(1.0 - In(name.Substring(3), 1.0 - t));
			}
			return t;
		}

		static double In(string family, double t)
		{
			switch (family)
			{
				case "Sine":
					return 1.0 - Math.Cos(t * Math.PI / 2.0);
				case "Quad":
					return t * t;
				case "Cubic":
					return t * t * t;
				case "Quart":
					return Math.Pow(t, 4.0);
				case "Quint":
					return Math.Pow(t, 5.0);
				case "Expo":
					return t <= 0.0 ? 0.0 : Math.Pow(2.0, 10.0 * (t - 1.0));
				case "Circ":
					return 1.0 - Math.Sqrt(1.0 - t * t);
				case "Back":
					return t * t * ((Overshoot + 1.0) * t - Overshoot);
				case "Elastic":
					return t <= 0.0 || t >= 1.0 ? t : -Math.Pow(2.0, 10.0 * (t - 1.0)) * Math.Sin((t - 1.075) * 2.0 * Math.PI / 0.3);
				case "Bounce":
					return 1.0 - OutBounce(1.0 - t);
				default:
					return t;
			}
		}

		static double OutBounce(double t)
		{
			if (t < 1.0 / 2.75)
			{
				return 7.5625 * t * t;
			}
			if (t < 2.0 / 2.75)
			{
				t -= 1.5 / 2.75;
				return 7.5625 * t * t + 0.75;
			}
			if (t < 2.5 / 2.75)
			{
				t -= 2.25 / 2.75;
				return 7.5625 * t * t + 0.9375;
			}
			t -= 2.625 / 2.75;
			return 7.5625 * t * t + 0.984375;
		}
	}
}
