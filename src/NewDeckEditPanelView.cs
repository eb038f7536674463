/*
 * Runs the deck editor panel shared by the normal deck editor and the wall battle mode: a card
 * list page on one side and a storage area of squad slots on the other. The editMode setter picks
 * the active header, SetCardPage builds the list items from DeckItemVOs, and drops in either
 * direction are judged by WillCardDragIn or WillCardDragOut against detectionAreaCollider.
 * inPartesCards and tempVO hold the shared state: the set of base ids already placed in a party,
 * and the list items whose parted flag mirrors that set. The open and close animations decide in
 * OnAniEnd whether to refresh the page or raise editEndHandler.
 */
using System;
using System.Linq;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

//儲存區和5排卡牌, 圍牆攻防戰共用
public class NewDeckEditPanelView : MonoBehaviour
{
    /// <summary>
    /// Panel slide tween; GetOut plays it forward and OnClickGoBack plays it in reverse.
    /// </summary>
    private TweenPosition aniPos;
    public DeckTopBaseInfo[] tops;
    /// <summary>
    /// Assigned only by the editMode setter, so editMode must be set before Start calls
    /// topInfo.SetContent.
    /// </summary>
    private DeckTopBaseInfo topInfo;
    public SkillDialog squadComboDlgPrefab;
    private SkillDialog  squadComboDlg;
    public SquadEditor editor;
    public StorageDeck storage;
    public GameObject    go_shine;
    public event EventHandler<SimpleEventArgs> editEndHandler;
    public DeckCheckBox[] tabGameObject;
    public GameObject cardPagePrefab;
    [HideInInspector]//card page 改放到 common panel
    public UICardPage cardPage;
    public BoxCollider detectionAreaCollider;
    /// <summary>
    /// One-shot flag that OnEnable consumes and clears, redirecting to the deck manager module
    /// instead of showing the panel normally.
    /// </summary>
    public bool bToVault = false;
    public DeckWheelWarPreview deckPreview;

    /// <summary>
    /// Chooses the OnAniEnd branch: true after OnClickGoBack raises editEndHandler, false after
    /// GetOut refreshes the card page.
    /// </summary>
    private bool bClosing = false;
    private DeckEditMode mEditMode = DeckEditMode.Hero;

    /// <summary>
    /// key baseCardId
    /// </summary>
    private HashSet<int> inPartesCards;

    private List<UICardPageItemVO> tempVO;//左侧列表卡牌状态保存

    public DeckEditMode editMode
    {
        get{ return mEditMode; }
        // Hides every header and shows the one indexed by the mode value; a value past the end
        // falls back to the last header, e.g. with 3 headers a mode of 5 shows tops[2].
        set{ 
            mEditMode = value;
            for (int i =0;i<tops.Length;i++)
                tops[i].gameObject.SetActive(false);
            if((int)mEditMode < tops.Length)
            {
                topInfo = tops[(int)mEditMode];
                topInfo.gameObject.SetActive(true);
            } else {
                topInfo = tops[tops.Length - 1];
                topInfo.gameObject.SetActive(true);
            }
        }
    }

    void Awake()
    {
        aniPos = GetComponent<TweenPosition>();

        // The combo dialog is parented to the panel so ShowCombo can reopen it and OnEnable can
        // hide it.
        squadComboDlg = Instantiate(squadComboDlgPrefab) as SkillDialog;
        squadComboDlg.transform.parent = transform;

        // Builds the card page from its prefab only when none was assigned; its ScreenAdapter
        // stays disabled until OnAniEnd readjusts and re-enables it.
        if (cardPage == null)
        {
            cardPage = (Instantiate(cardPagePrefab) as GameObject).GetComponent<UICardPage>();
            cardPage.gameObject.transform.parent = this.transform;
            cardPage.transform.localScale = Vector3.one;
            if (cardPage.GetComponent<ScreenAdapter>() != null)
                cardPage.GetComponent<ScreenAdapter>().enabled = false;
        }
        cardPage.SetPartySymbolActive(true);

        // Each tab click is forwarded through DealSwitchEvent as a switch-tab notification.
        foreach (DeckCheckBox go in tabGameObject)
        {
            go.ClickHandler += DealSwitchEvent;
        }
    }

