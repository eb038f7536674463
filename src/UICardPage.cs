/*
 * Shows a paged grid of card view-models through a draggable pager that keeps three page views and
 * reuses them as the user scrolls. Two lists are held: itemsVo is the full data, and curItemsVo is
 * the rarity-filtered, sorted list that the pages index into. SetPageContents must run first: it
 * applies the rarity filter and sort, initialises the pager once and sets the page count. Later
 * edits go through SetItemsList, which keeps both lists in step and resizes the pager. Page views
 * are filled by a coroutine a few slots per frame, so filling is skipped while the object is
 * inactive and done again in OnEnable.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class UICardPage : MonoBehaviour
{
    /// <summary>
    /// Handler types that SetHandeler assigns to the public fields below, so other code can reach
    /// them through this page.
    /// </summary>
    public delegate PageEventHandlerResult ClickHandler(UICardPageItem item);
    public delegate PageEventHandlerResult DragStartHandler(UICardPageItem item);
    public delegate PageEventHandlerResult DropHandler(UICardPageItem item);

    public delegate PageEventHandlerResult MarkCardHandler(UICardPageItem item, bool isMarked);
    public delegate void MarkCardNotification(UICardPageItem item, bool isMarked);

    /// <summary>
    /// How SetPageContents treats rarity and sort: Reset clears the sort property and direction and
    /// applies rarity 0, ResetAsCache applies the current rarity index and sort again, and
    /// DontReset shows the data as given.
    /// </summary>
    public enum ResetRareType
    {
        DontReset,
        Reset,
        ResetAsCache
    }

    // grid contents setup
    public int row;
    /// <summary>
    /// row * column gives perPageItemCount, which is worked out in Awake, or again in UpdateMaxPage
    /// if it is still below 1.
    /// </summary>
    public int column;

    // Ordering setup
    public bool descSort = true;

    // Padding arounding page view and item view
    public Vector2 pagePadding;
    /// <summary>
    /// pagePadding is added to the clip panel size to get each page's size in InitDragPage.
    /// </summary>
    public Vector2 itemPadding;

    // For storing all infomation of this page
    public UICardPageItem itemPrefab;
    public UIDraggablePages dragPage;

    // sort buttons view
    public SortSelector sortSelector;

    public bool isShowMarkButton;
    public bool enableClickAndDrag;
    public bool alwaysSortByCustom;

    /// <summary>
    /// After each ReSort, the checkbox of this item's view is ticked if a page view holds it.
    /// </summary>
    public UICardPageItemVO currentFocusPageItem;
    public bool needResortOnEnable;
    public Action<UICardPageItemVO, UICheckbox> listenerMarkHandler;

    /// <summary>
    /// Page p shows curItemsVo[p * perPageItemCount] onward; slots past the end are cleared.
    /// </summary>
    private List<UICardPageItemVO> curItemsVo;
    private List<UICardPageItemVO> itemsVo;

    // We need enough collect in order to use dragPage
    private UICardPageItemCollect[] itemCollects;

    public UICardPageItem CurDraggingItem;
    public UICardPage.DropHandler dropHandler;
    public UICardPage.ClickHandler clickHandler;
    public UICardPage.DragStartHandler dragStartHandler;
    public UICardPage.MarkCardNotification markCardNatification;
    public UICardPage.MarkCardHandler markCardHandler;

    // Notify other ui class when cur page was changed
    public Action<int> OnCurPageChangedHandler;

    // Notify other ui class when sort selector was created
    public Action OnSortSelectorCreate;

    /// <summary>
    /// The view of the page currently shown, set by SetItemContent whenever it fills the page equal
    /// to dragPage.CurrentPage; null until a first fill.
    /// </summary>
    private UICardPageItemCollect currentCollect;
    private bool isCanDragX = true;

    // We can init independently, but not need to inint every time when we call SetPageContents
    private Boolean isDragPageInit;

    public Action<UICardPageItemVO, UICardPageItem> OnSetItemContent;

    private int perPageItemCount;

    // Is this card page contains many page
    private int maxPage;

    private bool isShowPartySymbol = true;

    /// <summary>
    /// Sort property kept for later filtering; null makes ReSort fall back to "star".
    /// </summary>
    private string mProp1;
    private Boolean mDesc1 = true;
    /// <summary>
    /// Rarity filter index; 0 means no filter, and SetItemsList then edits only curItemsVo.
    /// </summary>
    private int curRareIndex;

    private SimpleEventArgs rareSortArgs;
    /// <summary>
    /// Created on first use and reused, so UpdateRareSort does not allocate new args each time.
    /// </summary>
    private SimpleEventArgs RareSortArgs
    {
        get
        {
            if (null == rareSortArgs)
            {
                rareSortArgs = new SimpleEventArgs(null);
            }
            return rareSortArgs;
        }
        set { rareSortArgs = value; }
    }

    public bool CanDragX
    {
        get { return isCanDragX; }
        set { isCanDragX = value; }
    }

    private bool canDragY;

    /// <summary>
    /// Unlike CanDragX, this setter also turns the drag page component on or off.
    /// </summary>
    public bool CanDragY
    {
        get { return canDragY; }
        set
        {
            canDragY = value;
            SetDragPageEnable(value);
        }
    }

    #region Public API

    /// <summary>Set event hander for ui page</summary>
    /// <param name="dropEvent">dropEvent will be fire when user drag item in card data to the current card page</param>
    /// <param name="clickEvent">clickEvent will be fire when player click item in the current card page</param>
    public void SetHandeler(
        UICardPage.DropHandler dropEvent = null,
        UICardPage.ClickHandler clickEvent = null,
        UICardPage.DragStartHandler dragStartEvent = null,
        UICardPage.MarkCardHandler markCardEvent = null,
        UICardPage.MarkCardNotification notificationMarkEvent = null)
    {
        dropHandler = dropEvent;
        clickHandler = clickEvent;
        dragStartHandler = dragStartEvent;
        markCardHandler = markCardEvent;
        markCardNatification = notificationMarkEvent;
    }

    /// <summary>
    /// Binds all five handlers to the observer's methods at once.
    /// </summary>
    public void SetHandeler(ICardPageObserver observer)
    {
        dropHandler = observer.OnCardDragIn;
        clickHandler = observer.OnCardItemClicked;
        dragStartHandler = observer.OnStartDragInCard;
        markCardHandler = observer.OnCardItemMarkedInquire;
        markCardNatification = observer.OnCardItemMarkedNotification;
    }

    public bool MDesc
    {
        get { return mDesc1; }
        set { mDesc1 = value; }
    }

    /// <summary>Set page content for card page</summary>
    /// <param name="data">data will be displayed in this card page.Please make sure every thing in the data is right</param>
    /// <param name="page">0 shows the first page, otherwise the current page is kept</param>
    public void SetPageContents(List<UICardPageItemVO> data, int page = 0, ResetRareType resetRare = ResetRareType.Reset)
    {
        // Null data is ignored, and the previous contents stay.
        if (null == data)
        {
            return;
        }

        itemsVo = data;

        if (resetRare == ResetRareType.Reset) // 清除Item排序状态
        {
            mProp1 = null;
            MDesc = true;

            // RareSort with 0 reaches SetRareSort; without a sortSelector that only sets
            // curItemsVo to itemsVo, otherwise the data is filtered at rarity 0 and sorted by
            // "star" descending.
            RareSort(this, new SimpleEventArgs(0));
        }
        else if (resetRare == ResetRareType.ResetAsCache)
        {
            SetReareSortAsCache(null);
        }
        else
        {
            // curItemsVo now refers to the same list as itemsVo, so edits through SetItemsList
            // change both.
            curItemsVo = itemsVo;
            UpdateMaxPage();
        }

        InitDragPage();
        // The page count is worked out again after filtering, for example 23 items on a 3x3 grid
        // give ceil(23/9) = 3 pages.
        UpdateMaxPage();
        if (page == 0)
        {
            ToTheFirstPage();
        }
        else
        {
            // Keeps the current page index; SetCurrentPage ignores it if it is past the new page
            // count.
            SetCurrentPage(GetCurPage());
        }

        if (sortSelector == null || sortSelector.SortButtonList == null)
        {
            return;
        }

        // Every sort button is set back to descending with its order display off, to match the
        // reset sort state.
        for (int i = 0; i < sortSelector.SortButtonList.Length; i++)
        {
            sortSelector.SortButtonList[i].DisableOrder();

            sortSelector.cfgList[i].isDesc = true;
        }
    }

    public void SetPageContents(List<DeckItemVO> data, int page = 0, ResetRareType resetRare = ResetRareType.Reset)
    {
        // Each DeckItemVO is wrapped in a new, unmarked view-model.
        List<UICardPageItemVO> list = data.ConvertAll(vo => new UICardPageItemVO(vo));
        SetPageContents(list, page, resetRare);
    }

    public void ClearPageContent(bool clearData = true)
    {
        // Clearing the data also resets the rarity filter and returns to the first page; the page
        // views are blanked either way, so with clearData false the next refresh can fill them
        // again from the kept data.
        if (clearData)
        {
            curItemsVo = itemsVo = null;

            curRareIndex = 0;

            ToTheFirstPage();
        }

        if (null != itemCollects)
        {
            for (int i = 0; i < itemCollects.Length; i++)
            {
                if (null != itemCollects[i])
                {
                    itemCollects[i].Clear();
                }
            }
        }
    }

    public void SetDragPageEnable(bool setEnable)
    {
        dragPage.enabled = setEnable;
    }

    public void CancelItemsMarked(bool refreshView = false)
    {
        // Runs through SetItemsList, so while a rarity filter is active both the full and filtered
        // lists are cleared; refreshView redraws the current page.
        SetItemsList(itemList => {
            // 清除所有标记为选中的Item，下次切换Page时，这个Item就是全新的，不会处于选中状态
            itemList.ForEach(item => { item.isMarked = false; });
        }, refreshView);
    }
    #endregion

    #region unity hander
    void Awake()
    {
        // The per-page count is fixed here, before any content arrives.
        UpdatePerPageItemCount();
    }

    IEnumerator Start()
    {
        // Replaces the prefab reference with a live instance; OnSortSelectorCreate must be set
        // before this runs to be called.
        InitSortSelector();
        yield return null;
    }

    void OnEnable()
    {
        // Update current page content when this ui active
        if (isDragPageInit)
        {
            // SetCollectContent and PageSwitched do nothing while inactive, so the current page is
            // filled again on activation.
            UpdateCurrentPageContent();
        }
    }

    void OnDisable()
    {
        // Cache can be clear here, but we found that may make performance issue
    }
    #endregion


    #region Private

    // Init page
    public void InitDragPage()
    {
        // Runs only once; later SetPageContents calls reuse the three page views.
        if (isDragPageInit)
        {
            return;
        }

        isDragPageInit = true;

        // Init 3 pages for showing
        itemCollects = new UICardPageItemCollect[3];

        // Page size is the parent clip range's z and w components plus pagePadding.
        Vector2 pageSize = new Vector2(dragPage.ClipPanelOfParent.clipRange.z, dragPage.ClipPanelOfParent.clipRange.w);
        pageSize += pagePadding;

        int pageCount = 9999;
        // CreatePageView builds views, SetCollectContent fills pages other than the current one,
        // and PageSwitched fills the new current page; the real page count is set later by
        // UpdateMaxPage through SetMaxPageNum.
        dragPage.InitPage(1, pageSize, 3, CreatePageView, SetCollectContent, PageSwitched, pageCount, true);
    }

    // Create a class for handle items
    bool CreatePageView(int pageIdx, ref GameObject pageViewObj)
    {
        // Takes the first empty slot of the three; when all three exist it returns false, so no
        // more than three views are made.
        bool isPageCreated = false;

        for (int i = 0; i < itemCollects.Length; i++)
        {
            // Find null item collect
            if (null == itemCollects[i])
            {
                itemCollects[i] = (NGUITools.AddChild(gameObject)).
                    AddComponent<UICardPageItemCollect>();

                // Set up
                itemCollects[i].SetRowAndColumn(row, column, itemPadding);
                // Each new view gets the grid layout, the item prefab and this page, then the
                // current party-symbol state and mark listener, so views made later match earlier
                // ones.
                itemCollects[i].InintCollect(itemPrefab, this);

                // Assign  
                pageViewObj = itemCollects[i].gameObject;

                SetItemsSymbolEnable(itemCollects[i]);

                if (listenerMarkHandler != null)
                {
                    itemCollects[i].ForEachItems(item => { item.listenerMarkHandler = listenerMarkHandler; });
                }

                isPageCreated = true;
                break;
            }
        }

        return isPageCreated;
    }

    void SetCollectContent(
            int pageIdx,
            ref GameObject pageViewObj,
            bool isCrtPage)
    {
        // The current page is left to PageSwitched; both skip inactive objects because Unity
        // cannot start coroutines on them.
        if (gameObject.activeInHierarchy && pageIdx != dragPage.CurrentPage)
        {
            StartCoroutine(SetItemContent(pageIdx, pageViewObj.GetComponent<UICardPageItemCollect>()));
        }
    }

    void PageSwitched(int pageIdx, GameObject pageViewObj)
    {
        if (gameObject.activeInHierarchy)
        {
            StartCoroutine(SetItemContent(pageIdx, pageViewObj.GetComponent<UICardPageItemCollect>()));
        }

        if (OnCurPageChangedHandler != null)
        {
            OnCurPageChangedHandler(pageIdx);
        }
    }

    private void InitSortSelector()
    {
        if (null == sortSelector)
        {
            return;
        }

        // After this line sortSelector refers to the instance made as a child, not the prefab.
        sortSelector = NGUITools.AddChild(gameObject, sortSelector.gameObject).GetComponent<SortSelector>();
        // The selector is placed far from the visible area.
        sortSelector.transform.localPosition = new Vector3(9999, 9999, -200);
        // The selector's rarity and sort choices feed back into RareSort and OnSortCards.
        sortSelector.rareOptionSelectedHandler += RareSort;
        sortSelector.optionSlectedHandler += OnSortCards;

        if (OnSortSelectorCreate != null)
        {
            OnSortSelectorCreate();
            // The create callback is cleared after one call.
            OnSortSelectorCreate = null;
        }
    }

    IEnumerator SetItemContent(int pageIdx, UICardPageItemCollect collect)
    {
        // The view becomes current before the null checks, so even an empty page's view is
        // tracked.
        if (pageIdx == dragPage.CurrentPage)
        {
            currentCollect = collect;
        }

        if (null == collect || null == curItemsVo)
        {
            yield break;
        }
        
        int waitTimes = 3;
        int dataIndex = pageIdx * perPageItemCount;
        for (int i = 0; i < perPageItemCount; i++)
        {
            // Slots past the data get null, which clears them; for example with 9 per page, page 2
            // of 23 items starts at index 18, fills slots 0-4 and clears 5-8.
            UICardPageItemVO data = dataIndex < curItemsVo.Count ? curItemsVo[dataIndex] : null;
            UICardPageItem item = collect.SetItemContent(i, data); 
            if (OnSetItemContent != null)
            {
                OnSetItemContent(data, item);
            }

            // Yields after slots 0, 3, 6, ...; with 9 slots that is slot 0 in the first frame, 1-3
            // in the next, then 4-6, then 7-8.
            if (i % waitTimes == 0)
            {
                yield return null;
            }

            dataIndex++;
        }
    }

    private void UpdateCurrentPageContent()
    {
        if (!gameObject.activeInHierarchy)
        {
            return;
        }

        StartCoroutine(SetItemContent(GetCurPage(), currentCollect));
    }

    private void UpdateRareSort()
    {
        // Index 0 drops the filter without sorting again; any other index filters and sorts again
        // through RareSort with the shared args.
        if (curRareIndex == 0)
        {
            curItemsVo = itemsVo;
            sortSelector.SetRareSortSprite(curRareIndex);
        }
        else
        {
            RareSortArgs.data = curRareIndex;
            RareSort(this, RareSortArgs);
        }
    }

    public int GetCurPage()
    {
        return dragPage.CurrentPage;
    }

    #endregion

    #region 管卡片的展示的顺序

    public void RecoverySort()
    {
    }

    public GameObject FindSlotObject(int slotId)
    {
        // Finds the card in the filtered list, switches to its page (index 20 with 9 per page
        // gives page 2), then looks for its view; null if the filter hides it.
        int position = curItemsVo.FindIndex(delegate(UICardPageItemVO item)
        {
            return item.data.id == slotId;
        });

        if (position >= 0)
        {
            SetCurrentPage(position / perPageItemCount);
        }
        else
        {
            return null;
        }

        return FindItemById(slotId);
    }

    /// <summary>
    /// Searches all three page views, including pages not shown, and returns the first match.
    /// </summary>
    public GameObject FindItemById(int cardId)
    {
        if (itemCollects == null)
        {
            return null;
        }

        int index;
        for (int i = 0; i < itemCollects.Length; i++)
        {
            if (itemCollects[i] != null)
            {
                if (itemCollects[i].GetItemById(cardId, out index) != null)
                {
                    return itemCollects[i].GetItemByIndex(index).gameObject;
                }
            }
        }

        return null;
    }

    public void SetReareSortAsCache(string name)
    {
        // Applies the current rarity and sort again without jumping to the first page.
        SetRareSort(this, new SimpleEventArgs(curRareIndex), false);
    }

    #endregion

    public GameObject PintItemFromAll(int cardId)
    {
        // Same search and page switch as FindSlotObject.
        int position = curItemsVo.FindIndex(delegate(UICardPageItemVO item)
        {
            return item.data.id == cardId;
        });

        if (position >= 0)
        {
            SetCurrentPage(position / perPageItemCount);
        }
        else
        {
            return null;
        }

        return FindItemById(cardId);
    }

    // 取消由DeckItemVO表示的卡片的标记状态
    public bool CancelSigleItemMarked(DeckItemVO data, bool show = false)
    {
        // Matches by DeckItemVO reference in the full list, not the filtered one.
        UICardPageItemVO result = itemsVo == null ? null : itemsVo.Find((UICardPageItemVO vo) => { return vo.data == data; });

        // Found it in data
        if (result != null)
        {
            result.isMarked = false;
            UpdateCurrentPageContent();

            return true;
        }

        return false;
    }

    public void SetItemMarked(DeckItemVO data, bool show=true)
	{
        // Matches by gid rather than by reference.
        SetItemsList(voList =>
        {
            UICardPageItemVO found = voList.Find(item => item.data.gid == data.gid);
            if (found != null)
            {
                found.isMarked = show;
            }
        });
		UpdateCurrentPageContent();
	}

    public void DeleteItemsList(List<UICardPageItemVO> list)
    {
        if (list == null)
        {
            return;
        }

        SetItemsList(itemList =>
        {
            for (int i = 0, max = list.Count; i < max; i++)
            {
                itemList.Remove(list[i]);
            }
        });

        UpdateCurrentPageContent();
    }
	
	public GameObject PingFirstItem()
	{
		// Only answers on the first page, where slot 0 holds the first card.
		if(isFirstPage() && null != currentCollect)
		{
			return currentCollect.GetItemByIndex(0).gameObject;
		}
		
		return null;
    }

    public void RemoveMarkedCards()
    {
        // Removes marked cards from the list or lists and redraws the current page if the page
        // count is unchanged.
        SetItemsList(voList => { voList.RemoveAll(vo => vo.isMarked); }, true);
    }

    public static string GetErrorStr(ECardPageErrorType errkey)
    {
        // Maps an error type to a localised string by key; any other value gives an empty string.
        switch (errkey)
        {
            case ECardPageErrorType.CARD_FULL:
                return DataStr.getString("deck.editTip.full");

            case ECardPageErrorType.CARD_DUPLICATED:
                return DataStr.getString("deck.editTip.duplicated");

            case ECardPageErrorType.CARD_IN_PARTY:
                return DataStr.getString("card.status.inParty");

            case ECardPageErrorType.CARD_LOCKED:
                return DataStr.getString("card.status.wasLocked");

            default:
                return string.Empty;
        }
    }

    public void RareSort(object sender, SimpleEventArgs args)
    {
        SetRareSort(sender, args);
    }

    private void SetRareSort(object sender, SimpleEventArgs args, bool toTheTop = true)
    {
        // Missing args or no selector drop the filter, so all items are shown.
        if (args == null || args.data == null || sortSelector == null)
        {
            // as initial content, rare is all
            curItemsVo = itemsVo;
            return;
        }

        // args.data may be an int or a numeric string, because it is parsed from its text form.
        int rare = int.Parse(args.data.ToString());
        
        curRareIndex = rare;


        // curItemsVo is rebuilt from the full list for this rarity, then the page count and sort
        // follow.
        SortingCard.RareSelect(itemsVo, ref curItemsVo, rare);
        sortSelector.SetRareSortSprite(rare);

        UpdateMaxPage();

        ReSort(mProp1, mDesc1, toTheTop);
    }

    public void ReSort(string prop1 = null, Boolean desc1 = true, bool toTheFirst = true)
    {
        // An empty or null property becomes "star", and it is kept for later filtering.
        mProp1 = String.IsNullOrEmpty(prop1) ? "star" : prop1;
        mDesc1 = desc1;

        SortingCard.TwiceSort2(curItemsVo, mProp1, desc1);

        if (toTheFirst)
        {
            ToTheFirstPage();
        }
        else
        {
            UpdateCurrentPageContent();
        }

        if (currentFocusPageItem != null)
        {
            var targetItem = FindItemById(currentFocusPageItem.data.id);
            if (targetItem != null)
            {
                var pageItem = targetItem.GetComponent<UICardPageItem>();
                var check = targetItem.GetComponent<UICheckbox>();
                // Only ticks an unticked checkbox, so it never clears a tick.
                if (pageItem != null && check != null && !check.isChecked)
                {
                    check.isChecked = true;
                }
            }
        }
    }

    public void SetCurrentPage(int pageIndex)
    {
        // Requests at or past the page count are ignored.
        if (dragPage != null && pageIndex < dragPage.MaxPageNum())
        {
            dragPage.SetCurrentPage(pageIndex);
        }
    }

    private void ToTheFirstPage()
    {
        SetCurrentPage(0);
    }

    private void OnSortCards(object sender, SimpleEventArgs args)
    {
        // Arguments that are not a SortOptionCfg are ignored; a valid choice sorts and jumps to
        // the first page.
        SortOptionCfg cfg = args.data as SortOptionCfg;
        if (cfg != null)
        {
            ReSort(cfg.prop, cfg.isDesc);
        }
    }

    public void DeleteItem(UICardPageItemVO deleteDate, int page = 0)
    {
        // Removes the item and redraws the current page if the page count did not change.
        SetItemsList(list => list.Remove(deleteDate), true);
    }

    // 将新选出的卡放入卡片展示池
    public void AddItem(UICardPageItemVO addData, int curPage)
    {
        // Appended first, then rarity and sort are applied again so the card lands in sorted order
        // without changing page.
        SetItemsList(list => list.Add(addData));
        SetReareSortAsCache(null);
    }

    private bool UpdateMaxPage()
    {
        if (curItemsVo == null)
        {
            return false;
        }

        if (perPageItemCount < 1)
        {
            UpdatePerPageItemCount();
        }

        // An empty list still gets one page; 10 items with 9 per page give ceil(1.11) = 2.
        maxPage = curItemsVo.Count < 1 ? 1 : Mathf.CeilToInt((float)curItemsVo.Count / perPageItemCount);
        // Returns true only when the pager's count actually changed.
        if (dragPage.MaxPageNum() != maxPage)
        {
            dragPage.SetMaxPageNum(maxPage);
            return true;
        }

        return false;
    }

    private void SetItemsSymbolEnable(UICardPageItemCollect collect)
    {
        collect.ForEachItems(delegate(UICardPageItem item)
        {
            item.setEnablePartySymbol(isShowPartySymbol);
        });
    }

    public void SetPartySymbolActive(bool needActive)
    {
        // The flag is kept so page views made later also get it.
        isShowPartySymbol = needActive;
        if (itemCollects == null)
        {
            return;
        }

        for (int i = 0; i < itemCollects.Length; i++)
        {
            if (null == itemCollects[i])
            {
                continue;
            }
            SetItemsSymbolEnable(itemCollects[i]);
        }
    }

    /// <summary>
    /// Applies an edit to the full list as well as the filtered list while a rarity filter is
    /// active, then resizes the pager if the count changed.
    /// </summary>
    private void SetItemsList(System.Action<List<UICardPageItemVO>> action, bool resetContent = false)
    {
        if (action == null || itemsVo == null)
        {
            return;
        }

        int old_count = curItemsVo.Count;
        if (curRareIndex != 0)
        {
            action(itemsVo);
        }
        action(curItemsVo);

        //UpdateMaxPage()和SetCurrentPage(GetCurPage())实际上是在重置dragPage.currentPage为0，dragPage.reset()
        //itemCollects中除当前页，其他页面，内容都为空，以免lagtree触发loadAsync
        if (curItemsVo.Count != old_count && UpdateMaxPage())
        {
            SetCurrentPage(GetCurPage());
            return;
        }

        // resetContent only matters when the page count did not change, because that branch
        // returned.
        if (resetContent)
        {
            UpdateCurrentPageContent();
        }
    }

    private bool isFirstPage()
    {
        return dragPage != null && dragPage.CurrentPage == 0;
    }

    public void ReplaceItem(UICardPageItemVO oldData, UICardPageItemVO newData)
    {
        // Does nothing until a page view is current; the match is by DeckItemVO reference, and
        // rarity and sort are applied again afterwards.
        if (currentCollect != null)
        {
            SetItemsList(list =>
            {
                int index = list.FindIndex(item => item.data == oldData.data);
                if (index >= 0 && index < list.Count)
                {
                    list[index] = newData;
                }
            });

            SetReareSortAsCache(null);
        }
    }

    private void UpdatePerPageItemCount()
    {
        perPageItemCount = row * column;
    }

    public int GetCurrentVoCount()
    {
        // Counts the filtered list, so it can be smaller than the full data.
        return curItemsVo == null ? 0 : curItemsVo.Count;
    }
}
