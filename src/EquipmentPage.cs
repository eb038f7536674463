/*
 * Shows a sorted equipment list as swipeable pages, one grid table per page. Awake sets up the
 * shared StorageTable prototype from the inspector values. SetContent stores and sorts the data,
 * works out the page count and passes its page callbacks to UIDraggablePages. The pager then calls
 * CreatePageView to clone a table for each page and SetPageContent to fill it. While an item is
 * being dragged, paging is switched off, and drag-out checks and events are passed on only during
 * that time; clicking a filled slot highlights it and opens EquipmentPreview.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using PrideRo;

public class EquipmentPage : MonoBehaviour
{
	//遍历容器
	public UIDraggablePages pages;
	// 页面panel，用于计算页面大小
	public UIPanel panel;
	public int rowCount = 6; //一共几行
	public int colCount = 4; //一共几列
	public int xSpace = 80; 
	public int ySpace = 80;
	// 上下偏移
	public float yOffset= 200f;
	// 左右偏移
	public float xOffset = -50f;
	public List<StorageTable> pageList;
	public bool enableDrag;
	//装备cell
	public StorageItem itemPrefab;
	private StorageItem itemTemplate;
	public StorageTable storageTable;
	//所有页数
	private int pageCount;
	//当前页索引
	private int currentPage;
	
	//排序
	public SortSelector sortSelector;
	/// <summary>
	/// Default secondary keys are star, then level. SetContent always puts class and priorityPart
	/// in front of these.
	/// </summary>
	private PlayersEquipmentsVO.EquipmentSortKey[] currentKeys = new PlayersEquipmentsVO.EquipmentSortKey[] { PlayersEquipmentsVO.EquipmentSortKey.ESK_Star, PlayersEquipmentsVO.EquipmentSortKey.ESK_Level };
	/// <summary>
	/// Stays ESK_Null until a sort option is picked, yet it is still inserted as the second key in
	/// SetContent.
	/// </summary>
	private PlayersEquipmentsVO.EquipmentSortKey priorityPart = PlayersEquipmentsVO.EquipmentSortKey.ESK_Null;
	private bool isAsc = true;

	public StorageTable.DragOutDetecter DragOutDetectHandler;
	// 判断cell是否可拖动
	public StorageItem.CheckCanDragHandler CheckCanDragHandler;
	public event System.EventHandler<SimpleEventArgs> DragOutHandler;
	
	//装备数据
	private List<EquipmentData> data; //装备数据

	/// <summary>
	/// Builds a hidden item template and copies the grid settings into storageTable. CreatePageView
	/// clones storageTable for each page, so these settings must be in place before any page is
	/// created.
	/// </summary>
	void Awake()
	{
		//StorageItem模板
		this.itemTemplate = PrideRo.Utils.AddChild<StorageItem>(this.transform, this.itemPrefab);
		this.itemTemplate.gameObject.SetActive(false);
		this.itemTemplate.enableDrag = this.enableDrag;
		this.itemTemplate.enableScroll = true;
		//StorageTable模板
		this.storageTable.template = this.itemTemplate.gameObject;
		this.storageTable.maxRows = this.rowCount;
		this.storageTable.maxColumns = this.colCount;
		this.storageTable.spacing = this.xSpace;
		this.storageTable.verticalSpace = this.ySpace;
		this.storageTable.xOffset = this.xOffset;
		this.storageTable.yOffset = this.yOffset;
		
		sortSelector.optionSlectedHandler += OnSort;
	}
  	void OnEnable() {  }
    public void OnSort(object sender, SimpleEventArgs args)
    {
    	// The option's prop must parse as the integer value of a sort key. A prop that does not
    	// parse is ignored and nothing is re-sorted.
    	SortOptionCfg cfg = args.data as SortOptionCfg;
    	int enumVal=0;
    	if (int.TryParse(cfg.prop, out enumVal))
    	{
    		priorityPart = (PlayersEquipmentsVO.EquipmentSortKey)enumVal;
    		// Re-sorts the same data and jumps back to the first page.
    		SetContent(data, 0);
    	}
    }
    
    /// <summary>
    /// A null keys array keeps the previous keys. A call with no keys at all passes an empty params
    /// array, not null, which leaves only class and priorityPart as sort keys. The direction is
    /// always updated.
    /// </summary>
    public void SetSortParam(bool _isAsc, params PlayersEquipmentsVO.EquipmentSortKey[] keys)
    {
    	if (keys != null)
    	{
    		currentKeys = keys;
    	}
    	isAsc = _isAsc;
    }
    
    public void Sort(bool _isAsc, params PlayersEquipmentsVO.EquipmentSortKey[] keys)
    {
    	SetSortParam(_isAsc, keys);
    	// The default page argument of -1 keeps the page the user is on.
    	SetContent(data);
    }
    public void SetContent(List<EquipmentData> vo, int _currentPage = -1)
    {
    	data = vo;
    	
    	// With the defaults, the key order becomes class, priorityPart, star, level.
    	List<PlayersEquipmentsVO.EquipmentSortKey> prefixKeys = new List<PlayersEquipmentsVO.EquipmentSortKey>(currentKeys);
    	prefixKeys.Insert(0, priorityPart);
    	prefixKeys.Insert(0, PlayersEquipmentsVO.EquipmentSortKey.ESK_Class);
    	PlayersEquipmentsVO.Sort(isAsc, data, prefixKeys.ToArray());
    	
    	if (pageList != null)
    	{
    		// Emptied so that it holds only the tables that CreatePageView adds from here on.
    		pageList.Clear();
    	}

    	// 计算总页数
    	pageCount = Math.Max(1, Mathf.CeilToInt((float)data.Count / (float)storageTable.GetSlotCount()));
    	// 初始化翻页信息
    	pages.InitPage(pageCount, 
    	               new Vector2(panel.clipRange.z, panel.clipRange.w),
    	               3,
    	               CreatePageView,
    	               SetPageContent,
    	               PageSwitched,
    	               8,
    	               true);
    	// A negative argument restores the remembered page, and any other value replaces it.
    	if (_currentPage < 0)
    	{
    		_currentPage = this.currentPage;
    	}
    	else
    	{
    		this.currentPage = _currentPage;
    	}
    	
    	// Clamps to the last page. For example, a remembered page 4 with 3 pages shows page 2.
    	pages.SetCurrentPage(Math.Min(_currentPage, pageCount - 1));
    }

    public bool HasEmptySlot()
    {
    	// Checks the tables of every page created so far and stops at the first one that has an
    	// empty slot.
    	foreach(StorageTable table in pageList)
    	{
    		if (table.GetEmptySlot() != null)
    		{
    			return true;
    		}
    	}
    	return false;
    }

    // 放到第一个可用的快捷栏
    public bool PutIntoEmptySlot(StorageItemVO data)
    {
    	foreach(StorageTable table in pageList)
    	{
    		if (table.PutIntoEmptySlot(data) != null)
    		{
    			return true;
    		}
    	}
    	return false;
    }
    
    //判断是否是快速滑动
    public bool IsFastDragging(UIClicker clicker)
    {
    	// Only a fast momentum with an x component below -1000 counts. A fast swipe in the
    	// positive direction returns false.
    	bool bounced = clicker.IsFastDraggingMomentum();
    	if (bounced)
    	{
    		if (clicker.GetDraggingMomentum().x < -1000)
    		{
    			return true;
    		}
    		else
    		{
    			return false;
    		}
    	}
    	
    	return false;
    }
    
    private void OnItemDragOut(object sender, SimpleEventArgs args)
    {
    	// pages is disabled only between OnStartDragItem and OnFinishDragItem, so drag-out events
    	// are passed on only during an item drag.
    	if (pages.enabled == false)
    	{
	    	if (DragOutHandler != null)
	    	{
	    		DragOutHandler(sender, args);
	    	}
    	}
    }

    private bool WillItemDragOut(UIClicker clicker)
    {
    	if (pages.enabled == false)
    	{
	    	if (DragOutDetectHandler != null)
	    	{
	    		return DragOutDetectHandler(clicker);
	    	}
    	}
		return false;    	
    }

	private void OnStartDragItem(GameObject go)
	{
		if (this.pages != null)
		{
			// Stops page swiping while an item is dragged, and unlocks the drag-out forwarding
			// above.
			this.pages.enabled = false;
		}
	}
	
	private void OnFinishDragItem(GameObject go)
	{
		if (this.pages != null)
		{
			this.pages.enabled = true;
		}
	}
	
	//创建每页后自动调用此代理
	private bool CreatePageView(int pageIdx, ref GameObject pageViewObj)
	{
		// Builds a view only when the pager passes null and returns true to report it. An existing
		// view is left unchanged and false is returned.
		if (pageViewObj == null)
		{
			StorageTable table = UnityEngine.Object.Instantiate(this.storageTable) as StorageTable;
			table.CheckCanDragHandler += CheckCanDragHandler;
			pageViewObj = table.gameObject;
			if (this.pageList == null)
			{
				this.pageList = new List<StorageTable>();
			}
			// Each cloned table reports its drag-outs through this page.
			table.DragOutDetectHandler += WillItemDragOut;
			table.DragOutHandler += OnItemDragOut;
			this.pageList.Add(table);
			return true;
		}
		return false;
	}
	//设置每个Page的内容
	private void SetPageContent(int page, ref GameObject pageViewObj, bool isCrtPage)
	{
		if (pageViewObj == null)
		{
			return;
		}
		
		StorageTable table = pageViewObj.GetComponent<StorageTable>();
		if (table == null)
		{
			return;
		}
		table.gameObject.SetActive(true);
		// Clears the table first because a page view can be filled again when data or the page
		// changes.
		table.ClearSlots();
		table.SetDragEvent(OnStartDragItem, OnFinishDragItem);

		// Example: if GetSlotCount returns 24, then page 2 covers data indices 48 to 71. With 50
		// items, slots 48 and 49 are filled and 22 empty cells follow.
		int firstSlotIdx = page * this.storageTable.GetSlotCount();
		
		for (int slotIdx = firstSlotIdx; slotIdx < Mathf.Min(firstSlotIdx + this.storageTable.GetSlotCount(), this.data.Count); slotIdx++)
		{
			StorageItem si = table.PutIntoEmptySlot(this.data[slotIdx]);
			if (si != null)
			{
				UIClicker[] clickers = si.gameObject.GetComponents<UIClicker>();
				if (clickers != null)
				{
					foreach(UIClicker clicker in clickers)
					{
						// Removing the handler before adding it keeps one subscription when a page
						// is refilled.
						clicker.singleClickHandler -= OnSingleClicked;
						clicker.singleClickHandler += OnSingleClicked;
					}
				}
			}
		}
		
		// Pads the rest of the page with empty cells so every page shows a full grid.
		for (int slotIdx = Mathf.Min(firstSlotIdx + this.storageTable.GetSlotCount(), this.data.Count);
		     slotIdx < firstSlotIdx + this.storageTable.GetSlotCount();
		     slotIdx++)
		{
			// 添加空格子
			StorageItem si = table.PutIntoEmptySlot(null);
			if (si != null)
			{
				UIClicker[] clickers = si.gameObject.GetComponents<UIClicker>();
				if (clickers != null)
				{
					foreach(UIClicker clicker in clickers)
					{
						clicker.singleClickHandler -= OnSingleClicked;
						clicker.singleClickHandler += OnSingleClicked;
					}
				}
			}
		}
	}
	
	//切换至新的Page后调用
	private void PageSwitched(int pageIdx, GameObject pageView)
	{
		// Remembered so that a later SetContent with a negative page returns here.
		currentPage = pageIdx;
	}

	private void OnSingleClicked(object sender, EventArgs args)
	{ 
		StorageItem_Equipment slot = (sender as UIClicker).gameObject.GetComponent<StorageItem_Equipment>();
		// Empty padding cells have no data and ignore clicks.
		if (slot == null || slot.data == null) return;
		slot.HighLight();
		Bounds boundOfSlot = NGUIMath.CalculateRelativeWidgetBounds(slot.transform);
		// The preview removes the slot's highlight through its close callback.
		EquipmentPreview.ShowPreview(slot.gameObject, slot.data as EquipmentData, false,
		                             slot.gameObject.transform.localPosition,
		                             boundOfSlot.size / 2, slot.transform,
		                             (GameObject go)=>{
		                                slot.TurnOffHighLight();
		                             });
	}
}