    void Start()
    {
        BindEvents();
        topInfo.SetContent();
        // Card drags that land inside the storage go through OnCurrentTeamMemberDragging.
        editor.storage.DraggingHandler = OnCurrentTeamMemberDragging;
        cardPage.InitDragPage();
    }

    void OnEnable()
    {
        // Pops the module stack while ignoring the deck editor and deck manager modules, then
        // opens the deck manager through the side bar, so the editor is skipped on the way back.
        if (bToVault)
        {
            bToVault = false;
            ModulePopVO vo = new ModulePopVO();
            vo.ignores = new HashSet<string>();
            vo.ignores.Add("module_new_deck_editor");  // from module new deck editor  to 
            vo.ignores.Add("module_deck_manager");//edit --> vault --> back--> vault edit back to home

            vo.showNext = false;

            ApplicationFacade.Instance.SendNotification("popModuleStackIgnore", vo);
            ApplicationFacade.Instance.SendNotification("sideBarClick", "module_deck_manager");
        } else
            squadComboDlg.gameObject.SetActive(false);
    }

    public void GetOut()
    {
        // Rewinds to the start pose before playing forward; bClosing is cleared so OnAniEnd
        // refreshes the page rather than closing.
        aniPos.ResetToBegin();
        aniPos.Play(true);
        bClosing = false;
    }

    void BindEvents()
    {
        // WillCardDragOut decides whether a slot drag counts as removal; DelCardFromStorage then
        // handles the removed card.
        storage.DragOutDetectHandler += WillCardDragOut;
        storage.DragOutHandler += DelCardFromStorage;
    }

    //共用
    public void SetSortEnable(bool bEnable){
        // Sends enable_side_bar for the "sortCard" button with the given flag.
        SideButtonActionVO vo = new SideButtonActionVO("sortCard",bEnable);
        ApplicationFacade.Instance.SendNotification("enable_side_bar", vo);
    }

    public List<DeckItemVO> DeckItemVOs { get; set; }

    //共用
    public void SetCardPage(int curpage = 1)
    {
        var cardlist = DeckItemVOs;
        // Writes parted straight onto each DeckItemVO (1 when its base id is in inPartesCards), so
        // DeckItemVOs must be filled first; tempVO keeps the wrapped items that later party
        // changes update.
        tempVO = cardlist.ConvertAll((DeckItemVO deckData) => {
            deckData.parted = IsInParty(deckData) ? 1 : 0;
            UICardPageItemVO cardPageItemVO = new UICardPageItemVO(deckData);
            return cardPageItemVO;
        });

        cardPage.SetHandeler(new UICardPage.DropHandler(OnCardListItemDragDrop), new UICardPage.ClickHandler(ClickToShowCard), new UICardPage.DragStartHandler(OnCardListItemDragStart));
        cardPage.SetPageContents(tempVO, curpage);
        cardPage.RecoverySort();
    }

    /// <summary>
    /// 获得当前页
    /// </summary>
    /// <returns>The current page number.</returns>
    public int GetCurPageNum(){
        // Returns -1 when no card page exists.
        if(cardPage == null){ return -1; }
        return cardPage.GetCurPage();
    }

    /// <summary>
    /// 设置当前页
    /// </summary>
    /// <param name="currentPage">Current page.</param>
    public void SetCurPageNum(int currentPage)
    {
        if (cardPage == null)
            return;
        cardPage.SetCurrentPage(currentPage);
    }

    //共用
    public void OnAniEnd()
    {
        // Closing raises editEndHandler with null args; opening rebuilds the card page at page 1
        // and readjusts its scroll adapter before re-enabling it.
        if (bClosing)
        {
            if (editEndHandler != null)
                editEndHandler(this, null);
        }else{
            SetCardPage();
            ScreenAdapter mPageScrollAdjust = cardPage.GetComponent<ScreenAdapter>();
            if (mPageScrollAdjust != null)
            {
                mPageScrollAdjust.ReAdjust();
                mPageScrollAdjust.enabled = true;
            }
        }
    }

