/*
 * Fills the fixed prize slots from the exchange items in order and hides the slots past the item
 * count; a null array hides every slot.
 */
using UnityEngine;

/// <summary>
/// 老虎机可兑换的奖品展示
/// </summary>
public class PrizeController : MonoBehaviour
{
	public CommonReward[] prizeItems;

	public void SetPrizeItemContent(ExchangeItemVO[] items, bool hasNumber)
	{
		int count = items != null ? items.Length : 0;
		for (int i = 0; i < prizeItems.Length; i++)
		{
			prizeItems[i].gameObject.SetActive(i < count);
			if (i < count)
			{
				prizeItems[i].SetContentCustomly(items[i].reward, hasNumber);
			}
		}
	}
}
