/*
 * Runs the global inventory screen. The player's stacks are held in one array, split into pages of
 * 16 slots, and UIDraggablePages fills pooled page views from it through the CreatePageView and
 * SetPageContent callbacks. One selected stack drives the preview, the description, the quantity
 * picker and the collect and sell buttons. SetContent loads the data and Reset then builds the
 * pages and restores a selection. The sort and rarity filters rebuild StackData from a cache list,
 * while StackDataOrigin keeps the load order used to index NumbersOfGlobal. Collect requests go to
 * ItemProxy, and the *Completed methods apply the result by shrinking or clearing slots and
 * selecting again.
 */
using UnityEngine;
using PrideRo;
using System.Collections.Generic;
using System;

public class InventoryGlobalView : MonoBehaviour
{
    /// <summary>
    /// Seconds that LootTrigger stays disabled after a collect request; UpdateTriggerCD counts this
    /// down and then enables the trigger again.
    /// </summary>
    const float TRIGGER_CD_DURATION = 1f;
    public UILabel ItemNumberLabel;
    public NumberAdjustmentController NumberAdjustment;
    
    /// \brief The draggable pages for the inventory, each one serves for a fixed number of stack items.
    public InventoryBackpackPage PagePrefab;
    /// <summary>
    /// Page views in creation order, as appended by CreatePageView; the sort handlers treat a
    /// page's position in this list times 16 as the first StackData index it shows.
    /// </summary>
    List<InventoryBackpackPage> Pages;
    /// <summary>
    /// Stacks in display order, possibly sorted or filtered; removed stacks leave null slots, and
    /// every selection index refers to this array.
    /// </summary>
    QuestRewardNewVO[] StackData;
    /// <summary>
    /// Filled by a shallow Clone in SetContent, so sorting StackData reorders only that array while
    /// both arrays share the same element objects that GlobalIndex compares by reference.
    /// </summary>
    QuestRewardNewVO[] StackDataOrigin;// stack order that NumbersOfGlobal follows

    List<QuestRewardNewVO> StackDataCache;
    /// <summary>
    /// Created on first access; holds every stack not yet removed whatever the rarity filter, so
    /// the rarity handler can rebuild StackData from it.
    /// </summary>
    List<QuestRewardNewVO> StackDataCacheAccessor
    {
        get {
            if (StackDataCache == null)
                StackDataCache = new List<QuestRewardNewVO>();
            return StackDataCache;
        }
    }

    InventoryBackpackPage CurrentPage;
    int CurrentPageIndex;
    
    public CommonReward CurrentSelectedItem;
    int CurrentSelectedItemIndex;
    
    QuestRewardNewVO CurrentSelectedData;
    /// <summary>
    /// Index into StackData of the selected stack, set to -1 when the selection is cleared.
    /// </summary>
    int CurrentSelectedDataIndex;

    public UIDraggablePages DraggablePages;
    public float PagesPadding = 10f;
    
    public GameObject ItemPreviewRoot;// the root that contains the preview obj below
    public CommonReward ItemPreviewPrefab;
    CommonReward ItemPreviewObj;// a preview object of the currently selected item

    public GameObject go_sellButton;

    public ItemSellView sellBoxPrefab;
    ItemSellView sellBox;
    UIImageButton sellBoxImageButton;
    /// <summary>
    /// When true, selecting a subscription box keeps collect disabled and opens the subscription
    /// reward module instead.
    /// </summary>
    public static bool HAS_SUBSRIPTION_BOX = false;


    public UIDraggablePanel DescriptionPanel;
    public UILabel DescriptionLabel;
    public UIImageButton LootTrigger;

    public TopStatusBar TopBarPrefab;
    TopStatusBar TopBar;
    
    SortSelector sortSelector;
    
    /// <summary>
    /// Remaining cooldown seconds; zero means no cooldown is running.
    /// </summary>
    float TriggerCDTimer;
    /// <summary>
    /// Per-stack counts in StackDataOrigin order, built by
    /// InventoryView.ExpandGlobalNumbersForStack; the card tooltip shows this part apart from the
    /// rest of the stack's count.
    /// </summary>
    int[] NumbersOfGlobal;