    //共用
    public void OnClickGoBack()
    {
        bClosing = true;
        aniPos.Play(false);
    }
   
    
    //共用
    public void SwitchSquad(int index)
    {
        editor.SetContent(index);
    }

    //共用
    public void UpdateSquad()
    {
        editor.SetContent(editor.GetSquadIndex());
    }

    //共用
    public void ShowCombo(ComboItemVO vo)
    {
        squadComboDlg.gameObject.SetActive(true);
        squadComboDlg.SetContent(vo);
    }  
    
    /// <summary>
    /// Sets the editor.
    /// <para> 稀有度不足显示锁 </para>
    /// </summary>
    public void SetEditor(int index,bool[] locked = null)
    {
        topInfo.SetContent();
        editor.SetContent(index);
        // Without an explicit lock array, squad i is locked when i exceeds
        // DeckProxy.maxSquadIndex, e.g. maxSquadIndex 1 gives {false, false, true}; every tab
        // receives the whole array.
        if (locked == null) {
            locked = new bool[3];
            for (int i = 0; i < locked.Length; i++)
                locked[i] = i > DeckProxy.maxSquadIndex;
        }
        foreach (DeckCheckBox go in tabGameObject)
            go.show(locked);
    }

    /// <summary>
    /// Updates the top.
    /// </summary>
    public void UpdateTop()
    {
        topInfo.SetContent();
        // A cost overflow after refreshing sends the deckCostExceed message.
        if (topInfo.IsCostExceed() == true)
            ApplicationFacade.Instance.SendNotification("fte_command_msg", "deckCostExceed");
    }

    public PageEventHandlerResult OnCardListItemDragStart(UICardPageItem item)
    {
        var result = new PageEventHandlerResult();
        result.errorId = PageEventHandlerResultId.NOTHING;

        // The shine only appears while the storage has an empty slot; the result is NOTHING either
        // way.
        if (storage.GetEmptySlot() != null)
        {
            go_shine.gameObject.SetActive(true);
            return result;
        }
        
        return result;
    }

    public PageEventHandlerResult OnCardListItemDragDrop(UICardPageItem item)
    {
        var result = new PageEventHandlerResult();
        result.errorId = PageEventHandlerResultId.NOTHING;
        go_shine.gameObject.SetActive(false);
        // A drop outside the detection area returns NOTHING without touching the storage.
        if (!WillCardDragIn(item))
            return result;
        StorageItem availabelSlot = storage.GetAvailableSlot();

        DeckItemVO orginalCardVo = item.GetData().data;
        if (availabelSlot != null && availabelSlot.data != null && ((DeckItemVO)availabelSlot.data).baseId == orginalCardVo.baseId) // // 右侧分组存在该卡 ，并且该卡位于热拽的槽内 忽略重复检查 避免交换时候 卡牌从右侧一直滚动到 分组的最底下 
        {
        } else if (storage.IsDuplicated(orginalCardVo, editMode == DeckEditMode.WheelWar)) {
            result.errorId = PageEventHandlerResultId.ERROR;
            result.arguments = new SimpleEventArgs(ECardPageErrorType.CARD_DUPLICATED);
            storage.ResetAddSelectedState();
            return result;
        }

        if (availabelSlot != null)
        {
            // An occupied slot holding a real card is a REPLACE that returns the displaced card;
            // an empty slot or a MirrorDeckItemVO placeholder is reported as DELETE with the
            // current page number.
            if (availabelSlot.data != null && !(availabelSlot.data is MirrorDeckItemVO)) // 替换
            {
                result.errorId = PageEventHandlerResultId.REPLACE;
                result.arguments = new SimpleEventArgs(availabelSlot.data);
                // The displaced card leaves the party set only when its base id differs, because
                // AddInPartyCard below puts the new id back in anyway.
                if (orginalCardVo.baseId != ((DeckItemVO)availabelSlot.data).baseId) // 同卡替换的时候不应该减少
                {
                    RemoveInPartyCard(availabelSlot.data as DeckItemVO);
                }
            }
            else
            {
                result.errorId = PageEventHandlerResultId.DELETE;
                result.arguments = new SimpleEventArgs(cardPage.GetCurPage());
            }
            
            availabelSlot.ReplaceData(item.GetData().data);
            ApplicationFacade.Instance.SendNotification("fte_finish_draging");
            AddInPartyCard(item.GetInnerData());
        }
        else
        {
            result.errorId = PageEventHandlerResultId.ERROR;
            result.arguments = new SimpleEventArgs(ECardPageErrorType.CARD_FULL);
        }
        // Reached on every path except the early NOTHING and duplicate returns.
        storage.ResetAddSelectedState();
        return result;
    }

