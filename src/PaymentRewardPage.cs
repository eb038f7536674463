/*
 * Shows one page of at most MAX_COUNT reward cells. SetContent reuses existing CommonSimpleItem
 * cells or instantiates missing ones under tableRoot. It fills them from vo starting at startIdx
 * and blanks unused cells with NoContent. PaymentRewardView passes pageIdx * MAX_COUNT as the
 * start.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class PaymentRewardPage : MonoBehaviour {
	public const int MAX_COUNT = 4;
	public UITable tableRoot;
	public CommonSimpleItem prefabItem;
	
	List<CommonSimpleItem> itemList = new List<CommonSimpleItem>();
	public void SetContent(OfferRewardItem[] vo, int startIdx)
	{
		// Alignment depends on the whole array: with more than four rewards, every page is
		// left-aligned and shifted -156.
		tableRoot.HorizontalAlign = (vo.Length > MAX_COUNT ? UITable.EHorizontalAlign.Left : UITable.EHorizontalAlign.Center);
		tableRoot.transform.localPosition = new Vector3((vo.Length > MAX_COUNT ? -156 : 0), 0);
		
		for (int i = 0; i < MAX_COUNT; i ++)
		{
			CommonSimpleItem item = null;
			if (i < itemList.Count)
			{
				item = itemList[i];
			}
			else
			{
				item = UnityEngine.Object.Instantiate(prefabItem) as CommonSimpleItem;
				item.transform.parent = tableRoot.transform;
				item.transform.localPosition = Vector3.zero;
				item.transform.localRotation = Quaternion.identity;
				item.transform.localScale = Vector3.one;
				
				itemList.Add(item);
			}
			// With 6 rewards and startIdx 4, cells 0 and 1 show vo[4] and vo[5], and cells 2 and 3
			// get NoContent.
			if (vo != null && (startIdx + i) < vo.Length)
			{
				OfferRewardItem content = vo[startIdx + i];
				item.SetContent(content.ItemType, content.ItemId, content.count);
			}
			else
			{
				item.NoContent();
			}
			tableRoot.repositionNow = true;
		}
	}
}