	void Awake()
	{
        // Wires the buttons; the sell button copies every later enable change of LootTrigger
        // through OnEnableChanged, starting from its current state.
        UIEventListener.Get(LootTrigger.gameObject).onClick = CollectItem;

        UIEventListener.Get(go_sellButton.gameObject).onClick = SellItem;
        this.sellBoxImageButton = go_sellButton.GetComponent<UIImageButton>();
        this.sellBoxImageButton.isEnabled = LootTrigger.isEnabled;
        LootTrigger.OnEnableChanged = (bool enable) => {
            this.sellBoxImageButton.isEnabled = enable;
        };

        sortSelector = GetComponentInChildren<SortSelector>();
        if (sortSelector != null)
        {
            // Sorting first drops null slots, then sorts by the chosen property (default "star"),
            // jumps to page 0 and refills every page with its 16-slot window; the page count is
            // left as it was.
            sortSelector.optionSlectedHandler += delegate(object go, SimpleEventArgs args)
            {
                SortOptionCfg config = args.data as SortOptionCfg;
                string prop = string.IsNullOrEmpty(config.prop) ? "star" : config.prop;
                // Compacts the array, for example [A, null, B] becomes [A, B], so sorted stacks
                // have no gaps.
                StackData = Array.FindAll(StackData, (element) => element != null);
                SortingCard.TwiceSort(StackData,prop, config.isDesc);
                DraggablePages.SetCurrentPage(0);
                Pages.ForEach((page)=>
                    page.SetContent(StackData, Pages.IndexOf(page) * 16, false)
                );
                SelectedFristItem();
            };
            
            // Rarity filter: a level of 0, or text that fails to parse and leaves 0, shows all
            // cached stacks; any other level keeps only card stacks whose card data Star equals
            // it, so non-card stacks are dropped.
            sortSelector.rareOptionSelectedHandler += delegate(object go, SimpleEventArgs args)
            {
                int levelIdx;
                int.TryParse(args.data.ToString(), out levelIdx);
                if (levelIdx == 0)
                {
                    StackData = this.StackDataCacheAccessor.ToArray();
                }
                else
                {
                    GDS_CardVO vo;
                    StackData = this.StackDataCacheAccessor.FindAll((item) =>{
                        if (item == null || item.card == null) return false;
                        vo = GDSProxy.Instance.gds_GetCard(item.card.baseId);
                        return  vo != null && vo.Star == levelIdx;
                    }).ToArray();
                }
                // Page count is the ceiling of length/16 with a floor of one, for example 17
                // stacks give 2 pages and 0 stacks give 1.
                int total = Mathf.CeilToInt(StackData.Length / 16f);
                total = total == 0 ? 1 : total;
                DraggablePages.SetMaxPageNum(total);
                DraggablePages.SetCurrentPage(0);
                Pages.ForEach((page)=>
                    page.SetContent(StackData, Pages.IndexOf(page) * 16, false)
                    );
                SelectedFristItem();
            };
        }
    }
	
	// Update is called once per frame
	void Update ()
    {
        UpdateTriggerCD();
	}

    /// <summary>
    /// When the cooldown expires, collect is enabled again only if the picker holds at least 1 and
    /// the selection is not a special item.
    /// </summary>
    void UpdateTriggerCD()
    {
        if (TriggerCDTimer > 0)
        {
            TriggerCDTimer -= Time.deltaTime;
            if (TriggerCDTimer <= 0)
            {
                TriggerCDTimer = 0;
                int value = NumberAdjustment.CurrentValue;
                // subscription box now has special handling
                if (CurrentSelectedData != null && CurrentSelectedData.extra != null && ItemProxy.isSpecialItem(CurrentSelectedData.extra.specialType)) {
                    LootTrigger.isEnabled = false;
                }
                else {
                    LootTrigger.isEnabled = (value >= 1);
                }
            }
        }
    }
    
    /// <summary>
    /// Replaces the loaded data: it expands the backpack entries into one slot per stack, seeds the
    /// cache and origin copies, and resets the rarity sprite and sort order markers. Pages are not
    /// rebuilt here; Reset does that.
    /// </summary>
    public void SetContent(InventoryVO vo)
    {
        StackData = null;
        StackDataOrigin = null;
        StackDataCacheAccessor.Clear();
        if (vo != null)
        {
            // Cleared so that the ref call below builds the counts for this data set.
            NumbersOfGlobal = null;// reset
            // build the stack array from the given backpack data
            ExpandStackData(vo.properties, ref StackData);
            if(StackData != null)
                StackDataCacheAccessor.AddRange(StackData);
            StackDataOrigin = StackData == null ? null : (QuestRewardNewVO[])StackData.Clone();

            InventoryView.ExpandGlobalNumbersForStack(vo.properties, vo.numbersOfGlobal, ref NumbersOfGlobal);
        }
        if (sortSelector != null)
        {
            sortSelector.SetRareSortSprite(0);
        }
        CurrentSelectedData = null;
        // Without a sort configuration there are no sort buttons to reset.
        if(sortSelector == null || sortSelector.cfgList == null)
            return;
        for (int i = 0; i < sortSelector.cfgList.Count; i++)
        {
            sortSelector.SortButtonList[i].DisableOrder();
        }
        
    }
    