    public PageEventHandlerResult ClickToShowCard(UICardPageItem item)
    {
        var result = new PageEventHandlerResult();
        // A click never edits the deck; it only asks the page to show card info.
        result.errorId = PageEventHandlerResultId.SHOWINFO;
        return result;
    }

    public void DelCardFromStorage(object sender, SimpleEventArgs args)
    {
        // args.data must be a list holding the slot first and its card second.
        List<object> list = args.data as List<object>;
        StorageItem item = list[0] as StorageItem;
        DeckItemVO vo = list[1] as DeckItemVO;
        if (!WillCardDragOut(item))
            return;
        RemoveInPartyCard(vo);

        // Mirror placeholders are not returned to the list; the current page is only redrawn.
        if (vo is MirrorDeckItemVO)
        {
            cardPage.SetCurrentPage(cardPage.GetCurPage());
            return;
        }
        UICardPageItemVO backVo = new UICardPageItemVO();
        backVo.data = vo;
        cardPage.AddItem(backVo, cardPage.GetCurPage());
        ApplicationFacade.Instance.SendNotification("fte_finish_draging");
    }

    protected bool WillCardDragIn(UIClicker clicker)
    {
        // A fast drag counts only by its momentum: x below -1000 goes in, so -1200 is accepted and
        // -800 is rejected even over the area. A slow drag counts when the card's bounds meet the
        // detection area.
        bool isFastDrag = clicker.IsFastDraggingMomentum();
        if (isFastDrag)
        {
            if (clicker.GetDraggingMomentum().x < -1000f)
                return true;
            return false;
        }
        return clicker.IsIntersects(detectionAreaCollider.bounds);
    }

    protected bool WillCardDragOut(UIClicker slot)
    {
        // The reverse of WillCardDragIn: a fast drag with x above 1000 leaves, and a slow drag
        // leaves once it no longer meets the detection area.
        bool isFastDrag = slot.IsFastDraggingMomentum();
        if (isFastDrag)
        {
            if (slot.GetDraggingMomentum().x > 1000f)
                return true;
            return false;
        }
        return !slot.IsIntersects(detectionAreaCollider.bounds);
    }
    void DealSwitchEvent(object sender, SimpleEventArgs args){
        // args.data must hold a boxed int tab index, or the cast throws.
        ApplicationFacade.Instance.SendNotification("menu_option_deck_editor_switch_tab", (int)args.data);
    }

    /// <summary>
    /// Raises the current team member dragging event.
    /// <para>把卡放到储存区中会调用这个方法</para>
    /// </summary>
    private bool OnCurrentTeamMemberDragging(StorageItem item)
    {
        return true;
    }

    //圍牆攻防戰相關
    /// <summary>
    /// Shows the preview.
    /// </summary>
    public void ShowPreview()
    {
        deckPreview.gameObject.SetActive(true);
        // Rebuilds the party set from all current wall battle parties, so list items are marked
        // across every party and not only the one being edited.
        deckPreview.SetContent(TournamentProxy.Instance.curWheelWarEdit.curParties);
        // set dangqian party pai wei
        SetInPartiesCards(TournamentProxy.Instance.curWheelWarEdit.curParties);
    }

