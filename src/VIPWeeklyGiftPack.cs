/*
 * Renders one weekly gift pack: a title that depends on whether the player's VIP level reaches the
 * pack level, a claimed mark, a level icon and four reward slots laid out by a table.
 */
using UnityEngine;
using System;

public class VIPWeeklyGiftPack : MonoBehaviour
{
	private const int MAX_ITEMS = 4;
	
	public UILabel TitleLabel;

	public UISprite VIPIconForLVs ;
	
	public GameObject SelectedMark;
	
	public UITable ItemsRoot;
	
	public GameObject ItemsPrefab;
	
	private int MyLevel;
	
	void Start()
	{

	}
	
	void Update()
	{

	}
	
	public void SetContent(int playerVIPLV, int LV, QuestRewardNewVO[] items, bool bClaimed, string VIPIconName = "")
	{
		if (playerVIPLV < LV)
		{
			TitleLabel.text = DataStr.getString("vip.gift.text.requiredlevel", LV);
		}
		else
		{
			TitleLabel.text = DataStr.getString("vip.gift.text.level", LV);
		}
		SelectedMark.SetActive(bClaimed);
		MyLevel = LV;
		// Level icons are zero-padded to two digits: level 3 uses vip_lv_03 and level 12 uses
		// vip_lv_12.
		VIPIconForLVs.spriteName = LV >= 10 ? "vip_lv_" + LV : "vip_lv_0" + LV;

		int num = 0;
		if (items != null)
		{
			num = items.Length;
			// With a non-null items array four slots are always created, filled from items first
			// and left empty after, so items past the fourth are not shown; a null array creates
			// no slots.
			for (int i = 0; i < 4; i++)
			{
				GameObject gameObject = UnityEngine.Object.Instantiate(ItemsPrefab) as GameObject;
				// Slots get a drag-contents component so dragging over them scrolls the enclosing
				// panel, and any pages clicker is disabled.
				gameObject.AddComponent<UIDragPanelContents>();
				gameObject.transform.parent = ItemsRoot.gameObject.transform;
				gameObject.transform.localPosition = Vector3.zero;
				gameObject.transform.localScale = Vector3.one;
				CommonReward component = gameObject.GetComponent<CommonReward>();
				if (i < num)
				{
					component.SetContentCustomly(items[i], true, false, true, false);
					// Only card rewards get a click handler, which opens their profile.
					if (component.IsCard())
					{
						component.openCardProfile = true;
						UIEventListener.Get(gameObject).onClick = OnGiftItemClick;
					}
				}
				else
				{
					component.SetContentCustomly(null, false, false, true, false);
				}
				UIDraggablePagesClicker component2 = gameObject.GetComponent<UIDraggablePagesClicker>();
				if (component2 != null)
				{
					component2.enabled = false;
				}
			}
		}
		ItemsRoot.repositionNow = true;
	}
	
	public void OnClaimed(int playerLV)
	{
		// The pack is marked only when the player's level reaches its level.
		if (playerLV >= MyLevel)
		{
			SelectedMark.SetActive(true);
		}
	}
	
	private void OnGiftItemClick(GameObject obj)
	{
		CommonReward component = obj.GetComponent<CommonReward>();
		if (component != null && component.IsCard())
		{
			MainContainer.ShowScreenMask(false, false, false, null, null, 0.6f);
			component.OnClick();
		}
	}
}