    /// <summary>
    /// Builds ceil(n/16) pages, with at least one, through DraggablePages. It creates the preview
    /// and the sell box only once, sets the picker step, then selects the first valid item on
    /// CurrentPage or clears the selection.
    /// </summary>
    public void Reset()
    {
        gameObject.SetActive(true);
        if (Pages != null)
        {
            Pages.Clear();
        }
        
        int pageNum = 1;
        if (StackData != null && StackData.Length > 0)
        {
            // create page views
            pageNum = (StackData.Length + 16 - 1) / 16;
            if (pageNum < 1)
                pageNum = 1;
        }

        // Each page's slot size is the prefab collider size plus PagesPadding added to its height.
        BoxCollider col = PagePrefab.GetComponent<BoxCollider>();
        Vector3 pageSize = col.size;
        pageSize.y += PagesPadding;
        DraggablePages.InitPage(pageNum, pageSize, 3, CreatePageView, SetPageContent, PageSwitched, 16, true);
        DraggablePages.SetCurrentPage(0);

        if (ItemPreviewObj == null)
        {
            ItemPreviewObj = Instantiate(ItemPreviewPrefab) as CommonReward;
        }
        ItemPreviewObj.transform.parent = ItemPreviewRoot.transform;
        ItemPreviewObj.transform.localPosition = new Vector3(0f, 0f, -1f);
        ItemPreviewObj.transform.localScale = Vector3.one;
        ItemPreviewObj.SetContent(null);
        
        if (sellBox == null) {
            sellBox = NGUITools.AddChild(gameObject, sellBoxPrefab.gameObject).GetComponent<ItemSellView>();
        }
        sellBox.SetInventoryItem(ItemPreviewPrefab);
        sellBox.ShowIn(false);
        
        NumberAdjustment.Min = 1;
        NumberAdjustment.Step = 1;

        // CurrentPage is whatever PageSwitched last set; when it has no valid item,
        // OnItemSelected(null, -1) empties the preview and the picker.
        bool bRestored = false;
        if (CurrentPage != null)
        {
            bRestored = CurrentPage.SelectNextValidItem(null);
        }
        if (!bRestored)
        {
            OnItemSelected(null, -1);
        }
        
        UpdateStatusBar();
    }

    /// <summary>
    /// Creates the top bar once, hiding its components and hooking the stack-count click, then on
    /// each call blanks gold and friend points and shows the valid stack count.
    /// </summary>
    public void UpdateStatusBar()
    {
        if (TopBar == null && TopBarPrefab != null)
        {
            TopBar = Instantiate(TopBarPrefab) as TopStatusBar;
            TopBar.transform.parent = transform;
            TopBar.transform.localScale = Vector3.one;
            TopBar.transform.localPosition = Vector3.zero;
            TopBar.HideAll();
            TopBar.SetClickResponse(EStatusComponentID.ESC_InventoryStackNum, OnTopBarComponentClicked);
        }
        if (TopBar != null)
        {
            TopBar.SetStatusValue(EStatusComponentID.ESC_Gold, null);
            TopBar.SetStatusValue(EStatusComponentID.ESC_FriendPoints, null);
            int stacksNum = 0;
            if (StackData != null)
            {
                stacksNum = InventoryView.GetValidStackNum(StackData);
            }
            object[] nums = new object[] { stacksNum };
            // The count travels nested, as an object[] inside another object[].
            TopBar.SetStatusValue(EStatusComponentID.ESC_InventoryStackNum, new object[] { nums });
        }
    }
    
    /// <summary>
    /// forceValue 0 enables the collect-page button when any slot in the current 16-slot window has
    /// a positive count; a positive value forces it on and a negative value forces it off. Two
    /// notifications set the enabled state and the opposite gray state.
    /// </summary>
    void UpdateToolBar(int forceValue)
    {
        bool bClaimEnabled = false;
        if (forceValue == 0)
        {
            if (StackData == null)
                return;
            int startIndex = CurrentPageIndex * 16;
            int endIndex = Mathf.Min(StackData.Length, startIndex + 16);
            for (int i = startIndex; i < endIndex; ++i)
            {
                if (StackData[i] != null && StackData[i].count > 0)
                {
                    bClaimEnabled = true;
                    break;
                }
            }
        }
        else
        {
            bClaimEnabled = forceValue > 0;
        }
        
        SideButtonActionVO claimVo = new SideButtonActionVO("collectPage", bClaimEnabled);
        ApplicationFacade.Instance.SendNotification("enable_side_bar", claimVo);
        
        SideButtonGrayVO grayDeck = new SideButtonGrayVO("collectPage", !bClaimEnabled);
        ApplicationFacade.Instance.SendNotification("set_side_bar_gray", grayDeck);
    }