    private DeckProxy GetProxy()
    {
        return ApplicationFacade.Instance.RetrieveProxy("DeckProxy") as DeckProxy;
    }

    #region CheckIsInParty

    /// <summary>
    /// 设置卡牌归属
    /// </summary>
    public void SetInPartiesCards(IEnumerable<IEnumerable<DeckItemVO>> allPaties)
    {
        // Both overloads start from an empty set, so earlier memberships never carry over.
        ClearInpartiesCard();
        foreach (IEnumerable<DeckItemVO> cardSlots in allPaties)
            AddInParies(cardSlots);
    }

    /// <summary>
    /// 设置卡牌归属
    /// </summary>
    public void SetInPartiesCards(IEnumerable<DeckItemVO> cardSlots)
    {
        ClearInpartiesCard();

        AddInParies(cardSlots);
    }

    private void ClearInpartiesCard()
    {

        // Creates the set on first use; IsInParty and the add or remove helpers treat a missing
        // set as empty.
        if (inPartesCards == null)
        {
            inPartesCards = new HashSet<int>();
        } else
        {
            inPartesCards.Clear();
        }
    }

    private void AddInParies(IEnumerable<DeckItemVO> cardSlots)
    {
        foreach (DeckItemVO vo in cardSlots)
        {
            // Empty slots arrive as null entries and are skipped.
            if (vo != null)
            {
                if (!inPartesCards.Contains(vo.baseId))
                {
                    inPartesCards.Add(vo.baseId);
                }
            }
        }
    }

    //是否为攻守卡
    private bool IsInParty(DeckItemVO deckItemVO)
    {
        if (deckItemVO != null && inPartesCards != null)
        {
            return inPartesCards.Contains(deckItemVO.baseId);
        }
        else return false;
    }

    //队伍中移除卡牌
    //共用 cardPage找到调用
    private void RemoveInPartyCard(DeckItemVO deckItemVO)
    {
        // Absent ids are a no-op, so a card is never unmarked twice. tempVO must already be filled
        // by SetCardPage, since it is walked without a null check.
        if (inPartesCards == null || deckItemVO == null || !inPartesCards.Contains(deckItemVO.baseId))
            return;
        inPartesCards.Remove(deckItemVO.baseId);

        deckItemVO.parted = 0;//自己设置为未选中

        //左侧项滚动会刷新  tempVO VO集合 下划有选 上滑没选
        int curId = deckItemVO.baseId;
        // Every list entry sharing the base id is unmarked, since duplicates of one base card
        // share the party state.
        tempVO.ForEach((UICardPageItemVO cardPageItemVO) => {
            if (cardPageItemVO != null && curId == cardPageItemVO.data.baseId)
            {
                //card have in tempVO
                cardPageItemVO.data.parted = 0;
            }
        });
    }

    //队伍中加入卡牌
    //只有storage跟换的时候调用
    private void AddInPartyCard(DeckItemVO deckItemVO)
    {
        // Does nothing before a SetInPartiesCards call has created the set; HashSet.Add ignores
        // ids already present.
        if (inPartesCards == null || deckItemVO == null)
            return;
        int curId = deckItemVO.baseId;
        inPartesCards.Add(curId);
        foreach (UICardPageItemVO cardPageItemVO in tempVO)
        {
            if (cardPageItemVO != null && curId == cardPageItemVO.data.baseId)
            {
                //card have in tempVO
                cardPageItemVO.data.parted = 1;
            }
        }
    }
    #endregion

    /* 清空小方块里面的卡 */
    public void CleanDeck()
    {
        // Only the storage slots are emptied; the party set and list marks are left as they are.
        storage.ClearSlots();
    }

    /* 隱藏與顯示 排序按鈕 */
    public void ShowSortSelector(bool _show =true){
        // Relies on cardPage, which Awake creates when none was assigned.
        cardPage.sortSelector.Toggle (_show);
    }
}
