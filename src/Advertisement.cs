using System;
using UnityEngine;

/** The discount notice of an item being bought: what the discount saves and the time it has left; TimeUpEvent tells when it ends (the price goes back to normal). */
public class Advertisement : MonoBehaviour
{
	public UILabel lab_saving;
	public UILabel lab_time;

	public event Action TimeUpEvent;

	private ItemVO item;

	public void ShowAD(ItemVO itemData, int count)
	{
		item = itemData;
		bool show = itemData != null && itemData.AtDiscount();
		gameObject.SetActive(show);
		if (!show)
		{
			return;
		}
		lab_saving.text = ((itemData.GetPriceNormal() - itemData.GetPriceSale()) * count).ToString();
		lab_time.text = TowerMapTopBar.ComputeTimeString(itemData.GetDiscountDown());
	}

	void Update()
	{
		if (item == null)
		{
			return;
		}
		int left = item.GetDiscountDown();
		lab_time.text = TowerMapTopBar.ComputeTimeString(left);
		if (left <= 0)
		{
			item = null;
			gameObject.SetActive(false);
			if (TimeUpEvent != null)
			{
				TimeUpEvent();
			}
		}
	}
}