    /// <summary>
    /// Destroys the selected item object, the preview and all page views and drops the page
    /// references; the stack arrays are kept.
    /// </summary>
    public void Clear()
    {
        if (CurrentSelectedItem != null)
        {
            Destroy(CurrentSelectedItem.gameObject);
            CurrentSelectedItem = null;
        }

        if (ItemPreviewObj != null)
        {
            Destroy(ItemPreviewObj.gameObject);
            ItemPreviewObj = null;
        }
        
        if (Pages != null)
        {
            for(int dx = 0; dx < Pages.Count; ++dx)
            {
                if (Pages[dx] != null && Pages[dx].gameObject != null)
                {
                    Destroy(Pages[dx].gameObject);
                    Pages[dx] = null;
                }
            }
            Pages.Clear();
        }
        Pages = null;
        
        CurrentPage = null;
        CurrentSelectedData = null;
    }

    int CalcStacksNum(QuestRewardNewVO[] src)
    {
        int stackNum = InventoryView.CalcStacksNum(src);
        
        return stackNum;
    }
    
    void ExpandStackData(QuestRewardNewVO[] src, ref QuestRewardNewVO[] result)
    {
        InventoryView.ExpandStackData(src, ref result);
    }

    /// <summary>
    /// Returns the position of this exact object in StackDataOrigin, or -1 when it is absent or
    /// nothing is loaded; this stays correct after sorting because sorting only reorders StackData.
    /// </summary>
    private int GlobalIndex(QuestRewardNewVO data)
    {
        return StackDataOrigin == null ? -1 : Array.FindIndex(StackDataOrigin, (e) => ReferenceEquals(e, data));
    }

    /// <summary>
    /// DraggablePages callback: only an empty slot gets a new page, which is given the selection
    /// callback and appended to Pages; the return value reports whether a page was made.
    /// </summary>
    bool CreatePageView(int pageIdx, ref GameObject pageViewObj)
    {
        bool bCreated = false;
        if (pageViewObj == null)
        {
            InventoryBackpackPage invBackpackPage = Instantiate(PagePrefab) as InventoryBackpackPage;
            pageViewObj = invBackpackPage.gameObject;
            invBackpackPage.OnItemSelected = OnItemSelected;
            invBackpackPage.InitItemList();
            if (Pages == null)
                Pages = new List<InventoryBackpackPage>();
            Pages.Add(invBackpackPage);

            bCreated = true;
        }
        return bCreated;
    }

    /// <summary>
    /// Shows the 16-slot window starting at page*16, passing null data when StackData is missing or
    /// shorter than that start.
    /// </summary>
    void SetPageContent(int page, ref GameObject pageViewObj, bool isCrtPage)
    {
        if (pageViewObj == null)
            return;
        InventoryBackpackPage backpackPage = pageViewObj.GetComponent<InventoryBackpackPage>();
        if (backpackPage == null)
            return;
        int startIndex = page * 16;
        if (StackData == null || StackData.Length < startIndex)
        {
            backpackPage.SetContent(null, startIndex, true);
        }
        else
        {
            backpackPage.SetContent(StackData, startIndex, true);
        }
    }
    /// <summary>
    /// Collects the picked quantity of the selected stack. Cards that cannot exceed the deck limit
    /// are checked against free capacity first. While FTE stage 0 is incomplete, the collection is
    /// applied locally. Otherwise a request is sent as type 2 (card id and level) or type 1 (extra
    /// subtype, level 0), and the server result comes back through CollectItemCompleted.
    /// </summary>
    void CollectItem(GameObject obj)
    {
        int num = NumberAdjustment.CurrentValue;
        if (num < 1)
            return;
        
        if (CurrentSelectedData.card != null && CurrentSelectedData.card.canExceed == 0)
        {
            PlayerInfoProxy playerInfoProxy = ApplicationFacade.Instance.RetrieveProxy("PlayerInfoProxy") as PlayerInfoProxy;
            if (playerInfoProxy.WarnCardFull(false, num))
            {
                ApplicationFacade.Instance.SendNotification("notification_full_deck_stop");
                return;
            }
        }
         // Tutorial path: there is no server call, and completion is applied at once and reported
         // to the FTE flow.
         if (FTEProxy.IsInFTEStage() && !FTEProxy.IsStageComplete(0))
        {
            FteCollect();
            ApplicationFacade.Instance.SendNotification("fte_command_msg", "fte_inventory_collect_complete");
            return;
        }
        
            LootTrigger.isEnabled = false;
            // Blocks repeated clicks until UpdateTriggerCD clears the cooldown.
            TriggerCDTimer = TRIGGER_CD_DURATION;
        
            ItemProxy inventoryProxy = ApplicationFacade.Instance.RetrieveProxy("ItemProxy") as ItemProxy;
        
            int type = 0;
            int subtype = 0;
            int level = 0;
            if (CurrentSelectedData.card != null)
            {
                type = 2;
                subtype = CurrentSelectedData.card.id;
                level = CurrentSelectedData.card.level;
            }
            else
            {
                type = 1;
                subtype = CurrentSelectedData.extra.subtype;
            }
        
            inventoryProxy.CollectGlobalInventoryItem(type, subtype, num, level);
        }
    
