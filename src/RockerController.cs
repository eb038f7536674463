/*
 * Sums the downward drag of one press and, on release, passes that distance to OnRockerRoll.
 */
using System;
using UnityEngine;

/// <summary>
/// 老虎机摇杆: 向下拉动后松开即开始转动, 拉动的距离交给 OnRockerRoll
/// </summary>
public class RockerController : MonoBehaviour
{
	public Action<int> OnRockerRoll;

	private float pullDistance;

	void OnPress(bool pressed)
	{
		if (pressed)
		{
			pullDistance = 0f;
		}
		else if (OnRockerRoll != null)
		{
			// The distance is rounded and raised to at least 1, so a 0.3-unit pull still rolls
			// with 1.
			OnRockerRoll(Mathf.Max(1, Mathf.RoundToInt(pullDistance)));
		}
	}

	void OnDrag(Vector2 delta)
	{
		if (delta.y < 0f)
		{
			pullDistance -= delta.y;
		}
	}
}
