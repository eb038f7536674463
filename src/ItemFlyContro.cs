/*
 * Flies copies of flyItemPrefab from where they are added under this object to a target position,
 * then destroys them and calls onEnd.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// 老虎机中奖时的筹码飞行效果: 按倍率生成若干筹码飞向目标位置
/// </summary>
public class ItemFlyContro : MonoBehaviour
{
	public GameObject flyItemPrefab;
	public float flyTime = 0.6f;
	public int maxFlyCount = 10;

	/// <summary>
	/// 中奖 (rate >= 1) 时播放飞行, 结束后调用 onEnd; 返回是否播放了
	/// </summary>
	public bool ShowRewardItemFly(int rate, Vector3 targetPosition, Action onEnd)
	{
		if (rate < 1 || flyItemPrefab == null)
		{
			return false;
		}
		// The count is the rate capped at maxFlyCount. With the default cap, rate 3 flies 3 copies
		// and rate 25 flies 10. A rate below 1 returns false and never calls onEnd.
		StartCoroutine(IE_Fly(Mathf.Min(rate, maxFlyCount), targetPosition, onEnd));
		return true;
	}

	IEnumerator IE_Fly(int count, Vector3 targetPosition, Action onEnd)
	{
		GameObject[] items = new GameObject[count];
		Vector3[] starts = new Vector3[count];
		for (int i = 0; i < count; i++)
		{
			items[i] = NGUITools.AddChild(gameObject, flyItemPrefab);
			starts[i] = items[i].transform.position;
		}
		float time = 0f;
		while (time < flyTime)
		{
			time += Time.deltaTime;
			// With flyTime 0.6, a frame at 0.3 s puts each copy halfway. The last frame clamps t
			// to 1, so every copy reaches the target before it is destroyed.
			float t = Mathf.Clamp01(time / flyTime);
			for (int i = 0; i < count; i++)
			{
				items[i].transform.position = Vector3.Lerp(starts[i], targetPosition, t);
			}
			yield return null;
		}
		for (int i = 0; i < count; i++)
		{
			Destroy(items[i]);
		}
		if (onEnd != null)
		{
			onEnd();
		}
	}
}