    void SellItem(GameObject go)
    {
        sellBox.SetContent(CurrentSelectedData, NumberAdjustment.CurrentValue, 2);
    }

    /// <summary>
    /// Sets a slot's count together with its card or extra copy, or clears the slot when num is
    /// zero or less; indices outside the array are ignored.
    /// </summary>
    void UpdateOriginalData(int index, int num)
    {
        if (index >= 0 && index < StackData.Length)
        {
            if (num <= 0)
            {
                StackData[index] = null;
            }
            else
            {
                StackData[index].count = num;
                if (StackData[index].card != null)
                {
                    StackData[index].card.count = num;
                }
                else if (StackData[index].extra != null)
                {
                    StackData[index].extra.count = num;
                }
            }
        }
    }
    
    /// <summary>
    /// Applies a successful collect: it subtracts setValue when given, otherwise the picker value.
    /// An empty stack is removed and the next valid item on the page is selected; otherwise the
    /// same item is selected again to refresh the picker limits.
    /// </summary>
    public void CollectItemCompleted(bool bSuc, int setValue = -1)
    {
        if (bSuc)
        {
            int num = setValue >= 0 ? setValue : NumberAdjustment.CurrentValue;
            CurrentSelectedData.Add(-num);
            int localItem = 0;
            if (NumbersOfGlobal != null)
            {
                int globalIndex = GlobalIndex(CurrentSelectedData);
                // Clamps the global part to the remaining count, for example count 10 and global
                // 4, collecting 8, leaves count 2 and global 2.
                localItem = NumbersOfGlobal[globalIndex];
                if (CurrentSelectedData.count <= localItem)
                {
                    //server sys item reduce , make local exchange configurable item to sys
                    NumbersOfGlobal[globalIndex] = CurrentSelectedData.count;
                }
            }

            if (CurrentSelectedData.count <= 0)
            {
                // Count is fixed at 0 before the slot is cleared, so the count checks below take
                // the empty branch.
                CurrentSelectedData.SetCount(0);
                RemoveItemInList(CurrentSelectedDataIndex);
            }
            
            if (CurrentSelectedItem != null)
            {
                 CurrentSelectedItem.Refresh();
            }

            if (CurrentSelectedData.count <= 0)
            {
                CurrentSelectedData = null;
                bool bUpdated = CurrentPage.SelectNextValidItem(CurrentSelectedItem, true);
                if (!bUpdated)
                {
                    OnItemSelected(null, -1);
                }
            }
            else
            {
                OnItemSelected(CurrentSelectedItem, CurrentSelectedDataIndex);
            }
            
            UpdateStatusBar();
            UpdateToolBar(0);
        }
    }

    /// <summary>
    /// Clears every slot except special items, then rebuilds the pages through Reset.
    /// </summary>
    public void CollectAllItemsCompleted()
    {
        if (StackData != null)
        {
            for (int dx = 0; dx < StackData.Length; ++dx)
            {
                if (StackData[dx] != null && StackData[dx].extra != null && ItemProxy.isSpecialItem(StackData[dx].extra.specialType)) {
                    continue;
                }
                RemoveItemInList(dx);
            }
        }
        OnItemSelected(null, -1);
        Reset();
    }
    
