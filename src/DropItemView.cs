/*
 * Shows one reward in a drop slot, and hides the slot when there is none.
 */
using UnityEngine;

/// <summary>
/// 掉落物品格子: 显示一个奖励, 无奖励时隐藏
/// </summary>
public class DropItemView : MonoBehaviour
{
	public CommonReward reward;

	public void SetContent(RewardBaseVO vo)
	{
		gameObject.SetActive(vo != null);
		if (vo != null)
		{
			reward.SetItem(vo);
		}
	}
}
