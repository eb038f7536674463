/*
 * Builds a maxRows by maxColumns grid of StorageItem slots from a template. It also keeps
 * slotContentList, the ordered records the slots display. Slots report through OnDragIn, OnDragOut
 * and OnSwitched. Each of these calls OnItemChanged, which runs the OnStorageChanged hook, may
 * move the visible page and raises StorageUpdateHandler. When maxContent is positive the list can
 * hold more records than there are slots, and UpdatePage shows a window of it.
 * DragOutDetectHandler, DraggingHandler and CheckCanDragHandler let owners veto a removal, react
 * to a drag start or block dragging.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class StorageTable : MonoBehaviour {

    public GameObject slotRoot;
    public GameObject template;
    public int maxRows = 1;
    public int maxColumns = 4;
    public Vector3 TemplateScale=new Vector3(1,1,1);
    public int spacing = 128;//in pixel 
    /// <summary>
    /// -9999 means unset; InitSquads then uses spacing as the row gap.
    /// </summary>
    public int verticalSpace = -9999;//in pixel 
    public bool showItemSellPrice = false;
    public float yOffset = 0;
    public float xOffset = 0;
    /// <summary>
    /// With 0, InitSquads creates no content list. A positive value is the capacity HasEmpty checks
    /// and the range used for paging.
    /// </summary>
    public int maxContent = 0;
    public int moveRowCount = 1;
    public int pageTurningCount = 0;
    private int curPage = 0;
    private int onceMoveCount = 0;
    protected List<StorageItem> slotList = new List<StorageItem>();
    private int itemPage = 0;//highest page
    public bool checkItemCollider = true;
    /// <summary>
    /// Null unless maxContent is positive, the list is assigned through SlotContents, or
    /// ResetContent runs.
    /// </summary>
    private List<StorageItemVO> slotContentList = null;

    #region UDHandler

    public delegate bool DragOutDetecter(UIClicker item);

    public DragOutDetecter DragOutDetectHandler;

    #endregion

    #region DraggingHandle

    public delegate bool DraggingHandle(StorageItem item);

    public DraggingHandle DraggingHandler;

    public StorageItem.CheckCanDragHandler CheckCanDragHandler;

    #endregion

    #region EventHandler

    public event EventHandler<SimpleEventArgs> StorageUpdateHandler;
    public event EventHandler<SimpleEventArgs> DragOutHandler;

    #endregion

    #region property
    private int slotCount { get { return maxRows * maxColumns;}}
    public int dataCount { get { return slotContentList!=null?slotContentList.Count:0; } }
    public List<StorageItemVO> SlotContents { 
        set { slotContentList = value; } 
        get { return slotContentList; }
    }
    #endregion
    void Awake()
    {
        InitSquads();
    }


    /// <summary>
    /// Each gid is checked against every slot. Old highlights stay on, so call TurnOffHighLight
    /// first to replace a previous set.
    /// </summary>
    public void HighLight(List<int> cards)
    {
        foreach (int gid in cards)
        {
            foreach (StorageItem item in slotList)
            { 
                item.HighLight(gid);
            }
        }
    }
    #region Method

    public virtual int GetSlotCount() 
    {
		return slotCount;
	}

	public void TurnOffHighLight() 
    {
		foreach (StorageItem item in slotList) 
        {
			item.TurnOffHighLight();
		}
	}

	public void ResetAddSelectedState() 
    {
		foreach(StorageItem item in slotList) 
        {
			if (item!=null) 
            {
				item.SetAddSelectedState(false);
			}
		}
	}

    public bool HasEmpty()
    {
        // This requires a non-null content list.
        return slotContentList.Count < maxContent;
    }

    public virtual bool IsEmpty()
    {
        // A null list counts as not empty.
        return slotContentList != null ? (slotContentList.Count == 0) : false; ;
    }

    public StorageItem GetEmptySlot() 
    {//get first empty slot
        StorageItem storageItem = null;
        int idx = 0;
        int cnt = slotList.Count;
        while(idx<cnt)
        {
            storageItem = slotList[idx];
            if (storageItem != null && storageItem.data == null)
            {
                return storageItem;
            }
            idx++;
        }

        return null;
    }

    /// <summary>
    /// A slot marked as an add target wins; otherwise the first empty slot in grid order is
    /// returned.
    /// </summary>
    public StorageItem GetAvailableSlot() 
    {
        foreach (StorageItem item in slotList) 
        {
            if (item != null && item.isAddSelected)
                return item;
        }

        foreach (StorageItem item in slotList)
        {
            if (item != null && item.data==null)
                return item;
        }
        return null;
    }

    public StorageItem GetReplaceSlot() 
    {
        foreach (StorageItem item in slotList) 
        {
            if (item != null && item.isReplaceSelected)
                return item;
        }
        return null;
    }

    public void ResetReplaceSlotState() 
    {
        foreach (StorageItem item in slotList) 
        {
            if (item != null)
            {
                item.SetReplaceSelectedState(false);
            }
        }
    }

    public StorageItem GetSlot(int idx) 
    {
        // An index past the last slot gives null.
        return ((idx < slotList.Count) ? slotList[idx] : null);
    }

    public int GetFilledSlotNum() 
    {
        int filledItemNum = 0;
        foreach (StorageItem item in slotList) 
        {
            // Every slot is expected to be non-null here.
            filledItemNum += (item.data == null) ? 0 : 1;
        }
        return filledItemNum;
    }

    public List<T> GetStorageItems<T>()where T :StorageItemVO
    {
        // Records that are not of type T become null entries, so the count stays the same.
        return slotContentList!=null?slotContentList.ConvertAll(_vo=>_vo as T): null;        
    }

    public List<int> GetDeckItemGidList()
    {
        List<int> result = new List<int>();
        StorageItem storageItem;
        // With paging, gids come from the whole content list, including records not on screen.
        // Otherwise they come from filled slots in grid order.
        if (maxContent > 0)
        {
            for (int i = 0; i < slotContentList.Count; i++)
            {
                var gid = slotContentList[i].gid;
                result.Add(gid);
            }
        }
        else
        {
            for (int i = 0, j = slotList.Count; i < j; i++)
            {
                storageItem = slotList[i];
                if (storageItem.data != null)
                {
                    result.Add(storageItem.data.gid);
                }
            }
        }
        return result;        
    }

    public StorageItem PutIntoEmptySlot(StorageItemVO vo) 
    { //find empty slot to put item 
        StorageItem emptySlot = GetEmptySlot();
        if (emptySlot == null)
        {
            return null;
        }
        // The table's CheckCanDragHandler is added to the slot's own delegate before the slot is
        // filled.
        emptySlot.checkCanDragHandler += CheckCanDragHandler;
        emptySlot.DragIn(vo, null);
        return emptySlot;
    }

	/// <summary>
	/// This always returns true. A null vo just empties the slot.
	/// </summary>
	public bool PutIntoSlot(StorageItemVO vo, StorageItem slot) 
    {
		if (slot != null) 
        {
			slot.DragOut();
			if (vo != null) 
            {
				slot.DragIn(vo);
			}
		}
		return true;
    }

    public bool DragOutItem(StorageItemVO deckVO)
    {
        if (deckVO == null)
            return false;
        // The list index and the slot are found separately, each as the first record with a
        // matching gid.
        int index = slotContentList.FindIndex(_vo => _vo != null ? _vo.gid == deckVO.gid : false);
        StorageItem _slot = slotList.Find(_item => _item != null && _item.data != null ? _item.data.gid == deckVO.gid: false);
        if (_slot != null)
        {
            _slot.DragOut();
        }
        // This returns true only when the record was in the list; a matching slot is emptied
        // either way.
        if (index >= 0)
        {
            UpdateSlotContentList(index);
            return true;
        }
        return false;
    }

	/// <summary>
	/// Removes the record, redraws the current page from the list and then checks whether the page
	/// must move.
	/// </summary>
	private void UpdateSlotContentList(int dataIndex = 0) 
    {
        if (slotContentList != null && slotContentList.Count > dataIndex)
        {
            slotContentList.RemoveAt(dataIndex);
        }
        UpdateSlotList(dataIndex);
        CheckPageNeedMove();
    }

    private void UpdateSlotList(int slotIndex=0,int cotentIndex=0)
    {
        UpdatePage(curPage);
    }

	public void ShowStorageList(bool show) 
    {
		for (int i = 0, j = slotList.Count; i < j; i++) 
        {
			slotList[i].gameObject.SetActive(show);
		}		
	}

	public void ClearSlots()
    {
		for (int i = 0, j = slotList.Count; i < j; i++) 
        {
            slotList[i].Clear();
		}
        // ResetContent creates the list if it is null, so the list exists after this call even
        // with maxContent 0.
        ResetContent(); 
        OnItemChanged();
	}

    public bool SetStorageContent(DeckItemVO item)
    {
        if (HasEmpty())
        {
            // The first slot with no data, in grid order.
            int index = GetNextEmptySlotIndex();
            if (index < 0)
                return false;
            slotList[index].DragIn(item);
            return true;
        }
        return false;
    }


    #region PageHandler

    private void CheckPageNeedMove()
    {
        int movePage;
        if (CheckMovePage(out movePage))
        {
            UpdatePage(movePage);
        }
    }

    private int GetNextEmptySlotIndex()
    {
        for (int e = 0; e < slotList.Count; e++)
        {
            if (slotList[e].data == null)
            {
                return e;
            }
        }
        return -1;
    }

    private int maxPage
    {
        // Uses integer division. For example, maxContent 40 with 4 columns gives 10.
        get { return maxContent / maxColumns; }
    }

    //if false, already is in current page
    private bool CheckMovePage(out int page)
    {
        // The target page is dataCount / maxColumns; for example, 9 records in 4 columns give page
        // 2. It is rejected when it equals curPage, is 0, is 1 while on page 0, or when page plus
        // pageTurningCount exceeds maxPage. With maxPage 10 and pageTurningCount 1, page 2 moves
        // because 3 is at most 10.
        page = 0;
        if (pageTurningCount <= 0)
        {
            return false;
        }
        page = this.dataCount / maxColumns;
        if (curPage == page || page == 0 || (page == 1 && curPage == 0))
        {
            return false;
        }
        if (page < 0 || page + pageTurningCount > maxPage)
        {
            return false;
        }
        return true;
    }

    private int GetOnceMoveCount()
    {
        if (onceMoveCount == 0)
        {
            // Computed once and cached; later changes to moveRowCount or maxColumns are ignored.
            onceMoveCount = moveRowCount * maxColumns;
        }
        return onceMoveCount;
    }

    private void UpdatePage(int page)
    {
        curPage = page;
        // The first record shown is (page - pageTurningCount) * maxColumns when page is above
        // pageTurningCount, else 0. For example, page 3, pageTurningCount 1 and 4 columns start at
        // record 8. Slots past the end of the list get null, and the list must not be null.
        int gid = (page > pageTurningCount ? (page - pageTurningCount) * maxColumns : 0);
        gid = Mathf.Max(0, gid);
        StorageItemVO storageItemVO = null;
        for (int i = 0; i < slotList.Count; ++i)
        {
            storageItemVO = (gid < slotContentList.Count ? slotContentList[gid] : null);
            slotList[i].SetContent(storageItemVO,null);
            gid++;
        }
    }

    private void ResetContent()
    {
        if (slotContentList == null)
        {
            slotContentList = new List<StorageItemVO>();
        }
        else
        {
            slotContentList.Clear();
        }
        curPage = 0;
        itemPage = 0;
    }

    #endregion


    public void OnItemChanged()
    {
        OnStorageChanged();
        CheckPageNeedMove();
        NotifyUpdate();
    }
    public virtual void OnStorageChanged()
    {
    }

    public void OnDragOut(StorageItem slot, StorageItemVO vo)
    {
        // Handlers get a list holding the slot and the record. The content list is not changed
        // here.
        if (vo != null && slot != null)
        {
            if (DragOutHandler != null)
            {
                List<object> backupData = new List<object>();
                backupData.Add(slot);
                backupData.Add(vo);
                DragOutHandler(this, new SimpleEventArgs(backupData));
            }
        }
        OnItemChanged();
    }

    public void OnDragIn(StorageItem slot, StorageItemVO vo)
    {
        if (slotContentList != null)
        {
            // The record is appended to the end of the list, whatever slot it went into.
            slotContentList.Add(vo);
        }
        OnItemChanged();
    }

    public void OnSwitched(StorageItem slot, StorageItem slot2)
    {
        OnItemChanged();
    }

    public void SetDragEvent(System.Action<GameObject> onStartDragEventHandler, System.Action<GameObject> onFinishDragEventHandler) {
        foreach (StorageItem slot in slotList) {
            slot.onStartDragEventHandler += onStartDragEventHandler;
            slot.onFinishDragEventHandler += onFinishDragEventHandler;
        }
    }

    /// <summary>
    /// Slot x is xOffset + column * spacing and slot y is yOffset - row * verticalSpace. For
    /// example, with spacing 128 and no offsets, row 1, column 2 sits at (256, -128). The template
    /// must carry a StorageItem, and storage is set before SetContent(null) runs.
    /// </summary>
    protected void InitSquads() {
        if (template != null) {
            int idx;
            int i;
            if (verticalSpace == -9999) {
                verticalSpace = spacing;
            }
            for (i = 0; i < maxRows; i++) {
                for (idx = 0; idx < maxColumns; idx++) {
                    GameObject tmp1 = NGUITools.AddChild(slotRoot, template);
                    Transform tmp2 = tmp1.transform;
                    tmp2.localPosition = new Vector3(xOffset + ((float)idx * (float)spacing), yOffset - ((float)i * (float)verticalSpace), (float)0);
                    tmp2.localScale = Vector3.one;
                    tmp1.SetActive(true);
                    StorageItem tmp3 = tmp1.GetComponent<StorageItem>();
                    tmp3.storage = this;
                    tmp3.transform.localScale = TemplateScale;
                    tmp3.SetContent(null);
                    slotList.Add(tmp3);
                }
            }
            if (maxContent > 0) {
                slotContentList = new List<StorageItemVO>();
            }
        }
        if (slotRoot != null) {
            // Calls CheckParent on every child that has it; children without it are skipped.
            slotRoot.BroadcastMessage("CheckParent", SendMessageOptions.DontRequireReceiver);
        }

    }

    protected void NotifyUpdate()
    {
        if (StorageUpdateHandler != null)
        {
            StorageUpdateHandler(this, new SimpleEventArgs(null));
        }
    }

    #region GetData

    public int GetCurrentContentList()
    {
        return this.slotContentList != null ? this.slotContentList.Count : 0;
    }
    #endregion

    #endregion
}