    /// <summary>
    /// Builds one request for the current page. Adjacent slots of the same item merge into entries
    /// "1_subtype:count" for extras or "2_id:level:count" for cards, joined by commas. Special and
    /// null slots are skipped without ending a run. For example, extra 5 x3, extra 5 x2, card 7 lv3
    /// x1 gives "1_5:5,2_7:3:1". The same item in non-adjacent slots produces separate entries.
    /// </summary>
    public void CollectPage()
    {
        if (StackData == null)
            return;
        string param = string.Empty;
        int cardcount = 0;
        int startIndex = CurrentPageIndex * 16;
        int endIndex = Mathf.Min(StackData.Length, startIndex + 16);
        int preType = -1;
        int preSubType = -1;
        int preLevel = -1;
        int tempNumber = 0;
        for (int dx = startIndex; dx < endIndex; ++dx)
        {
            if (StackData[dx] == null)
                continue;
            if (StackData[dx].extra != null) {
                if (ItemProxy.isSpecialItem(StackData[dx].extra.specialType))
                    continue;
                if (preType == 1 && preSubType == StackData[dx].extra.subtype)
                {
                    tempNumber = tempNumber + StackData[dx].count;
                }
                else
                {
                    if (preType != -1)
                    {

                        if (param.Length > 0)
                        {
                            param = param + ",";
                        }
                        param = param + preType + "_" + preSubType;
                        if (preType == 2)
                        {
                            param = param + ":" + preLevel;
                        }
                        param = param + ":" + tempNumber;
                    }
                    preType = 1;
                    preSubType = StackData[dx].extra.subtype;
                    preLevel = -1;
                    tempNumber = StackData[dx].count;
                }
            }
            else if (StackData[dx].card != null)
            {
                if (preType == 2 && preSubType == StackData[dx].card.id && preLevel == StackData[dx].card.level)
                {
                    tempNumber = tempNumber + StackData[dx].count;
                }
                else
                {
                    if (preType != -1)
                    {

                        if (param.Length > 0)
                        {
                            param = param + ",";
                        }
                        param = param + preType + "_" + preSubType;
                        if (preType == 2)
                        {
                            param = param + ":" + preLevel;
                        }
                        param = param + ":" + tempNumber;
                    }
                    preType = 2;
                    preSubType = StackData[dx].card.id;
                    preLevel = StackData[dx].card.level;
                    tempNumber = StackData[dx].count;
                }
                cardcount += StackData[dx].count;
            }
        }
        // The card total for the whole page is checked against deck capacity; a full deck cancels
        // the entire page request.
        if (cardcount > 0)
        {
            PlayerInfoProxy playerInfoProxy = ApplicationFacade.Instance.RetrieveProxy("PlayerInfoProxy") as PlayerInfoProxy;
            if (playerInfoProxy.WarnCardFull(false, cardcount))
            {
                ApplicationFacade.Instance.SendNotification("notification_full_deck_stop");
                return;
            }
        }
        
        // Adds the last pending run, which the loop never writes itself.
        if (preType != -1)
        {
            if (param.Length > 0)
            {
                param = param + ",";
            }
            param = param + preType + "_" + preSubType;
            if (preType == 2)
            {
                param = param + ":" + preLevel;
            }
            param = param + ":" + tempNumber;
        }

        ItemProxy inventoryProxy = ApplicationFacade.Instance.RetrieveProxy("ItemProxy") as ItemProxy;
        if (inventoryProxy != null && param.Length > 0)
        {
            inventoryProxy.CollectGlobalInventoryPage(param);
        }
    }
    
    /// <summary>
    /// Applies a page collect: it clears the non-special slots in the current window, redraws the
    /// page, clears the selection and forces the collect-page button off.
    /// </summary>
    public void CollectPageCompleted()
    {
        int startIndex = CurrentPageIndex * 16;
        int endIndex = Mathf.Min(StackData.Length, startIndex + 16);
        for (int dx = startIndex; dx < endIndex; ++dx)
        {
            if (StackData[dx] != null && StackData[dx].extra != null && ItemProxy.isSpecialItem(StackData[dx].extra.specialType)) {
                continue;
            }

            RemoveItemInList(dx);
        }

        CurrentPage.SetContent(StackData, startIndex, true);
        OnItemSelected(null, -1);
        UpdateStatusBar();
        UpdateToolBar(-1);
    }
    
    /// <summary>
    /// Records the shown page and highlights the selection again when its StackData index falls on
    /// this page.
    /// </summary>
    void PageSwitched(int pageIdx, GameObject pageView)
    {
        CurrentPageIndex = pageIdx;
        CurrentPage = pageView.GetComponent<InventoryBackpackPage>();
        
        if (CurrentSelectedData != null)
        {
            bool bFound = InventoryView.IsItemInPage(pageIdx, CurrentSelectedDataIndex);
            if (bFound)
            {
                CurrentPage.SelectItem(CurrentSelectedData);
            }
        }

        UpdateToolBar(0);
    }

