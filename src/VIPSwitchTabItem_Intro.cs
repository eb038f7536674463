/*
 * Drives the intro tab of the VIP window: a vertical list of ten intro entries, a detail area that
 * changes with the chosen entry, and scripted scrolling of that list. SetContent builds or reuses
 * the entries, attaches weekly gift packs to entries 1 through 9, and focuses the player's VIP
 * level. OnSelectItem then swaps the banner, title, benefits table and gift row for the chosen
 * entry. FocusOnListItem and startScroll raise a screen mask while the list moves, and
 * FocusOnListItemEnd or the end of fteScrollToEnd lowers it, so any new scroll path must also
 * clear the mask.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;


public class VIPSwitchTabItem_Intro : SwitchTabItem
{
	private const int MAX_VIP_LV = 9;

	private const int BENEFITS_RULES_ITEMS = 1;
	
	public UISprite TabBGSprite;
	
	public GameObject ContentRoot;
	
	public UIDraggablePanel ContentDragPanel;
	
	public GameObject InfoRoot;
	
	public UITable ListRootTable;
	
	public GameObject ListItemPrefab;
	
	public UILabel Details;
	
	public UILabel RewardIntro;
	
	/// <summary>
	/// Entry whose detail is on screen; OnSelectItem deselects it before switching and ignores a
	/// repeat selection of it.
	/// </summary>
	private VIPIntroItem CurrentSelectedItem;
	
	/// <summary>
	/// The ten list entries, created in SetContent and destroyed in Release.
	/// </summary>
	private VIPIntroItem[] Items;
	
	public OTA_UITexture WeeklyGiftImg;
	
	public UILabel WeeklyGiftTitle;
	
	public TweenPosition ScrollTitleAnim;
	
	public GameObject ContentTitleObj;
	
	public CollapsibleTable BenefitMiniTable;
	
	public UILabel BenefitMiniTableTitle;
	
	public UIDraggablePanel dragPanel;
	
	public UILabel GiftIntroText;
	
	public GameObject GiftItemContainer;
	
	/// <summary>
	/// Fixed pool of reward slots; UpdateGiftItems fills at most this many and hides the rest.
	/// </summary>
	public List<CommonReward> WeeklyGiftItems;
	
	public GameObject ExpandBenefitsButton;
	
	public UIScrollBar ContentScrollBar;
	
	/// <summary>
	/// Height computed by startScroll at which fteScrollToEnd stops moving the list.
	/// </summary>
	private float dragPanelMaxY;
	
	/// <summary>
	/// The tab background grows from 45 to 64 units high when selected.
	/// </summary>
	private static Vector3 SelectedScale = new Vector3(160f, 64f, 1f);
	
	private static Vector3 UnselectedScale = new Vector3(160f, 45f, 1f);
	
	/// <summary>
	/// Selecting shows the info root, switches to the pressed sprite and larger scale, and asks the
	/// VIP proxy for the intro list; deselecting hides the content root and restores the normal
	/// look, and only SetContent shows the content root again.
	/// </summary>
	public override void OnSelected(bool bSelected)
	{
		base.OnSelected(bSelected);
		
		if (bSelected)
		{
			InfoRoot.SetActive(true);
			
			//设置选中图片和数组的缩放
			TabBGSprite.spriteName = "guild_tab_pressed";
			TabBGSprite.gameObject.transform.localScale = SelectedScale;
			
			VIPProxy proxy = ApplicationFacade.Instance.RetrieveProxy("VIPProxy") as VIPProxy;

			//展示当前vip特权
			proxy.GetVIPIntrosList();
		}
		else
		{
			ContentRoot.SetActive(false);
			
			TabBGSprite.spriteName = "button_nest_yellow";
			TabBGSprite.gameObject.transform.localScale = UnselectedScale;
		}
	}
	
	/// <summary>
	/// Clears any leftover spring and mask first, then masks the screen and computes the stop
	/// height as panel y minus 310 plus the scaled content height; at y 0 with content 800 high at
	/// scale 1 the list stops once y reaches 490.
	/// </summary>
	public void startScroll()
	{
		FocusOnListItemEnd();
		MainContainer.ShowScreenMask(true, false, false, null, null, 0f);
		dragPanelMaxY = dragPanel.transform.localPosition.y - 310f + (NGUIMath.CalculateRelativeWidgetBounds(dragPanel.transform).size.y * dragPanel.transform.localScale.y);
		StartCoroutine(fteScrollToEnd());
	}
	
	
	/// <summary>
	/// Moves the list up 30 units every 0.05 s until the stop height is reached, capped at 200
	/// steps (about 10 s), then selects the last entry, waits 1 s, sends the next tutorial command
	/// and lifts the mask 0.1 s later.
	/// </summary>
	IEnumerator fteScrollToEnd()
	{
		int num = 0;
		while (num < 200)
		{
			if (dragPanel.transform.localPosition.y >= dragPanelMaxY)
			{
				break;
			}
			yield return new WaitForSeconds(0.05f);
			dragPanel.MoveRelative(Vector3.up * 30f);
			num++;
		}
		Items[Items.Length - 1].OnSelected(true);
		yield return new WaitForSeconds(1f);
		ApplicationFacade.Instance.SendNotification("fte_command_msg", "fte_command_vip_start2");
		yield return new WaitForSeconds(0.1f);
		MainContainer.ShowScreenMask(false, false, false, null, null, 0.6f);
	}
	
	/// <summary>
	/// Focuses the entry after the player's VIP level: 0 or below goes to entry 1, 1 to 8 go one
	/// higher, 9 and above stay on entry 9; level 4 focuses entry 5.
	/// </summary>
	public void SelectNextItem()
	{
		PlayerInfo playerInfo = PlayerInfoProxy.GetPlayerInfo();
		int vIPLV = playerInfo.VIPLV;
		if (vIPLV <= 0)
		{
			vIPLV = 1;
		}
		else if (vIPLV >= 9)
		{
			vIPLV = 9;
		}
		else
		{
			vIPLV++;
		}
		FocusOnListItem(vIPLV);
	}
	
	/// <summary>
	/// Re-selecting the entry already shown does nothing, so the detail area is rebuilt only on a
	/// real change.
	/// </summary>
	public void OnSelectItem(VIPIntroItem item)
	{
		if (item != CurrentSelectedItem)
		{
			if (CurrentSelectedItem != null)
			{
				CurrentSelectedItem.OnSelected(false);
			}
			CurrentSelectedItem = item;
			Details.text = item.Description;
			string text = string.Empty;
			if (item.ItemType == VIPIntroItem.EItemType.Type_Rule)
			{
				ShowBenefitMiniWindow(false);
				WeeklyGiftImg.gameObject.SetActive(true);
				WeeklyGiftImg.SetMiscRes("vip_weekly_gift_bg_rules", false, AssetPoolId.DEFAULT, true, null);
				text = DataStr.getString("vip.gift.title.rules");
				WeeklyGiftTitle.text = text;
				ContentTitleObj.SetActive(true);
				ExpandBenefitsButton.SetActive(true);
			}
			else if (item.ItemType == VIPIntroItem.EItemType.Type_VIP)
			{
				ShowBenefitMiniWindow(false);
				WeeklyGiftImg.gameObject.SetActive(true);
				// The banner and title are both keyed by the entry's VIP level.
				WeeklyGiftImg.SetMiscRes("vip_weekly_gift_bg_" + item.VIPLV, true, AssetPoolId.DEFAULT, true, null);
				text = DataStr.getString("vip.gift.title.level" + item.VIPLV);
				WeeklyGiftTitle.text = text;
				ContentTitleObj.SetActive(true);
				ExpandBenefitsButton.SetActive(false);
			}
			else
			{
				// Any other type hides the banner and title block and shows the benefits button;
				// only the benefit type also builds the benefits table, though its title is set in
				// every such case.
				if (item.ItemType == VIPIntroItem.EItemType.Type_Benefit)
				{
					ShowBenefitMiniWindow(true);
				}
				WeeklyGiftImg.gameObject.SetActive(false);				
				ContentTitleObj.SetActive(false);
				ExpandBenefitsButton.SetActive(true);
				BenefitMiniTableTitle.text = DataStr.getString("vip.gift.title.benefits");
			}
			// The title goes back to x = -250 on each change so a scrolling title restarts from
			// the same place.
			Vector3 localPosition = WeeklyGiftTitle.gameObject.transform.localPosition;
			localPosition.x = -250f;
			WeeklyGiftTitle.gameObject.transform.localPosition = localPosition;
			if (!string.IsNullOrEmpty(text))
			{
				// Only titles of 40 or more characters scroll; shorter ones keep the animation
				// off.
				ScrollTitleAnim.enabled = text.Length >= 40;
				if (ScrollTitleAnim.enabled)
				{
					ScrollTitleAnim.Reset();
				}
			}
			// Details moves up 115 when the gift row goes from shown to hidden and down 115 on the
			// reverse, only when the state changes, so the container's active flag must stay in
			// step with this offset; toggling it elsewhere would leave Details misplaced.
			if (item.giftData == null)
			{
				if (GiftItemContainer.activeSelf)
				{
					Details.transform.localPosition += new Vector3(0f, 115f, 0f);
				}
				GiftIntroText.gameObject.SetActive(false);
				GiftItemContainer.SetActive(false);
			}
			else
			{
				if (!GiftItemContainer.activeSelf)
				{
					Details.transform.localPosition += new Vector3(0f, -115f, 0f);
				}
				GiftIntroText.gameObject.SetActive(true);
				GiftIntroText.text = DataStr.getString("vip.intro.title.weeklyGiftIntro");
				GiftItemContainer.SetActive(true);
				UpdateGiftItems(item.giftData);
			}
			ContentDragPanel.ResetPosition();
			// The scroll bar is put back to the top through a deferred FPSDisplay.SetTimeout call
			// after the content position reset.
			FPSDisplay.SetTimeout(200, delegate
			{
				ContentScrollBar.scrollValue = 0f;
			});
		}
	}
	
	/// <summary>
	/// Centers the rewards 85 units apart around x = 0, the first at -(n-1)*85/2; three rewards
	/// land at -85, 0 and 85. Rewards beyond the slot count are dropped, unused slots are hidden,
	/// and a null pack hides every slot.
	/// </summary>
	private void UpdateGiftItems(VIPGiftPackData giftData)
	{
		int num = 0;
		if (giftData == null || giftData.Items == null)
		{
			num = 0;
		}
		else
		{
			num = giftData.Items.Length;
		}
		float num2 = 85f;
		float num3 = (float)(num - 1) * num2 / -2f;
		for (int i = 0; i < num; i++)
		{
			if (i >= WeeklyGiftItems.Count)
			{
				break;
			}
			WeeklyGiftItems[i].SetContent(giftData.Items[i]);
			WeeklyGiftItems[i].transform.localPosition = new Vector3(num3 + (float)i * num2, 0f, 0f);
		}
		for (int j = 0; j < WeeklyGiftItems.Count; j++)
		{
			WeeklyGiftItems[j].gameObject.SetActive(j < num);
		}
	}
	
	/// <summary>
	/// Builds a table from the benefits config grid: one record per row and one field per column of
	/// row 0, first column 140 wide and the rest 60, with row 0 and column 0 held fixed. Every row
	/// must have at least as many columns as row 0, and the grid needs at least one row.
	/// </summary>
	private void ShowBenefitMiniWindow(bool bShow)
	{
		if (bShow)
		{
			GDSProxy gDSProxy = ApplicationFacade.Instance.RetrieveProxy("gds_proxy") as GDSProxy;
			string[][] vIPBenefitsConfig = gDSProxy.gdsVO.VIPBenefitsConfig;
			CollapsibleTableConfiguration collapsibleTableConfiguration = new CollapsibleTableConfiguration();
			collapsibleTableConfiguration.RecordsNum = vIPBenefitsConfig.Length;
			collapsibleTableConfiguration.FieldsNumOfRecord = vIPBenefitsConfig[0].Length;
			collapsibleTableConfiguration.ConstantFieldsNum = 1;
			collapsibleTableConfiguration.ConstantRowNum = 1;
			collapsibleTableConfiguration.RowHeight = 50f;
			collapsibleTableConfiguration.CellWidth = new float[collapsibleTableConfiguration.FieldsNumOfRecord];
			collapsibleTableConfiguration.CellWidth[0] = 140f;
			for (int i = 1; i < collapsibleTableConfiguration.CellWidth.Length; i++)
			{
				collapsibleTableConfiguration.CellWidth[i] = 60f;
			}
			collapsibleTableConfiguration.Padding = new Vector2(1f, 2f);
			// Cells are stored row by row, so cell (j, k) sits at j * FieldsNumOfRecord + k, which
			// num tracks.
			collapsibleTableConfiguration.FieldsConfigurations = new FieldCellConfiguration[collapsibleTableConfiguration.FieldsNumOfRecord * collapsibleTableConfiguration.RecordsNum];
			int num = 0;
			for (int j = 0; j < collapsibleTableConfiguration.RecordsNum; j++)
			{
				for (int k = 0; k < collapsibleTableConfiguration.FieldsNumOfRecord; k++)
				{
					collapsibleTableConfiguration.FieldsConfigurations[num] = new FieldCellConfiguration();
					// KEY_ cells are localized through DataStr, IMG_ cells become sprite names,
					// and anything else is shown as raw text.
					if (vIPBenefitsConfig[j][k].StartsWith("KEY_"))
					{
						string text = vIPBenefitsConfig[j][k].Substring("KEY_".Length);
						collapsibleTableConfiguration.FieldsConfigurations[num].Type = ERecordFieldCellContentType.ContentType_Text;
						collapsibleTableConfiguration.FieldsConfigurations[num].TextKeyOrSpriteName = DataStr.getString(text);
					}
					else if (vIPBenefitsConfig[j][k].StartsWith("IMG_"))
					{
						string text2 = vIPBenefitsConfig[j][k].Substring("IMG_".Length);
						collapsibleTableConfiguration.FieldsConfigurations[num].Type = ERecordFieldCellContentType.ContentType_Sprite;
						collapsibleTableConfiguration.FieldsConfigurations[num].TextKeyOrSpriteName = text2;
					}
					else
					{
						collapsibleTableConfiguration.FieldsConfigurations[num].Type = ERecordFieldCellContentType.ContentType_Text;
						collapsibleTableConfiguration.FieldsConfigurations[num].TextKeyOrSpriteName = vIPBenefitsConfig[j][k];
					}
					// The header row gets its own background and 50x40 sprites; other rows get the
					// wood background and 30x30 sprites.
					if (j < collapsibleTableConfiguration.ConstantRowNum)
					{
						collapsibleTableConfiguration.FieldsConfigurations[num].BGSpriteName = "guild_scrollview_item_bg";
						if (collapsibleTableConfiguration.FieldsConfigurations[num].Type == ERecordFieldCellContentType.ContentType_Sprite)
						{
							collapsibleTableConfiguration.FieldsConfigurations[num].SpriteSize = new Vector2(50f, 40f);
						}
					}
					else
					{
						collapsibleTableConfiguration.FieldsConfigurations[num].BGSpriteName = "common_bg_text_wood";
						if (collapsibleTableConfiguration.FieldsConfigurations[num].Type == ERecordFieldCellContentType.ContentType_Sprite)
						{
							collapsibleTableConfiguration.FieldsConfigurations[num].SpriteSize = new Vector2(30f, 30f);
						}
					}
					num++;
				}
			}
			BenefitMiniTable.gameObject.SetActive(true);
			BenefitMiniTable.SetContent(collapsibleTableConfiguration);
		}
		else
		{
			BenefitMiniTable.gameObject.SetActive(false);
		}
	}
	
	/// <summary>
	/// Entries are reused when at least ten already exist; otherwise the old ones are destroyed and
	/// ten are created from the prefab under the list table.
	/// </summary>
	public override void SetContent(object content)
	{
		VIPIntroVO v = content as VIPIntroVO;
		ContentRoot.SetActive(true);
		
		int num = 10 ;
		if (Items != null && Items.Length < num)
		{
			Release();
		}
		
		if (Items == null)
		{
			Items = new VIPIntroItem[num];
		}
		for (int i = 0; i < num; i++)
		{
			if (Items[i] == null)
			{
				GameObject gameObject = UnityEngine.Object.Instantiate(ListItemPrefab) as GameObject;
				Items[i] = gameObject.GetComponent<VIPIntroItem>();
				gameObject.transform.parent = ListRootTable.gameObject.transform;
				gameObject.transform.localScale = Vector3.one;
				gameObject.transform.localPosition = Vector3.zero;
			}
			// i - 1 + 1 equals i, so each entry receives its own index.
			Items[i].SetContent(this, i - 1 + 1);
		}
		
		// Entry 0 gets no pack and entry i gets pack i - 1, so pack 0 goes on entry 1; reused
		// entries past the pack count keep the giftData they already had.
		for (int i = 1; i < num; i++)
		{
			int num2 = i - 1;
			if (v != null && v.WeeklyPacks != null && num2 < v.WeeklyPacks.Packs.Length)
			{
				Items[i].giftData = v.WeeklyPacks.Packs[num2];
			}
		}
		ListRootTable.repositionNow = true;
		PlayerInfo playerInfo = PlayerInfoProxy.GetPlayerInfo();
		int vIPLV = playerInfo.VIPLV;
		// Negative levels clamp to 0; levels above 9 fall outside the list, and FocusOnListItem
		// then does nothing.
		if (vIPLV < 0)
		{
			vIPLV = 0;
		}
		FocusOnListItem(vIPLV);
		if (v != null)
		{
			// The gift tab highlight follows the CanClaimGift flag of the intro data.
			VIPSwitchTabsContainer vIPSwitchTabsContainer = (VIPSwitchTabsContainer)TabsContainer;
			if (vIPSwitchTabsContainer != null)
			{
				vIPSwitchTabsContainer.HighlightGift(v.CanClaimGift);
			}
		}
		ContentDragPanel.ResetPosition();
	}
	
	/// <summary>
	/// Destroys each entry's GameObject and drops the array, so the next SetContent rebuilds the
	/// list.
	/// </summary>
	public override void Release()
	{
		if (Items != null)
		{
			for (int i = 0; i < Items.Length; i++)
			{
				UnityEngine.Object.Destroy(Items[i].gameObject);
				Items[i] = null;
			}
			Items = null;
		}
	}
	
	private void OnExpandBenefitTable()
	{
		ApplicationFacade.Instance.SendNotification("module_vip_privilege");
	}
	
	/// <summary>
	/// Moves the panel at once so entry itemIdx sits at y = idx * 72 - 295 (idx 3 gives -79),
	/// shifting the clip range by the opposite amount so the visible area stays in place, then
	/// selects the entry.
	/// </summary>
	private void FocusOnListItem1 (int itemIdx)
	{
		if (itemIdx >= 0 && itemIdx < Items.Length)
		{
			float num = -295f;
			float num2 = (float)(itemIdx * 72) + num;
			Vector3 localPosition = dragPanel.transform.localPosition;
			float num3 = num2 - localPosition.y;
			localPosition.y = num2;
			dragPanel.transform.localPosition = localPosition;
			Vector4 clipRange = dragPanel.panel.clipRange;
			clipRange.y -= num3;
			dragPanel.panel.clipRange = clipRange;
			Items[itemIdx].OnSelected(true);
		}
	}

	/// <summary>
	/// Springs the list so the offset is the entry's center (idx * 80 + 40) minus 155, clamped to
	/// the ends; with ten entries, idx 1 (center 120) gives 0, idx 5 gives 285, and idx 9 (center
	/// 760, past 645) gives 800 - 310 = 490.
	/// </summary>
	public void FocusOnListItem(int itemIdx)
	{
		if (itemIdx >= 0 && itemIdx < Items.Length)
		{
			MainContainer.ShowScreenMask(true, false, false, null, null, 0f);
			float num = 0.0f ;
			float num2 = 80f;
			float num3 = (float)itemIdx * num2 + num2 / 2f;
			float num4 = 155f;

			if (num3 <= num4)
			{
				num = 0f;
			}
			else if (num3 >= Items.Length * num2 - num4)
			{
				num = Items.Length * num2 - num4 * 2f;
			}
			else
			{
				num = num3 - num4;
			}

			// The offset is applied from the reset position, so it is absolute rather than added
			// to the current scroll.
			dragPanel.ResetPosition();

			Vector3 localPosition = dragPanel.transform.localPosition;

			localPosition.y += num;
			// The mask raised above is lowered when the spring finishes through
			// FocusOnListItemEnd, while the entry is selected at once, before the motion ends.
			SpringPanel.Begin(dragPanel.gameObject, localPosition, 13f).onFinished = FocusOnListItemEnd;
			Items[itemIdx].OnSelected(true);
		}
	}
	
	
	/// <summary>
	/// Disables the spring so it stops pulling the panel, then lowers the screen mask.
	/// </summary>
	private void FocusOnListItemEnd()
	{
		SpringPanel component = dragPanel.GetComponent<SpringPanel>();
		if (component != null)
		{
			component.enabled = false;
		}
		MainContainer.ShowScreenMask(false, false, false, null, null, 0.6f);
	}
}
