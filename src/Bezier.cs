using UnityEngine;

/** Bezier curve points for moving things along a bent path. */
public static class Bezier
{
	/** The point at t (0..1) of the curve from start to end pulled towards control. */
	public static Vector2 CalculateCubicBezierPoint(float t, Vector2 start, Vector2 control, Vector2 end)
	{
		float u = 1 - t;
		return u * u * start + 2 * u * t * control + t * t * end;
	}
}