    /// <summary>
    /// Central selection routine, used by page clicks, collect results and pinging. It moves the
    /// highlight on all pages, fills the preview and the tooltip, resets the picker, plays a sound
    /// and sets the final collect and sell button states; a negative index clears everything.
    /// </summary>
    void OnItemSelected(CommonReward item, int index, bool onlySelect=false)
    {
        if (CurrentSelectedItem != null)
        {
            CurrentSelectedItem.Highlight(false);
        }
        CurrentSelectedItem = item;
        CurrentSelectedDataIndex = index;
        foreach(var page in Pages)
        {
            page.SelectedItem = CurrentSelectedItem;
        }
        if (item != null)
        {
            item.Highlight(true);
        }
        
        if (index >= 0 && StackData.Length > 0)
        {
            CurrentSelectedData = StackData[index];

            // subscription box now has special handling
            LootTrigger.isEnabled = (CurrentSelectedData != null && CurrentSelectedData.extra != null 
                                    && !ItemProxy.isSpecialItem(CurrentSelectedData.extra.specialType) 
                                    && CurrentSelectedData.count > 0);

            ItemPreviewObj.SetContentCustomly(CurrentSelectedData, true, false, true);

            if (CurrentSelectedData.extra != null)
            {
                // Extra items show their name and description lines, separated by NGUI colour
                // tags.
                string tooltip = string.Concat("[FFF1A4]", CurrentSelectedData.extra.fix_name, "\n",
                                                                        "[FFFFFF]", CurrentSelectedData.extra.fix_desc);
                
                PrideRo.Utils.SetLabel(DescriptionLabel, tooltip);

                // Opening the subscription reward module is skipped when onlySelect is true.
                if (HAS_SUBSRIPTION_BOX && item.Data.extra.specialType == SpecialItemType.SubscriptionBox) {
                    LootTrigger.isEnabled = false;
                    if (!onlySelect) {
                        ApplicationFacade.Instance.SendNotification("show_module_subscription_reward", CurrentSelectedData.extra.gId.ToString());
                    }
                }
            }
            else if (CurrentSelectedData.card != null)
            {
                string cardName = DataStr.getString("card.name." + CurrentSelectedData.card.id);
                string skillName = DataStr.getString("skill.name." + CurrentSelectedData.card.skillId);
                string skillDesc = DataStr.getString("skill.desc." + CurrentSelectedData.card.skillId);
                
                // The tooltip splits the card count into the NumbersOfGlobal part and the
                // remainder, each shown only when positive, for example count 7 and global 3 show
                // 3 and 4.
                int originCount = NumbersOfGlobal != null ? NumbersOfGlobal[GlobalIndex(CurrentSelectedData)] : 0;// origin local item count
                int localCount = CurrentSelectedData.count - originCount;
                
                string tooltip = string.Concat("[FFF1A4]",
                                               cardName , 
                                               originCount > 0 ? "\n[E08000]" + DataStr.getString("common.tag.crossRealmItem", originCount) : string.Empty, 
                                               localCount > 0 ? "\n[E08000]" + DataStr.getString("common.tag.localItem", localCount) : string.Empty,
                                               "\n[FFF1A4]" + DataStr.getString("common.card.lv", CurrentSelectedData.card.level),
                                               "\n[FFF1A4]",
                                               skillName , 
                                               "\n[FFFFFF]" , 
                                               skillDesc);
                PrideRo.Utils.SetLabel(DescriptionLabel, tooltip);
            }
            
            
        }
        else
        {
            ItemPreviewObj.SetContentCustomly(null, false);
            DescriptionLabel.text = string.Empty;
            CurrentSelectedData = null;
            CurrentSelectedDataIndex = -1;
        }

        // With no selection the picker ends up with minimum 0, maximum 0 and current value 0.
        ResetNumberAjustment(CurrentSelectedData);

        // play sfx
        if (CurrentSelectedData != null)
        {
            if (CurrentSelectedData.extra != null)
            {
                InventoryView.PlayInventorySFX(1, CurrentSelectedData.extra.subtype);
            }
            else if (CurrentSelectedData.card != null)
            {
                InventoryView.PlayInventorySFX(1);
            }
        } 
        
        DescriptionPanel.resetPosition = true;
        // Final state: collect needs both a view item and an index, and is off for special items
        // and for subscription boxes when that flag is set; sell needs only the item and the
        // index.
        bool enable = (item != null && index >= 0);
        LootTrigger.isEnabled = enable && !(CurrentSelectedData != null && CurrentSelectedData.extra != null
                                    && (ItemProxy.isSpecialItem(CurrentSelectedData.extra.specialType)
                                        || (HAS_SUBSRIPTION_BOX && CurrentSelectedData.extra.specialType == SpecialItemType.SubscriptionBox)));
        this.sellBoxImageButton.isEnabled = enable;
    }
    
