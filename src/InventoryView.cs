/*
 * Shows the player's backpack as pages of 16 slots and lets them select, use or sell items.
 * SetContent turns the server inventory into StackData, which holds one entry per slot. It also
 * builds NumbersOfGlobal, which has the same indexes as StackData. Reset then builds the paged
 * view. Page selections come back through OnItemSelected, which fills in the preview and
 * description and enables or disables the use and sell buttons. After an item is used or sold,
 * UseItemCompleted and SellItemCompleted update StackData in place. Slot unlocking goes through
 * the gem confirmation dialog and ItemProxy.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using PrideRo;

public class InventoryView : MonoBehaviour
{
	/// <summary>
	/// Time in seconds that the use button stays disabled after a use request is sent.
	/// UpdateTriggerCD counts it down.
	/// </summary>
	private const float TRIGGER_CD_DURATION = 1f;
	
	public float PagesPadding = 10f;
	
	public UILabel ItemNumberLabel;
	public NumberAdjustmentController NumberAdjustment;
	public InventoryBackpackPage PagePrefab;
	/// <summary>
	/// Filled by CreatePageView as the paged panel asks for page objects. OnItemSelected writes the
	/// shared selection into every page in this list.
	/// </summary>
	private List<InventoryBackpackPage> Pages;
	
	/// <summary>
	/// One entry per backpack slot, in slot order, so page p shows indexes p*16 to p*16+15. A slot
	/// set to null is an emptied stack. NumbersOfGlobal, when present, uses the same indexes.
	/// </summary>
	private List<QuestRewardNewVO> StackData;
	// 拓展StackData的过程中，需要确保StackData中未使用的同ID物品读取顺序必须为：用于跨关过关奖励的物品先被使用
	// 这个记录这些特殊物品的数量。含义为从总数里面减去这些之后，总数仍为正数即为特殊物品。
	private int[] NumbersOfGlobal;
	
	private InventoryBackpackPage CurrentPage;
	private int CurrentPageIndex;
	public CommonReward CurrentSelectedItem;
	/// <summary>
	/// Index into StackData (and NumbersOfGlobal) of the selected stack, or -1 when nothing is
	/// selected.
	/// </summary>
	private int CurrentSelectedDataIndex;
	private QuestRewardNewVO CurrentSelectedData;
	
	public UIDraggablePages DraggablePages;
	
	public GameObject ItemPreviewRoot;
	public CommonReward ItemPreviewPrefab;
	private CommonReward ItemPreviewObj;
	
	public UIDraggablePanel DescriptionPanel;
	public UILabel DescriptionLabel;
	public UIImageButton UseItemTrigger;
	public UIImageButton SellItemTrigger;

	[SerializeField]
	private ItemSellView   sellBox;
	
	[SerializeField]
	private UIImageButton  maxBtn;
	
	// The Top Status Bar
	public TopStatusBar TopBarPrefab;
	private TopStatusBar TopBar;
	
	// Items got after using item
	public ChestRewardsDialog ChestAdditionalRewardsDialogPrefab;
	private ChestRewardsDialog ChestAdditionalRewardsDialog;
	
	// Alert For buying slot
	public GemsConfirm addPromotePrefab;
	private GemsConfirm addPromote;
	
	public Dictionary<string, int>	slotCost;
	/// <summary>
	/// Number of unlocked slots. It is also the key looked up in slotCost to find the price of the
	/// next unlock.
	/// </summary>
	private int slotNum;
	/// <summary>
	/// These two flags depend only on the selected item's config. The buttons are enabled only when
	/// a flag is set, the chosen amount is at least 1 and the cooldown has run out.
	/// </summary>
	private bool bCanUseHere;
	private bool bCanSellHere;

	/// <summary>
	/// Zero when idle. DoUseItem sets it to TRIGGER_CD_DURATION, and OnValueChanged keeps both
	/// buttons off while it is positive.
	/// </summary>
	private float TriggerCDTimer;

	// Use this for initialization
	void Awake()
	{
		// The gem confirmation dialog is created once, parented to this view at z -600 and hidden
		// until RequestUnlockPages fills it.
		addPromote = Instantiate(addPromotePrefab) as GemsConfirm;
		addPromote.transform.parent = transform;
		addPromote.transform.localPosition = new Vector3(0, 0, -600);
		addPromote.gameObject.SetActive(false);
		
		InitSellBox();
	}

	void Start()
	{
		UIEventListener.Get(UseItemTrigger.gameObject).onClick = UseItem;
		
		// Selling opens the sell box with the selected stack and the current amount. The actual
		// deduction happens in SellItemCompleted, using sellBox.SellCount.
		UIEventListener.Get(SellItemTrigger.gameObject).onClick = delegate(GameObject gameObject) {
			if (sellBox != null) {
				sellBox.SetContent(CurrentSelectedData, NumberAdjustment.CurrentValue, 1);
			}
		};
	}
	
	void Update()
	{
		UpdateTriggerCD();
	}
	
	/// <summary>
	/// When the cooldown reaches zero, the buttons are re-enabled with the same rule as
	/// OnValueChanged, because no value change may arrive to do it. For example, with a 1 s
	/// cooldown at 60 fps, this runs about 60 frames before the check passes.
	/// </summary>
	void UpdateTriggerCD()
	{
		if(TriggerCDTimer > 0.0f)
		{
			TriggerCDTimer -= Time.deltaTime;
			if(TriggerCDTimer <= 0)
			{
				TriggerCDTimer = 0.0f;
				bool bCanSwitch = NumberAdjustment.CurrentValue >= 1;
				UseItemTrigger.isEnabled = bCanUseHere && bCanSwitch;
				SellItemTrigger.isEnabled = bCanSellHere && bCanSwitch;
			}
		}
	}
	
	/// <summary>
	/// Replaces all backpack data and drops the selection. Passing null leaves StackData and
	/// NumbersOfGlobal null, which Reset renders as a single empty page.
	/// </summary>
	public void SetContent(InventoryVO vo)
	{
		// 这里实现对数据的拓展，形成背包里面的物品条目（StackData)
		// 某类物品的总数拆分为若干组，第二组以后的物品一个组里面只有1个（例如6个药水拆分为3+1+1+1四组，而不是3+3两组）
		// 金币槽比较例外，多余一组的一个组里面能放很多（例如560金币拆分为400+160两组，而不是400+80*2三组）
		if(StackData != null)
		{
			StackData.Clear();
			StackData = null;
			NumbersOfGlobal = null;
		}
		if(vo != null)
		{
			ExpandStackData(vo.properties, ref StackData);
			
			// NumbersOfGlobal is reset to null so that a new array is built.
			// ExpandGlobalNumbersForStack leaves it null if the counts array is missing or has a
			// different length from properties, and then every item is shown as local.
			NumbersOfGlobal = null;
			ExpandGlobalNumbersForStack(vo.properties, vo.numbersOfGlobal, ref NumbersOfGlobal);
					
			slotNum = vo.slotNum;
			
			slotCost = vo.slotCost;
		}
		
		// The index is reset because StackData has been rebuilt, so an old index could point at a
		// different stack.
		CurrentSelectedData = null;
		CurrentSelectedDataIndex = -1;
	}
	
	public void Reset(bool resetStatusBar = true)
	{
		gameObject.SetActive(true);
		
		int pageNum = 1;
		if(StackData != null && StackData.Count > 0)
		{
			// Rounds up to whole pages of 16, sized by whichever is larger: stacks or unlocked
			// slots. For example, 20 stacks and 32 slots give (32+15)/16 = 2 pages.
			pageNum = (Mathf.Max(StackData.Count, slotNum) + 16 - 1) / 16;
			if(pageNum < 1)
			{
				pageNum = 1;
			}
		}
		
		BoxCollider backgroundPart = PagePrefab.GetComponent<BoxCollider>();
		Vector3 pageSize = backgroundPart.size;
		pageSize.y += PagesPadding;
		// The page height includes PagesPadding. The panel calls back into CreatePageView,
		// SetPageContent and PageSwitched.
		DraggablePages.InitPage(pageNum, 
		                        pageSize, 
		                        3, 
		                        CreatePageView, 
		                        SetPageContent, 
		                        PageSwitched, 
		                        8, 
		                        true);
		
		DraggablePages.SetCurrentPage(0);
		
		if(ItemPreviewObj == null)
		{
			ItemPreviewObj = Instantiate(ItemPreviewPrefab) as CommonReward;
		}
		ItemPreviewObj.transform.parent = ItemPreviewRoot.transform;
		ItemPreviewObj.transform.localPosition = new Vector3(0, 0, -1);
		ItemPreviewObj.transform.localScale = Vector3.one;
		ItemPreviewObj.SetContent(null);
		
		// The step is 1, so the amount moves one item at a time between the limits set in
		// ResetNumberAjustment.
		NumberAdjustment.OnValueChanged += OnValueChanged;
		NumberAdjustment.Step = 1;
		
		// CurrentPage is assigned only in PageSwitched, so that callback must have run through
		// SetCurrentPage(0) before this line. If nothing valid is on the page, the selection is
		// cleared explicitly.
		bool bSelectSucceeded = CurrentPage.SelectNextValidItem(null, false);
		if(!bSelectSucceeded)
			OnItemSelected(null, -1);
		
		if(resetStatusBar)
		{
			UpdateStatusBar();
		}
	}

	private void InitSellBox()
	{
		sellBox = NGUITools.AddChild(gameObject, sellBox.gameObject).GetComponent<ItemSellView>();
		sellBox.SetInventoryItem(ItemPreviewPrefab);
		sellBox.ShowIn(false);
	}
	
	private void UpdateStatusBar()
	{
		if(TopBar == null && TopBarPrefab != null)
		{
			TopBar = Instantiate(TopBarPrefab) as TopStatusBar;
			TopBar.transform.parent = transform;
			TopBar.transform.localScale = Vector3.one;
			TopBar.transform.localPosition = Vector3.zero;
			
			TopBar.HideAll();
			
			TopBar.SetClickResponse(EStatusComponentID.ESC_InventoryStackNum, OnTopBarComponentClicked);
		}
		
		if(TopBar != null)
		{
			TopBar.SetStatusValue(EStatusComponentID.ESC_Gold, null);
			TopBar.SetStatusValue(EStatusComponentID.ESC_FriendPoints, null);
			// 刷新背包格子数量，需要只计算非空（count>0）的格子数
			int validStackNum = 0;
			if(StackData != null)
			{
				// The status bar shows non-empty stacks against unlocked slots. Stacks nulled or
				// emptied by use or sale do not count.
				validStackNum = GetValidStackNum(StackData.ToArray());
			}
			object[] showStackNum = new object[]{validStackNum, slotNum};
			TopBar.SetStatusValue(EStatusComponentID.ESC_InventoryStackNum, new object[]{showStackNum});
		}
	}
	
	/// <summary>
	/// Counts the entries that are non-null and have a positive count. A null array gives 0.
	/// </summary>
	public static int GetValidStackNum(QuestRewardNewVO[] StackData)
	{
		int validStackNum = 0;
		if(StackData != null)
		{
			for(int j = 0; j < StackData.Length; ++j)
			{
				if(StackData[j] != null && StackData[j].count > 0)
				{
					validStackNum += 1;
				}
			}
		}
		return validStackNum;
	}
	
	/// <summary>
	/// Each unlocked page adds 16 slots to slotNum. The new pages are appended to the view, and the
	/// status bar shows the larger capacity.
	/// </summary>
	public void UnlockPages(int pageNum)
	{
		// Update data
		slotNum += pageNum * 16;
		
		// Add pages to view
		DraggablePages.AddPages(pageNum);
		
		// Update
		UpdateStatusBar();
	}
	
	/// <summary>
	/// Nothing happens when slotCost is null or slotNum is 0. Otherwise the price is looked up
	/// under the current slot count as a string, for example "32".
	/// </summary>
	public void RequestUnlockPages()
	{
		if(slotCost != null)
		{
			int slotsGem = 0;
			if(slotNum > 0)
			{
				// A missing entry or a negative price means no further unlock is offered, and the
				// "no more" message is shown instead.
				bool bHasSlotRecord = slotCost.TryGetValue(slotNum.ToString(), out slotsGem);
				if(bHasSlotRecord && slotsGem >= 0)
				{
					if(addPromote != null)
					{
						addPromote.SetContent(slotsGem, DataStr.getString("unlock.gem.confirmation"), Unlock);
					}
				}
				else
				{
					// 所有格子已开启
					ConfirmationVO options = new ConfirmationVO(DataStr.getString("unlock.feedback.failedNomore"), string.Empty, 1, null, true);
					ApplicationFacade.Instance.SendNotification("showConfirmation", options);
				}
			}
		}
	}
	
	/// <summary>
	/// Runs when the gem confirmation is accepted. It only sends the unlock request to ItemProxy.
	/// </summary>
	void Unlock()
	{
		ItemProxy proxy = ApplicationFacade.Instance.RetrieveProxy("ItemProxy") as ItemProxy;
		if(proxy != null)
		{
			proxy.UnlockNewPage();
		}
	}
	
	/// <summary>
	/// Destroys the view objects this class created or was given, and resets the selection and page
	/// tracking to their empty values (-1 and null).
	/// </summary>
	public void Clear()
	{
		if(CurrentSelectedItem != null)
		{
			Destroy((CurrentSelectedItem as CommonReward).gameObject);
			CurrentSelectedItem = null;
		}
		
		if(ItemPreviewObj != null)
		{
			Destroy(ItemPreviewObj.gameObject);
			ItemPreviewObj = null;
		}
		
		if(Pages != null)
		{
			for(int i=0; i < Pages.Count; ++i)
			{
				if(Pages[i] != null && Pages[i].gameObject != null)
					Destroy(Pages[i].gameObject);
				Pages[i] = null;
			}
			Pages.Clear();
		}
		Pages = null;
		
		CurrentPage = null;
		CurrentPageIndex = -1;
		CurrentSelectedData = null;
		CurrentSelectedDataIndex = -1;
	}
	
	// 计算物品堆栈能放几个
	public static int CalcStackCapacity(QuestRewardNewVO data)
	{
		// Gives how many items one slot can hold for this entry. It is used for both slot counting
		// and splitting, so those two always agree.
		if(data == null)
			return 1;
		
		// Card entries return their whole count, with a minimum of 1, so a card entry always fits
		// in a single slot.
		if(data.card != null)
		{
			bool dividable = true;
			if(dividable)
				return Mathf.Max(1, data.count);
			else
				return 1;
		}
		else if(data.extra != null)
		{
			// For items, the config's stack size is used. A stack size of zero or less means no
			// limit, so the whole count goes into one slot.
			int stack = 1;
			ItemProxy itemProxy = ApplicationFacade.Instance.RetrieveProxy("ItemProxy") as ItemProxy;
			ItemVO itemConfig = itemProxy.GetItemConfig(data.extra.subtype);
			if (itemConfig != null)
			{
				stack = itemConfig.stack;
				if(stack <= 0)
					stack = data.count;
				return Mathf.Max(1, stack);
			}
			else
			{
				// If no config is found, the error is logged and the whole count is put into one
				// slot, as for unlimited stacks.
				Debug.LogError("Can't find the item config: " + data.extra.subtype + " Please check the ItemService.getItemConfig!");
				return Mathf.Max(1, data.count);
			}
		}
		else
		{
			return 1;
		}
	}
	
	// 计算物品需要占几个格子
	public static int CalcStackNum(QuestRewardNewVO data)
	{
		if(data == null)
			return 0;
		
		int stackCapacity = CalcStackCapacity(data);
		// Ceiling division. For example, count 7 with capacity 3 gives (7+2)/3 = 3 slots. A count
		// of 0 gives 0 slots.
		int stackNum = (data.count + stackCapacity - 1) / stackCapacity;
		
		return stackNum;
	}
	
	// 多条目共占多少个格子
	public static int CalcStacksNum(QuestRewardNewVO[] src)
	{
		int stacksNum = 0;
		for(int i = 0; i < src.Length; ++i)
		{
			stacksNum += CalcStackNum(src[i]);
		}
		return stacksNum;
	}
	
	// 扫描数组，根据Item可堆叠数适当拆分同物品。溢出部分多数物品为每组取一个；金币类物品则尽量多装
	private static void ExpandStackData(QuestRewardNewVO[] src, ref List<QuestRewardNewVO> result)
	{
		// Wraps the array version and copies its output into the list. The list object is reused
		// if it already exists.
		QuestRewardNewVO[] array = null;
		ExpandStackData(src, ref array);
		
		if(result != null)
		{
			result.Clear();
		}
		else
		{
			result = new List<QuestRewardNewVO>();
		}
		
		if(array != null)
		{
			for(int i = 0; i < array.Length; ++i)
			{
				result.Add(array[i]);
			}
			array = null;
		}
	}

	// 为全局物品倒序计数制表
	public static void ExpandGlobalNumbersForStack(QuestRewardNewVO[] src, int[] srcGlobalNumbersData, ref int[] globalNumbersForStacks)
	{
		// Each entry's count of global items is given in a parallel array. Without a matching
		// array, the output is left unchanged.
		if(src == null || srcGlobalNumbersData == null || src.Length != srcGlobalNumbersData.Length)
		{
			return;
		}
		
		// The output has exactly as many elements as there are slots, in the same order as
		// ExpandStackData. This keeps its indexes aligned with StackData.
		int newSize = CalcStacksNum(src);
		if(globalNumbersForStacks == null || newSize != globalNumbersForStacks.Length)
		{
			globalNumbersForStacks = null;
			globalNumbersForStacks = new int[newSize];
		}
		
		int ptr = 0;
		
		for(int i = 0; i < src.Length; ++i)
		{
			QuestRewardNewVO data = src[i];
			if(data == null)
				continue;
			
			// 拆分
			int totalCount = data.count;
			int stackCapacity = CalcStackCapacity(data);
			int stackNum = (data.count + stackCapacity - 1) / stackCapacity;
			
			int globalCount = srcGlobalNumbersData[i];
			// globalCountH holds the number of local (non-global) items still to be placed. Slots
			// are filled with local items first, and the rest of each slot counts as global.
			int globalCountH = data.count - globalCount;
			
			// Example: count 6, capacity 3, 2 global. Local remaining is 4. Slot 0 holds 3, all
			// local, so it records 0 global and 1 local item is left. Slot 1 holds 3, with 1
			// local, so it records 2 global.
			for(int x = 0; x < stackNum && totalCount > 0; ++x)
			{
				int crtStackTotalNum = Mathf.Min(stackCapacity, totalCount);
				int crtStackGlobalNum = Mathf.Min(globalCountH, crtStackTotalNum);
				
				// Stores the number of global items in this slot, not the number of local ones.
				globalNumbersForStacks[ptr] = crtStackTotalNum - crtStackGlobalNum;
				
				globalCountH -= stackCapacity;
				if(globalCountH < 0)
					globalCountH = 0;
					
				totalCount -= stackCapacity;
				++ptr;
			}
		}
	}
	
	// 扫描src数组，根据Item可堆叠数适当拆分同物品。拆分结果作为元素与槽对应关系存于数组result。溢出部分多数物品为每组取一个；金币类物品则尽量多装
	public static void ExpandStackData(QuestRewardNewVO[] src, ref QuestRewardNewVO[] result)
	{
		// Splits each entry into slots of at most CalcStackCapacity items. Each slot gets a new
		// QuestRewardNewVO that shares the source's card or extra object. A null src leaves result
		// unchanged.
		if(src == null)
		{
			return;
		}
		// 计算新数组大小
		int newSize = CalcStacksNum(src);
		
		// 按数组结果大小申请数组
		if(result == null || newSize != result.Length)
		{
			result = null;
			result = new QuestRewardNewVO[newSize];
		}
		
		// 分配挨个物品堆的内存地址
		int ptr = 0;
	
		// 对每个条目
		foreach(QuestRewardNewVO data in src)
		{
			if(data == null)
			{
				continue;
			}
			
			// 拆分（solo最大堆叠数目：药水2，隐藏boss召唤符1，带皮BP换1）
			int totalCount = data.count;
			
			// Cards take a single slot holding their full count, so the branch that splits them
			// one per slot is never reached.
			if(data.card != null)
			{
				// 卡牌
				bool dividable = true;
				if(dividable)
				{
					// Each slot is a new object, so later count changes on one slot do not affect
					// the source or other slots. The shared extra object is the exception.
					result[ptr] = new QuestRewardNewVO();
					result[ptr].card = data.card;
					result[ptr].extra = null;
					result[ptr].count = data.count;
					
					ptr++;
				}
				else
				{
					for(int i = 0; i < totalCount; ++i)
					{
						result[ptr] = new QuestRewardNewVO();
						result[ptr].card = data.card;
						result[ptr].extra = null;
						result[ptr].count = 1;
						
						ptr++;
					}
				}
			}
			else if(data.extra != null)
			{
				// 道具：药水，商店法遁符，兑换法遁符，普通意外宝箱，隐藏boss召唤符，魔法包，钻石包，金币包，体力礼物，好友点，带皮BP，BP代金券
				int stackCapacity = CalcStackCapacity(data);
				// Example: 7 items with capacity 3 become slots of 3, 3 and 1. totalCount goes 7 →
				// 4 → 1 → -2.
				int stackNum = (data.count + stackCapacity - 1) / stackCapacity;
				
				for(int x = 0; x < stackNum && totalCount > 0; ++x)
				{
					result[ptr] = new QuestRewardNewVO();
					result[ptr].card = null;
					result[ptr].extra = data.extra;
					// Only the last slot can be partial, because every earlier slot takes a full
					// capacity.
					result[ptr].count = Mathf.Min(totalCount, stackCapacity);
					
					totalCount -= stackCapacity;
					
					ptr++;
				}
			}
		}
	}
	
	/// <summary>
	/// Creates a page only when the panel has no object in that slot, and returns true only in that
	/// case. Each new page reports its selections to OnItemSelected.
	/// </summary>
	private bool CreatePageView(int pageIdx, ref GameObject pageViewObj)
	{
		if(pageViewObj == null)
		{
			InventoryBackpackPage page = Instantiate(PagePrefab) as InventoryBackpackPage;
			pageViewObj = page.gameObject;
			page.OnItemSelected = OnItemSelected;
			
			page.SetDecorationActive(false);
			page.InitItemList();
			
			if(Pages == null)
				Pages = new List<InventoryBackpackPage>();
			Pages.Add(page);
			return true;
		}
		return false;
	}
	
	private void SetPageContent(int page, ref GameObject pageViewObj, bool isCrtPage)
	{
		if(pageViewObj == null)
			return;
		
		InventoryBackpackPage viewPage = pageViewObj.GetComponent<InventoryBackpackPage>();
		if(viewPage == null)
			return;
		
		// Each page gets the whole StackData array plus its starting index p*16, and reads its own
		// 16 slots from there. If the start is past the end, null is passed.
		int globalIdx = page * 16;
		if(StackData == null || globalIdx > StackData.Count)
			viewPage.SetContent(null, page * 16);
		else
			viewPage.SetContent(StackData.ToArray(), page * 16);
	}
	
	/// <summary>
	/// Moves the amount by step and shows it in ItemNumberLabel.
	/// </summary>
	private void OnPlus(ref int current, int step)
	{
		current = current + step;
		ItemNumberLabel.text = current.ToString();
	}
	
	private void OnMinus(ref int current, int step)
	{
		current = current - step;
		ItemNumberLabel.text = current.ToString();
	}
	
	private void OnValueChanged(int current)
	{
		// Called whenever the amount changes. An amount of 0 or a running cooldown disables both
		// buttons, whatever the item allows.
		bool bCanSwitch = current >= 1 && TriggerCDTimer <= 0;
		UseItemTrigger.isEnabled = bCanUseHere && bCanSwitch;
		
		SellItemTrigger.isEnabled = bCanSellHere && bCanSwitch;
	}
	
	public void UseItem(GameObject obj)
	{
		int num = NumberAdjustment.CurrentValue;
		if(num < 1)
			return;
	
		// Subtypes 1 and 33 go through the BP helper, and 2 and 34 through the AP helper. The mode
		// is Normal for 1 and 2 and CrossRealm for 33 and 34. The use happens only if the helper's
		// callback answers yes.
		if(CurrentSelectedData.extra.subtype == 1 || CurrentSelectedData.extra.subtype == 33)
		{
			// 单挑君王BP
			ABP.TryToUseBPItem(false, true, DoUseAPBPCallback, true, CurrentSelectedData.extra.subtype == 1 ? QuestMode.Normal : QuestMode.CrossRealm);
		}
		else if(CurrentSelectedData.extra.subtype == 2 || CurrentSelectedData.extra.subtype == 34)
		{
			// 夺权活动BP
			ABP.TryToUseAPItem(false, true, DoUseAPBPCallback, true, CurrentSelectedData.extra.subtype == 2 ? QuestMode.Normal : QuestMode.CrossRealm);
		}
		else
		{
			DoUseItem(num);
		}
	}
	
	/// <summary>
	/// The amount is read again here because it may have changed while the helper was waiting for
	/// an answer.
	/// </summary>
	void DoUseAPBPCallback(bool yes)
	{
		if(yes)
		{
			int num = NumberAdjustment.CurrentValue;
			if(num < 1)
				return;	
			DoUseItem(num);
		}
	}
	
	// 使用物品
	void DoUseItem(int num)
	{
		// The use button is disabled and the cooldown started before the request is sent, so
		// clicking again cannot send a second request within the first second.
		UseItemTrigger.isEnabled = false;
		TriggerCDTimer = TRIGGER_CD_DURATION;
		
		ItemProxy proxy = ApplicationFacade.Instance.RetrieveProxy("ItemProxy") as ItemProxy;
		proxy.UseInventoryItem(CurrentSelectedData.extra.subtype, num);
		
		// 音效
		if(CurrentSelectedData != null && CurrentSelectedData.extra != null)
		{
			PlayInventorySFX(0, CurrentSelectedData.extra.subtype);
		}
	}
	
	/// <summary>
	/// Runs when the reward dialog's OK is pressed. The local data can't be patched after rewards
	/// were added, so it is emptied and the whole inventory is requested again.
	/// </summary>
	void OnRecievedNewItemsAfterUsingClosed()
	{
		// Reset inventory & its view 
		SetContent(null);
		// Passing false keeps the status bar unchanged until the new inventory arrives.
		Reset(false);
		
		// Close the extra window
		ChestAdditionalRewardsDialog.gameObject.SetActive(false);
		// After Destroy, Unity's null check on this field reports null. The next reward then
		// creates a new dialog.
		Destroy(ChestAdditionalRewardsDialog.gameObject);
		
		MainContainer.ShowScreenMask(false);
		
		ItemProxy proxy = ApplicationFacade.Instance.RetrieveProxy("ItemProxy") as ItemProxy;
		// Asks ItemProxy for the inventory again.
		proxy.GetPrivateInventory();
	}
	
	public void UseItemCompleted(ItemUsedResponseVO vo)
	{
		// On failure, nothing changes. The cooldown still re-enables the button afterwards.
		if(vo.success)
		{
			// When the use gave new items, the reward dialog is shown. The backpack is only
			// rebuilt when that dialog is closed.
			if(vo.added != null && vo.added.Count > 0)
			{
				// 惊喜奖励窗口
				if(ChestAdditionalRewardsDialog == null)
				{
					ChestAdditionalRewardsDialog = Instantiate(ChestAdditionalRewardsDialogPrefab) as ChestRewardsDialog;
					Vector3 originPos = ChestAdditionalRewardsDialog.transform.localPosition;
					
					ChestAdditionalRewardsDialog.transform.parent = transform.parent;
					ChestAdditionalRewardsDialog.transform.localScale = Vector3.one;
					ChestAdditionalRewardsDialog.transform.localPosition = new Vector3(0, 0, originPos.z);
				}
				
				if(ChestAdditionalRewardsDialog != null)
				{
					ChestAdditionalRewardsDialog.SetContent(CurrentSelectedData.extra.subtype, vo.added.ToArray());
					ChestAdditionalRewardsDialog.onOKClick = OnRecievedNewItemsAfterUsingClosed;
					MainContainer.ShowScreenMask(true);
				}
			}
			else
			{
				int num = NumberAdjustment.CurrentValue;
				
				// 扣掉背包里面物品
				CurrentSelectedData.Add(-num);
				
				// 刷新总数
				if(NumbersOfGlobal != null && CurrentSelectedData.count <= NumbersOfGlobal[CurrentSelectedDataIndex])
				{
					// The global count is capped at the new count, so items are taken from the
					// local part first. For example, a slot of 3 with 2 global, after using 2,
					// becomes 1 item, all of it global.
					NumbersOfGlobal[CurrentSelectedDataIndex] = CurrentSelectedData.count;
				}
				
				// 如果用完了，隐藏
				if(CurrentSelectedData.count <= 0)
				{
					CurrentSelectedData.SetCount(0);
					// An empty slot is nulled so that pages show it as empty and GetValidStackNum
					// stops counting it.
					StackData[CurrentSelectedDataIndex] = null;
				}
				
				if(CurrentSelectedItem != null)
				{
					 (CurrentSelectedItem as CommonReward).Refresh();
				}
				
				// The selection data is cleared before the next item is searched for. The page
				// then reports its choice through OnItemSelected, and that fills the selection in
				// again.
				if(CurrentSelectedData.count <= 0)
				{
					// 数据被清除了
					CurrentSelectedData = null;
					
					// 更新UI
					bool bSelectSucceeded = CurrentPage.SelectNextValidItem(CurrentSelectedItem, true);
					if(!bSelectSucceeded)
						OnItemSelected(null, -1);
				}
				else
				{
					// 物品被更新了
					OnItemSelected(CurrentSelectedItem, CurrentSelectedDataIndex);
				}
				
				// 重置状态条
				UpdateStatusBar();
			}
		}
	}
	
	public void SellItemCompleted(UserItemsVO vo)
	{
		if(vo.success)
		{
			// Same update as a successful use without rewards, except the amount comes from the
			// sell box.
			int num = sellBox.SellCount;
			
			// 扣掉背包里面物品
			CurrentSelectedData.Add(-num);
			
			// 刷新总数
			if(NumbersOfGlobal != null && CurrentSelectedData.count <= NumbersOfGlobal[CurrentSelectedDataIndex])
			{
				NumbersOfGlobal[CurrentSelectedDataIndex] = CurrentSelectedData.count;
			}
			
			// 如果用完了，隐藏
			if(CurrentSelectedData.count <= 0)
			{
				CurrentSelectedData.SetCount(0);
				StackData[CurrentSelectedDataIndex] = null;
			}
			
			if(CurrentSelectedItem != null)
			{
				 (CurrentSelectedItem as CommonReward).Refresh();
			}
			
			if(CurrentSelectedData.count <= 0)
			{
				// 数据被清除了
				CurrentSelectedData = null;
				
				// 更新UI
				bool bSelectSucceeded = CurrentPage.SelectNextValidItem(CurrentSelectedItem, true);
				if(!bSelectSucceeded)
					OnItemSelected(null, -1);
			}
			else
			{
				// 物品被更新了
				OnItemSelected(CurrentSelectedItem, CurrentSelectedDataIndex);
			}
			
			// 重置状态条
			UpdateStatusBar();
		}
	}
	
	void ValidateNewItemData(List<UserItem> vo)
	{
		// Only the stacks that existed before this call are searched. Stacks added by AddNewItem
		// during the loop are not searched.
		int totalItemsNum = StackData.Count;
		foreach(UserItem purchased in vo)
		{
			int theId = purchased.itemId;
			int theCount = purchased.itemCount;
			
			int iter = 0;
			for(; iter < totalItemsNum; ++iter)
			{
				// Matches by item subtype only and stops at the first matching slot. Later slots
				// of the same item are not changed.
				if(StackData[iter] == null || StackData[iter].extra == null || StackData[iter].extra.subtype != theId)
					continue;
				
				// 数量0的视为未购买：理应清除之
				if(theCount == 0)
				{
					// A count of zero from the server removes the slot by nulling it.
					StackData[iter] = null;
				}
				// 数量不一致的视为购买了
				else if(theCount != StackData[iter].count)
				{
					// extra is shared by every slot split from the same entry, so the new count
					// also applies to those slots' extra.
					StackData[iter].count = theCount;
					StackData[iter].extra.count = theCount;
				}
				break;
			}
			// 不存在，新购买的...
			if(iter == totalItemsNum)
			{
				// The loop reached the end without a break, so no stack has this id and a new
				// entry of type 1 is added.
				AddNewItem(1, theId, theCount);
			}
		}
	}
	
	/// <summary>
	/// Builds a one-slot item entry and appends it to the end of StackData. fixData is called on
	/// the new extra before it is used.
	/// </summary>
	void AddNewItem(int type, int id, int count)
	{
		QuestRewardNewVO newData = new QuestRewardNewVO();
		newData.extra = new RewardItemVO();
		newData.extra.type = type;
		newData.extra.subtype = id;
		newData.extra.count = count;
		newData.count = count;
		
		newData.extra.fixData();
		
		StackData.Add(newData);
		
		Debug.LogWarning("===== ADD NEW ITEM " + id + " x " + count);
		
		// 如果在最后一页，添加到显示列表尾部
		int maxPageNum = DraggablePages.MaxPageNum();
		// The new entry is at the end of the data, so the view is updated only when the last page
		// is the one showing.
		if(CurrentPageIndex >= maxPageNum - 1)
		{
			AddNewItemView(newData);
		}
	}
	
	void AddNewItemView(QuestRewardNewVO vo)
	{
		CurrentPage.AddItem(vo);
	}
	
	/// <summary>
	/// Called by the paged panel whenever the visible page changes. This is the only place
	/// CurrentPage and CurrentPageIndex are set.
	/// </summary>
	private void PageSwitched(int pageIdx, GameObject pageView)
	{
		CurrentPageIndex = pageIdx;
		CurrentPage = pageView.GetComponent<InventoryBackpackPage>();
		
		PagePrefab.onlySelect = true;
		
		// 如果当前页有所选择物品，则确保该物品仍为选择态
		if(CurrentSelectedData != null)
		{
			// The highlight is restored only if the selected slot index falls within this page's
			// 16 slots.
			bool bSelectedItemInCurrentPage = IsItemInPage(pageIdx, CurrentSelectedDataIndex);
			if(bSelectedItemInCurrentPage)
				CurrentPage.SelectItem(CurrentSelectedData);
		}
	}
	
	public static bool IsItemInPage(int pageIdx, int itemDataIdx)
	{
		// Page p covers indexes p*16 to p*16+15. For example, page 2 covers 32 to 47, so 47 is in
		// it and 48 is not.
		int lowerBound = pageIdx * 16;
		if(itemDataIdx >= lowerBound && itemDataIdx < (lowerBound + 16))
			return true;
		return false;
	}
	
	/// <summary>
	/// The central selection handler. An index of -1 clears the selection. The handler moves the
	/// highlight and refreshes the preview and description, sets the use and sell flags, resets the
	/// amount limits and plays the select sound.
	/// </summary>
	private void OnItemSelected(CommonReward item, int index, bool onlySelect = false)
	{
		// Unselect old one
		if(CurrentSelectedItem != null)
		{
			(CurrentSelectedItem as CommonReward).Highlight(false);
		}
		
		// Select new one
		CurrentSelectedItem = item;
		CurrentSelectedDataIndex = index;
		
		// Set SelectedItem for all pages
		foreach(InventoryBackpackPage p in Pages)
		{
			p.SelectedItem = CurrentSelectedItem;
		}
		
		// Highlight it
		if(item != null)
		{
			(item as CommonReward).Highlight(true);
		}
		
		if(index >= 0)
		{
			// The index refers to StackData, so this relies on the pages using the same p*16
			// offset as SetPageContent.
			CurrentSelectedData = StackData[index];
			
			// Global and local counts come from the slot's count. For example, count 3 with 2
			// global shows 2 cross-realm and 1 local. Without NumbersOfGlobal, every item counts
			// as local.
			int crossRealmItemNum = NumbersOfGlobal != null ? NumbersOfGlobal[index] : 0;
			int localItemNum = CurrentSelectedData.count - crossRealmItemNum;
			
			ItemPreviewObj.SetContentCustomly(CurrentSelectedData, true, false, true);

			bCanSellHere = false;
			
			if(CurrentSelectedData.extra != null)
			{
				// The bracketed six-digit hex values are NGUI colour tags. Each line is coloured
				// by the tag before it, and lines for a zero count are left out.
				string itemDesc = "[FFF1A4]" + CurrentSelectedData.extra.fix_name + 
					(crossRealmItemNum > 0 ? "\n[E08000]" + DataStr.getString("common.tag.crossRealmItem", crossRealmItemNum) : string.Empty) + 
					(localItemNum > 0 ? "\n[E08000]" + DataStr.getString("common.tag.localItem", localItemNum) : string.Empty) + 
					"\n[FFFFFF]" + CurrentSelectedData.extra.fix_desc;
				Utils.SetLabel(DescriptionLabel, itemDesc);
				
				// 皮肤箱子
				if((item as CommonReward).Data.extra.specialType == SpecialItemType.SubscriptionBox)
				{
					// Subscription boxes can't be used here. When the selection comes from a click
					// and not from reselection, their reward module is opened instead.
					bCanUseHere = false;
					if(!onlySelect)
						ApplicationFacade.Instance.SendNotification("show_module_subscription_reward", CurrentSelectedData.extra.gId.ToString());
				}
				else
				{
					// 使用道具
					ItemProxy itemProxy = ApplicationFacade.Instance.RetrieveProxy("ItemProxy") as ItemProxy;
					ItemVO itemConfig = itemProxy.GetItemConfig(CurrentSelectedData.extra.subtype);
					if (itemConfig != null)
					{
						// Use depends on the config's inventoryUse being non-zero. The same value
						// also limits the amount in ResetNumberAjustment.
						bCanUseHere = (itemConfig.inventoryUse != 0);
						// Selling needs a price that is set and positive. All other cases keep the
						// false value set above.
						bCanSellHere = (itemConfig.price != null) && (itemConfig.price > 0);
					}
					else
					{
						bCanUseHere = false;
						Debug.LogError("Can't find the item config: " + CurrentSelectedData.extra.subtype + " Please check the ItemService.getItemConfig!");
					}
				}
			}
			else if(CurrentSelectedData.card != null) // 卡牌
			{
				// Cards take their name and description from strings keyed by skillId. Cards can
				// never be used or sold from here.
				string skillName = DataStr.getString("skill.name." + CurrentSelectedData.card.skillId);
				string skillDesc = DataStr.getString("skill.desc." + CurrentSelectedData.card.skillId);
				string desc = "[FFF1A4]" + skillName + 
					(crossRealmItemNum > 0 ? "\n[E08000]" + DataStr.getString("common.tag.crossRealmItem", crossRealmItemNum) : string.Empty) + 
					(localItemNum > 0 ? "\n[E08000]" + DataStr.getString("common.tag.localItem", localItemNum) : string.Empty) +
					"\n[FFFFFF]" + skillDesc;
				Utils.SetLabel(DescriptionLabel, desc);
				
				// 使用
				bCanUseHere = false;
			}
		}
		else
		{
			CurrentSelectedData = null;
			ItemPreviewObj.SetContentCustomly(null, false, false, true);
			
			DescriptionLabel.text = string.Empty;
			
			bCanUseHere = false;
		}

		ResetNumberAjustment(CurrentSelectedData);
		
		// 音效
		if(CurrentSelectedData != null && CurrentSelectedData.extra != null)
		{
			PlayInventorySFX(1, CurrentSelectedData.extra.subtype);
		}
		
		DescriptionPanel.resetPosition = true;
	}
	
	/// <summary>
	/// The amount range is [1, min(capacity, count, inventoryUse)] for a selected stack. For
	/// example, capacity 5, count 3 and inventoryUse 1 give a maximum of 1. With no selection, the
	/// range is 0 to 0.
	/// </summary>
	private void ResetNumberAjustment(QuestRewardNewVO crtSelectedData)
	{
		NumberAdjustment.Min = 0;
		int stackCapacity = 0;
		int itemCounts = 0;
		int itemMaxUsableCounts = 0;
		if(crtSelectedData != null && crtSelectedData.count > 0)
		{
			NumberAdjustment.Min = 1;
			
			stackCapacity = CalcStackCapacity(crtSelectedData);
			itemCounts = crtSelectedData.count;
			
			if(crtSelectedData.extra != null)
			{
				ItemProxy itemProxy = ApplicationFacade.Instance.RetrieveProxy("ItemProxy") as ItemProxy;
				ItemVO itemConfig = itemProxy.GetItemConfig(crtSelectedData.extra.subtype);
				if(itemConfig != null)
				{
					itemMaxUsableCounts = itemConfig.inventoryUse;
				}
			}
		}
		// For cards, and for items without a config, itemMaxUsableCounts stays 0, so the maximum
		// is 0.
		NumberAdjustment.Max = Mathf.Min(Mathf.Min(stackCapacity, itemCounts), itemMaxUsableCounts);
		NumberAdjustment.SetCurrent(NumberAdjustment.Min);
	}
	
	/// <summary>
	/// Clicking the slot counter in the top bar only shows an information confirmation. Other
	/// components are ignored.
	/// </summary>
	private void OnTopBarComponentClicked(EStatusComponentID id)
	{
		switch(id)
		{
		case EStatusComponentID.ESC_InventoryStackNum:
			// Show confirm-window
			ConfirmationVO vo = new ConfirmationVO(DataStr.getString("chrome.inventorySpace.confirmationNew"),
				string.Empty,
				1,
				null);
			ApplicationFacade.Instance.SendNotification("showConfirmation", vo);
			break;
		default:
			// Do nothing
			break;
		}
	}
	
	/// <summary>
	/// operation 0 means use and 1 means select. Any other value plays an empty sound path. Item
	/// ids above 1000 use the chest sounds in both cases.
	/// </summary>
	public static void PlayInventorySFX(int operation, int item = 0)
	{
		string sfxstr = string.Empty;
		if(operation == 0) // use
		{
			switch(item)
			{
			case 8: // 金币
				sfxstr = "UI/Inventory/GoldPack/Use";
				break;
			case 1: // 生命药水
			case 2: // 生命药水
				sfxstr = "UI/Inventory/Potion/Use";
				break;
			default: // others
				sfxstr = "UI/Inventory/Other/Use";
				break;
			}
			// This check runs after the switch, so for ids above 1000 it replaces whatever the
			// switch picked.
			if(item > 1000)
				sfxstr = "UI/Inventory/Chest/Use";
		}
		else if(operation == 1) // select
		{
			// Here the chest check runs before the switch, which gives the same result as for use.
			if(item > 1000)
			{
				sfxstr = "UI/Inventory/Chest/Select";
			}
			else
			{
				switch(item)
				{
				case 8: // 金币
					sfxstr = "UI/Inventory/GoldPack/Select";
					break;
				case 1: // 生命药水
				case 2: // 生命药水
					sfxstr = "UI/Inventory/Potion/Select";
					break;
				default: // others
					sfxstr = "UI/Inventory/Other/Select";
					break;
				}
			}
		}
		// Plays the chosen path through SoundHelper, including the empty path for an unknown
		// operation.
		SoundHelper.PlaySFX(sfxstr);
	}
}
