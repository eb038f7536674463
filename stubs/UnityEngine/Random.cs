// Stand-in for UnityEngine.Random: seeded pseudo-random numbers from System.Random.
using System;

namespace UnityEngine
{
	public static class Random
	{
		static int m_seed = Environment.TickCount;
		static System.Random rng = new System.Random(m_seed);

		/** Setting the seed restarts the sequence. */
		public static int seed
		{
			get { return m_seed; }
			set
			{
				m_seed = value;
				rng = new System.Random(value);
			}
		}

		public static void InitState(int value)
		{
			seed = value;
		}

		/** A float in [0, 1]. */
		public static float value
		{
			get { return (float)rng.NextDouble(); }
		}

		/** An int in [min, max), or min when max <= min. */
		public static int Range(int min, int max)
		{
			return max <= min ? min : rng.Next(min, max);
		}

		/** A float in [min, max]. */
		public static float Range(float min, float max)
		{
			return min + (max - min) * (float)rng.NextDouble();
		}

		/** A point inside the unit circle, uniformly. */
		public static Vector2 insideUnitCircle
		{
			get
			{
				float a = (float)(rng.NextDouble() * Math.PI * 2);
				float r = (float)Math.Sqrt(rng.NextDouble());
				return new Vector2(r * (float)Math.Cos(a), r * (float)Math.Sin(a));
			}
		}
	}
}