    /// <summary>
    /// Sets the maximum to the smaller of stack capacity and count, for example capacity 99 and
    /// count 150 give 99, and starts the value at the minimum of 1.
    /// </summary>
    void ResetNumberAjustment(QuestRewardNewVO crtSelectedData)
    {
        NumberAdjustment.Min = 0;
        int cap = 0;
        int count = 0;
        if (crtSelectedData != null && crtSelectedData.count > 0)
        {
            NumberAdjustment.Min = 1;
            cap = InventoryView.CalcStackCapacity(crtSelectedData);
            count = crtSelectedData.count;
        }
        NumberAdjustment.Max = Mathf.Min(cap, count);
        NumberAdjustment.SetCurrent(NumberAdjustment.Min);
    }
     
    /// <summary>
    /// Clicking the stack count opens a confirmation about backpack space.
    /// </summary>
    void OnTopBarComponentClicked(EStatusComponentID id)
    {
        switch (id)
        {
        case EStatusComponentID.ESC_InventoryStackNum:
            ConfirmationVO vo = new ConfirmationVO(DataStr.getString("chrome.backpackSpace.confirmation"), string.Empty, 1); 
            ApplicationFacade.Instance.SendNotification("showConfirmation", vo);
            break;
        default:
            break;
        }
    }

    /// <summary>
    /// Searches the pages in order for the card id, which Convert.ToInt32 parses; it does nothing
    /// when that stack is already selected. Otherwise it switches to the page, selects index
    /// 16*p+idx and replays a click on the item; when no page holds the card, the selection is
    /// cleared.
    /// </summary>
    public void PingCard(string cardid)
    {
        int idx = 0;
        for( int p = 0; p < Pages.Count; ++p)
        {
            CommonReward selected = Pages[p].SelectItem(Convert.ToInt32(cardid), ref idx);
            if(selected == null)
                continue;
            if(CurrentSelectedData == selected.Data)
                return;
            DraggablePages.SetCurrentPage(p);
            OnItemSelected(selected, (16 * p) + idx,false);
            CurrentPage.SelectedItem = null;
            CurrentPage.OnItemClicked(selected.gameObject);
            return;
        }
        OnItemSelected(null, -1, false);
    }

    /// <summary>
    /// Resolves the fixed tutorial target names to the plus button or the collect button, and
    /// returns null for any other name.
    /// </summary>
    public GameObject GetPingObjectByName(string objname)
    {
        if(objname == "module_global_inventory_plus_button_2410")
            return NumberAdjustment.PlusButton.gameObject;
        if(objname == "module_global_inventory_collect_button")
            return LootTrigger.gameObject;
        return null;
    }
    
    /// <summary>
    /// Without a count, the stack leaves the cache and its slot becomes null; with a count, that
    /// amount is subtracted from the cache entry that Equals the slot.
    /// </summary>
    void RemoveItemInList(int index, int? removeCount = null)
    {
        bool bRemove = !removeCount.HasValue;
        if (bRemove)
        {
            StackDataCacheAccessor.Remove(StackData[index]);
            StackData[index] = null;

        }
        else
        {
            int toRemoveCount = removeCount.Value;
            StackDataCacheAccessor.Find((data) => data.Equals(StackData[index])).count -= toRemoveCount;
            
        }
    }
    /// <summary>
    /// Selects the first valid item of the current page, or clears the selection when there is
    /// none.
    /// </summary>
    private void SelectedFristItem()
    {
        if(CurrentPage == null)
            return;
        
        if (!CurrentPage.SelectNextValidItem(null))
        {
            OnItemSelected(null, -1);
        }
    }
    /// <summary>
    /// Tutorial collect: it reports success with the picker's current value, with no server round
    /// trip.
    /// </summary>
    void FteCollect()
    {
		int num = (NumberAdjustment != null ? NumberAdjustment.CurrentValue : 1);
		
        CollectItemCompleted(true, NumberAdjustment.CurrentValue);
    }
}
