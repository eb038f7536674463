/*
 * Shows one page of up to 16 reward slots under a UITable and tracks which slot is selected. The
 * slots are built on first access to ItemList. SetContent fills them from a window of the reward
 * array that starts at an offset. Clicks go through OnItemClicked: the first click on a slot
 * selects it, and a second click on the same slot opens it. Either way, OnItemSelected gets the
 * slot and its data index, which is its child position plus the offset. SelectNextValidItem and
 * SelectItem select from code through the same click path.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class InventoryBackpackPage : MonoBehaviour
{
	public const int MAX_STACK_NUM_IN_PAGE = 16;

	public UITable		ItemsRoot;
	public CommonReward	ItemPrefab;
	public GameObject	Decoration;

	CommonReward		CurrentSelection = null;

	public ItemSelectedDelegate OnItemSelected;
	public delegate void ItemSelectedDelegate (CommonReward item, int itmeIndex, bool onlySelect = false);

	/// <summary>
	/// Data index of the first slot. It is added to child positions in OnItemClicked and subtracted
	/// in getCommonRewardAt.
	/// </summary>
	int					DataOffset = 0;
	public bool			onlySelect = false;

	/// <summary>
	/// Reading the property builds the slots on first use, so ClearItems and SetContent never see
	/// null. The setter replaces the array without destroying the old slots.
	/// </summary>
	public CommonReward[] ItemList
	{
		get
		{
			if (itemList == null)
			{
				InitItemList();
			}
			return itemList;
		}
		set
		{
			itemList = value;
		}
	}

	public void SetDecorationActive(bool bActive)
	{
		if (Decoration != null)
		{
			Decoration.SetActive(bActive);
		}
	}

	/// <summary>
	/// Clears the selection and blanks every slot, then fills the slots from the offset. For
	/// example, with 20 entries and offset 16, slots 0 to 3 show entries 16 to 19 and slots 4 to 15
	/// stay empty.
	/// </summary>
	public void SetContent(QuestRewardNewVO[] itemsVO, int offset, bool reposition = false)
	{
		CurrentSelection = null;
		ClearItems();

		DataOffset = offset;
		mItemsVO = itemsVO;

		for (int i = 0; i < MAX_STACK_NUM_IN_PAGE; i++)
		{
			if (itemsVO!= null && i + offset < itemsVO.Length){
				ItemList[i].SetContent((itemsVO[i+offset]));
			}
			else{
				ItemList[i].SetContent(null);
			}
		}

		if (reposition)
		{
			ItemsRoot.repositionNow = true;
		}
	}

	void ClearItems()
	{
		if (ItemList == null)
		{
			return;
		}

		Array.ForEach<CommonReward>(ItemList, 
			delegate (CommonReward item) {
				item.SetContent(null);
			});
	}

	/// <summary>
	/// Each slot is parented to the table at unit scale, starts empty and routes its clicks to
	/// OnItemClicked.
	/// </summary>
	public void InitItemList()
	{
		ItemList = new CommonReward[MAX_STACK_NUM_IN_PAGE];
		for (int i = 0; i < MAX_STACK_NUM_IN_PAGE; i++)
		{
			CommonReward item = GameObject.Instantiate(ItemPrefab) as CommonReward;
			item.gameObject.transform.parent = ItemsRoot.transform;
			item.gameObject.transform.localScale = Vector3.one;
			item.gameObject.transform.localPosition= new Vector3(0f, 0f, -1f);
			item.SetContentCustomly(null, false, false, true, false);
			item.gameObject.GetComponent<UIEventListener>().onClick = OnItemClicked;
			ItemList[i] = item;
		}

		ItemsRoot.repositionNow = true;
	}

	/// <summary>
	/// Adds a slot beyond the fixed array; it is not stored in ItemList. A subscription box whose
	/// param1 is 1 gets the red alert. Any other non-null entry has the alert turned off.
	/// </summary>
	public void AddItem(QuestRewardNewVO itemVO, bool reposition = false)
	{
		CommonReward item = GameObject.Instantiate(ItemPrefab) as CommonReward;
		item.gameObject.transform.parent = ItemsRoot.transform;
		item.gameObject.transform.localScale = Vector3.one;
		item.gameObject.transform.localPosition= new Vector3(0f, 0f, -1f);
		item.SetContentCustomly(itemVO, (itemVO != null), false, true, false);

		if (itemVO != null)
		{
			if (itemVO.extra != null && itemVO.extra.specialType == SpecialItemType.SubscriptionBox && itemVO.extra.param1 == 1)
			{
				item.gameObject.GetComponent<SubscriptionRewardNotifier>().setRedAlert(true);
			}
			else
			{
				item.gameObject.GetComponent<SubscriptionRewardNotifier>().setRedAlert(false);
			}
		}
		
		item.gameObject.GetComponent<UIEventListener>().onClick = OnItemClicked;
		
		if (reposition)
		{
			ItemsRoot.repositionNow = true;
		}
	}
	
	/// <summary>
	/// Clicks on empty slots are ignored. Clicking the current selection opens it; clicking another
	/// slot only moves the selection and clears openCardProfile on the old one.
	/// </summary>
	public void OnItemClicked(GameObject obj)
	{
		CommonReward itemSelected = obj.GetComponent<CommonReward>();
		if (itemSelected == null || itemSelected.IsEmpty())
		{
			return;
		}

		if (itemSelected == CurrentSelection)
		{
			itemSelected.openCardProfile = true;
			itemSelected.OnClick();
		}
		else
		{
			if (CurrentSelection != null)
			{
				CurrentSelection.openCardProfile = false;
			}
			CurrentSelection = itemSelected;
		}

		if (OnItemSelected != null)
		{
			// If the slot is not among the table's children, the index is -1 plus the offset.
			int itemIndex = FindItemInChildren(obj.gameObject) + DataOffset;
			OnItemSelected(itemSelected, itemIndex, onlySelect);
		}

		// onlySelect lasts one call: SelectNextValidItem sets it just before clicking, and it is
		// reset here so later user clicks report false.
		onlySelect = false;
	}

	/// <summary>
	/// Maps a data index back to a child. For example, with offset 16, index 18 gives child 2.
	/// Indices outside the page give null.
	/// </summary>
	public CommonReward getCommonRewardAt(int index) {
		int _index = index - DataOffset;
		if (_index >= 0 && _index < ItemsRoot.transform.childCount) { 
			return ItemsRoot.transform.GetChild(_index).GetComponent<CommonReward> ();
		}
		return null;
	}

	int FindItemInChildren(GameObject item)
	{
		if (item == null)
		{
			return -1;
		}

		List<Transform> children = ItemsRoot.children;
		for (int i = 0; i < children.Count; i++)
		{
			if (item == children[i].gameObject)
			{
				return i;
			}
		}
		return -1;
	}

	/// <summary>
	/// Walks the children from last to first when bLaterFirst is set, otherwise from first to last.
	/// It keeps the most recent non-empty slot that is not the current one. On reaching the current
	/// slot, it stops if a candidate already exists. Otherwise it takes the next candidate after
	/// it. For example, with five filled slots and slot 2 current, bLaterFirst selects slot 3. With
	/// no current item, it takes the first filled slot in walk order. It returns false when there
	/// is no data or no candidate.
	/// </summary>
	public bool SelectNextValidItem(CommonReward crtSelectedItem , bool bLaterFirst = true)
	{
		// invalid data
		if (mItemsVO == null || mItemsVO.Length < 1){
			return false;
		}

		List<Transform> children = ItemsRoot.children;

		CommonReward item;
		CommonReward itemToSel_1 = null;
		bool isSelFound = false;
		int sT, eI, inc;
		if(bLaterFirst){ sT = children.Count - 1; eI = -1; inc = -1; }
		else { sT = 0; eI = children.Count; inc = 1;}
		
		for(int i = sT; i != eI; i += inc)
		{
			Transform child = children[i];
			item = child.GetComponent<CommonReward>();
			if (crtSelectedItem == item || crtSelectedItem == null)
			{
				if(itemToSel_1 != null) break;
				isSelFound = true;
			}
			if(item != null && !item.IsEmpty() && item != crtSelectedItem)
			{
				itemToSel_1 = item;
				if(isSelFound) break;
			}
		}

		if (itemToSel_1 != null)
		{
			this.onlySelect = true;
			OnItemClicked(itemToSel_1.gameObject);
			return true;
		}
		return false;
	}

	/// <summary>
	/// Returns the first slot holding a card with the given id. cardindex is its position among the
	/// CommonReward components, without the page offset. cardindex is left unchanged when nothing
	/// matches.
	/// </summary>
	public CommonReward SelectItem(int cardid, ref int cardindex)
	{
		CommonReward[] items = ItemsRoot.transform.GetComponentsInChildren<CommonReward>();
		for (int i = 0; i < items.Length; ++i) {
			if (items[i] != null && items[i].Data != null && items[i].Data.card != null && items[i].Data.card.id == cardid) {
				cardindex = i;
				return items[i];
			}
		}
		return null;
	}

	public void SelectItem(QuestRewardNewVO data)
	{
		List<Transform> children = ItemsRoot.children;
		foreach(Transform child in children) {
			CommonReward item = child.GetComponent<CommonReward>();
			if(item != null && item.Data == data) {
				// Clicking the slot that is already selected would open it, so that case returns
				// without a click.
				if (CurrentSelection == item) return;
				OnItemClicked(item.gameObject);
			}
		}
	}

	public CommonReward SelectedItem
	{
		get
		{
			return CurrentSelection;
		}
		set
		{
			CurrentSelection = value;
		}
	}

	QuestRewardNewVO[]		mItemsVO;
	CommonReward[] 			itemList;
}
