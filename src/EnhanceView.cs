/*
 * Runs a card enhance screen: the player drags one base card in, then marks sacrifice cards from a
 * card page, and the view previews the resulting level, HP and ATK and the gold cost before
 * sending the merge. Card page callbacks (drag in, click, mark inquiry and mark notification)
 * decide whether a card may join, and the two storage widgets report changes through
 * OnStorageUpdate, which recomputes the preview and enables or disables the enhance button. An
 * auto-evolve mode, entered through AutoEvolveCards, merges a set of cards into one computed base
 * card and fills the sacrifice slots from the card page until the needed exp is covered. That mode
 * then raises OnAutoEvolveClick instead of saving the merge directly. The hero field, cannotDrag,
 * forceDragIn and showMaxLevelTip are shared state that these handlers read and reset in a fixed
 * order.
 */
using System.Collections.Generic;

public class EnhanceView : UnityEngine.MonoBehaviour, ICardPageObserver
{
    /// <summary>
    /// Sacrifice slot cap used only in auto-evolve mode; manual enhancing uses a cap of 30, set in
    /// Awake, in OnCardDragIn when a base card is placed, and replaced by this value in
    /// AutoEvolveCards.
    /// </summary>
    private readonly int AutoEnhanceMaxScarificesCount = 1000;

    /// <summary>
    /// Auto evolve complete event.
    /// Params:
    /// Selected cards (DeckItemVO[])
    /// Golden arse cards (DeckItemVO[])
    /// Ignored cards
    /// </summary>
    public event System.Action<DeckItemVO[], DeckItemVO[], DeckItemVO[]> OnAutoEvolveClick;

    public StorageLeader BaseCard;
    public UICardPage CardPickerPrefab;

    /// <summary>
    /// Card page instance created from CardPickerPrefab in Init; it may also be assigned in the
    /// inspector, in which case Init does not create a new one.
    /// </summary>
    public UICardPage picker;

    /// <summary>
    /// Declared here but not read or written by any member of this class.
    /// </summary>
    private DeckStatus deckStatus;
    public UILabel lb_costGold;

    /// <summary>
    /// The current base card; null means no base card is placed, which switches the drag-in, click
    /// and preview logic into base-card selection mode.
    /// </summary>
    private DeckItemVO hero;

    public UnityEngine.GameObject shine_left;

    public UnityEngine.GameObject EnhanceTrigger;

    public TopStatusBar TopBarPrefab;
    private TopStatusBar TopBar;

    public StorageTable SacrificesList;

    private UnityEngine.BoxCollider DetectionBox; // the collider of the game object

    public UnityEngine.GameObject EmptyDragHint;

    public JumpingNumber AdditionHP;
    public JumpingNumber AdditionATK;
    public JumpingNumber AdditionLV;

    /// <summary>
    /// True while the top bar's home trigger is registered as the escape response, so OnEnable
    /// registers it only once and OnDisable unregisters it only once.
    /// </summary>
    private bool bBackForAndroid = false;

    public UILabel EvolveAdditionLabel;
    public UnityEngine.GameObject EvolveAdditionObj;
    public EffectObject EvolveAdditionEffect;

    public UILabel vipTip = null;
    public MergeConfirmDialog confirmDialogPrefab = null;
    public MergeConfirmDialog confirmDialog = null;

    /// <summary>
    /// Auto evolve.
    /// </summary>
    public AutoEnhanceMain enhanceViewController = null;

    public UICardPage CardPage
    {
        get { return this.picker; }
    }

    /// <summary>
    /// Awake runs before OnEnable and Start, so the picker, top bar and confirm dialog exist by the
    /// time OnEnable touches TopBar.
    /// </summary>
    private void Awake()
    {
        this.Init();
        this.SacrificesList.maxContent = 30;
    }

    ///base card page
    private void Init()
    {
        this.SacrificesList.pageTurningCount = 1;

        UnityEngine.Transform prtTransform = this.gameObject.transform.FindChild("__CARD_PAGE_PARENT");
        if (prtTransform == null)
        {
            prtTransform = this.gameObject.transform;
        }

        if (this.CardPickerPrefab != null && this.picker == null)
        {
            this.picker = UnityEngine.Object.Instantiate(this.CardPickerPrefab) as UICardPage;
            this.picker.isShowMarkButton = true;
            this.picker.transform.parent = prtTransform;
            this.picker.transform.localScale = new UnityEngine.Vector3(1f, 1f, 1f);
            this.picker.transform.localPosition = new UnityEngine.Vector3(0, 0, 0);
            this.picker.gameObject.GetComponent<ScreenAdapter>().enabled = true;
        }

        this.confirmDialog = PrideRo.Utils.AddChild<MergeConfirmDialog>(this.transform, this.confirmDialogPrefab, true);

        if (this.TopBarPrefab != null && this.TopBar == null)
        {
            this.TopBar = Instantiate(this.TopBarPrefab) as TopStatusBar;
            this.TopBar.transform.parent = this.transform;
            this.TopBar.transform.localScale = UnityEngine.Vector3.one;
            this.TopBar.transform.localPosition = UnityEngine.Vector3.zero;

            // Clicking the card-count status shows a confirmation; when the VIP feature is on and
            // both the player info and data proxies exist, a second line with the VIP deck-size
            // text for the player's VIP level is appended.
            this.TopBar.SetClickResponse(EStatusComponentID.ESC_CardNum, (EStatusComponentID id) =>
            {
                System.Text.StringBuilder msg = new System.Text.StringBuilder(DataStr.getString("chrome.card.confirmation"));
                if (ApplicationVO.IsFeatureOn(EFeature.VIPDATA))
                {
                    if (PlayerInfoProxy.Instance() != null && GDSProxy.Instance != null)
                    {
                        msg.Append("\n");
                        msg.Append(GDSProxy.Instance.GetVIPMoreDeckString(PlayerInfoProxy.GetPlayerInfo().VIPLV));
                    }
                }
                ConfirmationVO confirmation = new ConfirmationVO(msg.ToString(), string.Empty, string.Empty, 1, null, false);
                ApplicationFacade.Instance.SendNotification("showConfirmation", confirmation);
            });

            this.TopBar.HideAll();
        }

        UIEventListener.Get(this.EvolveAdditionObj).onClick = this.OnEvolveAdditionInfoClicked;

        this.confirmDialog.gameObject.SetActive(false);
    }

    private void ShowConfirmDialog()
    {
        this.confirmDialog.ShowConfirmDialog(OnContinueEnhance, DataStr.getString("dfte.enhance.foil"), false);
    }

    /// <summary>
    /// Hides the dialog and asks for the merge to be saved; the default argument lets it serve both
    /// as a dialog callback and as a direct call from OnEnhanceButtonClicked.
    /// </summary>
    void OnContinueEnhance(UnityEngine.GameObject go = null)
    {
        this.confirmDialog.gameObject.SetActive(false);
        //Save Merge
        ApplicationFacade.Instance.SendNotification("save_merge");
    }

    private void OnEnable()
    {
        if (this.TopBar != null)
        {
            if (!bBackForAndroid)
            {
                EscapeResponseManager.RegisterResponse(this.TopBar.GoHomeTrigger.gameObject, "OnClick");
                bBackForAndroid = true;
            }

            this.UpdateStatusBar();
        }
    }

    /// <summary>
    /// Uses TopBar without a null check; the flag can only be true if OnEnable found a TopBar and
    /// registered it.
    /// </summary>
    private void OnDisable()
    {
        if (bBackForAndroid)
        {
            EscapeResponseManager.UnRegisterResponse(this.TopBar.GoHomeTrigger.gameObject);
            bBackForAndroid = false;
        }
    }

    /// <summary>
    /// Runs once after Awake: hooks the base and sacrifice storages to OnStorageUpdate and the
    /// drag-out handlers, uses the base card's BoxCollider as the drop area for the intersection
    /// tests, then resets to the empty state.
    /// </summary>
    private void Start()
    {
        if (this.picker == null)
        {
            this.Init();
        }

        this.picker.SetHandeler(this.enhanceViewController); 
        this.BaseCard.StorageUpdateHandler += (sender, args) => { OnStorageUpdate(sender, args); };
        this.BaseCard.DragOutHandler += OnBaseCardDragout;
        this.BaseCard.DragOutDetectHandler = WillCardDragOut;

        if (this.SacrificesList != null)
        {
            this.SacrificesList.StorageUpdateHandler += (sender, args) => { OnStorageUpdate(sender, args); };
            this.SacrificesList.DragOutHandler += OnSacrificeDragOut;
            this.SacrificesList.DragOutDetectHandler = WillCardDragOut;
        }

        UIEventListener.Get(this.EnhanceTrigger).onClick = OnEnhanceButtonClicked;

        /// Detection box
        this.DetectionBox = this.BaseCard.gameObject.GetComponent<UnityEngine.BoxCollider>();

        this.Clear();

        /// update data
        this.UpdateStatusBar();
    }

    /// <summary>
    /// Resets to the no-base-card state: drops the hero reference, re-enables dragging, empties
    /// both storages and hides the sacrifice list.
    /// </summary>
    public void Clear()
    {
        this.hero = null;
        cannotDrag = false;

        if (!this.BaseCard.IsEmpty())
        {
            this.BaseCard.ClearSlots();
        }

        this.InitSacrificeCardsAsEmpty();
        this.ShowSacrificeList(false);
    }

    /// <summary>
    /// One-shot flag set by OnCardItemClicked; the next WillCardDragIn call accepts the card
    /// without a position test and clears it.
    /// </summary>
    bool forceDragIn;
    /// <summary>
    /// Set when the preview reaches max level (and, in auto mode, enough exp is gathered); blocks
    /// further drag-ins and clicks from adding sacrifices.
    /// </summary>
    bool cannotDrag;
    /// <summary>
    /// Makes the max-level tip appear only once per crossing; OnStorageUpdate clears it when the
    /// tip is shown and sets it again once the preview drops below max.
    /// </summary>
    bool showMaxLevelTip;

    public void SetShowMaxLevelTip(bool b)
    {
        showMaxLevelTip = b;
    }

    /// <summary>
    /// Lights the base card area while a card is being dragged from the page; OnCardDragIn turns it
    /// off again when the drag ends.
    /// </summary>
    public PageEventHandlerResult OnStartDragInCard(UICardPageItem card)
    {
        shine_left.gameObject.SetActive(true);

        PageEventHandlerResult result;
        result.arguments = null;
        result.errorId = PageEventHandlerResultId.NOTHING;
        return result;
    }

    /// <summary>
    /// Handles a card dropped from the page. With no base card it becomes the base card: it leaves
    /// auto mode, is removed from the merge proxy's list and the page is rebuilt to show sacrifice
    /// candidates. With a base card, a card rejected by the auto-enhance filter stops here, and
    /// otherwise the card is checked for lock and party state only if a slot is free and the drop
    /// position qualifies.
    /// </summary>
    public PageEventHandlerResult OnCardDragIn(UICardPageItem card)
    {
        PageEventHandlerResult result;
        result.arguments = null;
        result.errorId = PageEventHandlerResultId.NOTHING;
        shine_left.gameObject.SetActive(false);
        if (cannotDrag)
        {
            return result;
        }
        DeckItemVO hVo = card.GetInnerData();
        if (this.hero == null)
        {
            // Ensure marked card cleared.
            // Otherwise, base card-drag open the card-select page and if nothing changed
            // then you check the card which not dragged in, it appears in sacrificed cards list
            // when you open card-select page again.
            isAutoEvolve = false;
            this.showMaxLevelTip = true;
            SacrificesList.maxContent = 30;
            if (this.SetBaseCard(hVo))
            {
                // The base card is taken out of the proxy's card list so it cannot also be offered
                // as a sacrifice; OnBaseCardDragout adds it back.
                this.GetProxy().DelCard(hVo.gid);
                this.ShowSacrificeList(true);
                this._SetCardList();
                ApplicationFacade.Instance.SendNotification("fte_finish_draging");
                result.errorId = PageEventHandlerResultId.NOTHING;
                picker.RareSort(this, new SimpleEventArgs(0));
                return result;
            }
        }
        else if (AutoEnhanceDragInFilter(card.GetInnerData()))
        {
            return result;
        }
        else if (this.WillSacrificeCardDragIn(card))
        {
            this.RefCheckCardLegal(hVo,ref result);
            return result;
        }
        return result;
    }

    /// <summary>
    /// Returns true, after showing an error confirmation, when auto mode is on and the card is of
    /// the kind tested by IsArse; callers treat true as "reject this card".
    /// </summary>
    private bool AutoEnhanceDragInFilter(DeckItemVO card)
    {
        if (isAutoEvolve && card != null)
        {
            if (card.IsArse())
            {
                ConfirmationExtension.ShowConfimView(ConfirmationExtension.GetConfirmationVO("error.10868"));
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Places the card in the base slot and, only when that succeeds, shows the level, HP and ATK
    /// addition numbers and the evolve addition widget that OnStorageUpdate hides while the slot is
    /// empty.
    /// </summary>
    private bool SetBaseCard(DeckItemVO cardVO)
    {
        showMaxLevelTip = true;
        bool ret = AddBaseCard(cardVO);

        if (ret)
        {
            this.AdditionLV.gameObject.SetActive(true);
            this.AdditionHP.gameObject.SetActive(true);
            this.AdditionATK.gameObject.SetActive(true);

            this.EvolveAdditionObj.SetActive(true);
        }

        return ret;
    }

    /// <summary>
    /// Reverses the base card placement: in manual mode the card returns to the proxy's list (auto
    /// mode does not add it back), the sacrifices are cleared and unmarked, and the page is rebuilt
    /// and rare-sorted by the removed card's star value before the controller view is reset.
    /// </summary>
    protected void OnBaseCardDragout(object sender, SimpleEventArgs args)
    {
        UICardPageItemVO result = new UICardPageItemVO(this.hero);

        if(!isAutoEvolve)
        {
            this.GetProxy().AddCard(this.hero);
        }
        this.hero = null;
        cannotDrag = false;

        this.ClearSacrificedCards();
        this.ShowSacrificeList(false);
        this.picker.CancelItemsMarked(false);
        this._SetCardList();

        int star = GDSProxy.Instance.gds_GetCard(result.data.baseId).Star;
        this.picker.RareSort(null, new SimpleEventArgs(star));

        // Make enhance-view back to the init-status.
        this.enhanceViewController.ShowView(AutoEnhanceMain.ViewStatus.None);
    }

    /// <summary>
    /// Returns the content of slot 0 only, or null when the list is missing or that slot holds no
    /// DeckItemVO.
    /// </summary>
    public DeckItemVO GetASacrifice()
    {
        if (this.SacrificesList == null)
        {
            return null;
        }

        return this.SacrificesList.GetSlot(0).data as DeckItemVO;
    }

    /// <summary>
    /// Empties the sacrifice storage, then calls DragIn with nulls on each slot, so every slot goes
    /// through its empty-content path even if it was already empty.
    /// </summary>
    private void InitSacrificeCardsAsEmpty()
    {
        if (this.SacrificesList == null)
        {
            return;
        }

        if (this.SacrificesList.GetFilledSlotNum() > 0)
        {
            this.SacrificesList.ClearSlots();
        }

        for (int index = 0, len = this.SacrificesList.GetSlotCount(); index < len; index++)
        {
            StorageItem item = this.SacrificesList.GetSlot(index);
            item.DragIn(null, null);
        }
    }

    /// <summary>
    /// Returns whatever SetStorageContent reports, or false when there is no sacrifice list.
    /// </summary>
    private bool AddSacrificeCard(DeckItemVO item)
    {
        if (this.SacrificesList == null)
        {
            return false;
        }

        return this.SacrificesList.SetStorageContent(item);
    }

    private void DeleteSacrificeCard(DeckItemVO item)
    {
        if (this.SacrificesList == null)
        {
            return;
        }

        this.SacrificesList.DragOutItem(item);
    }

    private void ClearSacrificedCards()
    {
        if (this.SacrificesList != null)
        {
            this.SacrificesList.ClearSlots();
        }
    }

    private void ShowSacrificeList(bool bShow)
    {
        if (this.SacrificesList == null)
        {
            return;
        }

        this.SacrificesList.ShowStorageList(bShow);
    }

    /// <summary>
    /// Fills the caller's list in place, creating it when null and clearing it otherwise, with the
    /// gid of every non-null sacrifice; with no sacrifice list the result is an empty list.
    /// </summary>
    private void GetSacrificesGID(ref System.Collections.Generic.List<int> cardId)
    {
        if (cardId == null)
        {
            cardId = new System.Collections.Generic.List<int>();
        }
        else
        {
            cardId.Clear();
        }

        if (this.SacrificesList == null)
        {
            return;
        }

        var items = this.SacrificesList.GetStorageItems<DeckItemVO>();
        foreach (var item in items)
        {
            if (item != null)
            {
                cardId.Add(item.gid);
            }
        }
    }

    /// <summary>
    /// Only empty slots are switched; slots holding a card keep their current highlight state.
    /// </summary>
    private void HighLightEmptySacrificeSlots(bool bHighlight)
    {
        if (this.SacrificesList == null)
        {
            return;
        }

        for (int index = 0, len = this.SacrificesList.GetSlotCount(); index < len; index++)
        {
            StorageItem item = this.SacrificesList.GetSlot(index);
            if (item.data == null)
            {
                if (bHighlight)
                {
                    item.HighLight();
                }
                else
                {
                    item.TurnOffHighLight();
                }
            }
        }
    }

    /// <summary>
    /// The event data is a list whose second element is the card that left a slot. The slot content
    /// is removed only when the card page knew the card and unmarked it, which keeps the page marks
    /// and the slots in step.
    /// </summary>
    protected void OnSacrificeDragOut(object sender, SimpleEventArgs args)
    {
        if (this.SacrificesList == null)
        {
            return;
        }

        var data = args.data as System.Collections.Generic.List<object>;
        var outCardVO = data[1] as DeckItemVO;

        if (outCardVO != null)
        {
            bool bExistInCardsPage = this.picker.CancelSigleItemMarked(outCardVO, false);

            if (bExistInCardsPage)
            {
                this.DeleteSacrificeCard(outCardVO);
            }
        }
    }

    /// <summary>
    /// A zero difference shows "-" in white; any other value shows the number in green with a
    /// leading plus, so a negative value is also shown in green.
    /// </summary>
    private void PreviewAdditionValue(JumpingNumber num, int value)
    {
        if (value == 0)
        {
            num.SetInstantly("-", 0);
            num.SetColor(UnityEngine.Color.white);
        }
        else
        {
            num.number = value;
            num.SetColor(UnityEngine.Color.green);
            num.HasPlusSymbol = true;
        }
    }

    /// <summary>
    /// Recomputes everything that depends on the base card and sacrifices. With a base card, the
    /// preview comes from the data proxy, is adjusted by the foil bonus, and the differences to the
    /// current card drive the addition numbers and the max-level tip. Finally the gold cost label
    /// and the enhance button are set from CalculateCost and the player's gold.
    /// </summary>
    public void OnStorageUpdate(object sender, SimpleEventArgs args)
    {
        UIImageButton btn = this.EnhanceTrigger.GetComponent<UIImageButton>();
        System.Collections.Generic.List<DeckItemVO> materials = null;

        if (this.hero == null)
        {
            this.BaseCard.Preview(null);
            this.PreviewAdditionValue(this.AdditionLV, 0);
            this.PreviewAdditionValue(this.AdditionHP, 0);
            this.PreviewAdditionValue(this.AdditionATK, 0);

            this.AdditionLV.gameObject.SetActive(false);
            this.AdditionHP.gameObject.SetActive(false);
            this.AdditionATK.gameObject.SetActive(false);

            this.EvolveAdditionEffect.Stop();

            this.EvolveAdditionObj.SetActive(false);

            this.EmptyDragHint.SetActive(true);
        }
        else
        {
            this.EmptyDragHint.SetActive(false);
            materials = this.SacrificesList.GetStorageItems<DeckItemVO>();
            // VIP level is passed to the preview only while VIP time remains; an expired VIP
            // counts as level 0.
            int playerVipLv = 0;
            if (ApplicationVO.IsFeatureOn(EFeature.VIPDATA))
            {
                PlayerInfo info = PlayerInfoProxy.GetPlayerInfo();
                if (info.VIPLeftSecs > 0)
                {
                    playerVipLv = info.VIPLV;
                }
            }

            DeckItemVO expected = this.GetGdsProxy().CalcEnhancedPreview(this.hero, materials, playerVipLv);
            // foilBonus is a percentage added on top of the preview: expected HP 1000 with
            // foilBonus 5 gives 1000 + (int)(1000 * 5 * 0.01) = 1050, and the int cast drops any
            // fraction.
            if (hero.foilBonus != 0)
            {
                expected.HP = expected.HP + (int)(expected.HP * hero.foilBonus * 0.01f);
                expected.ATK = expected.ATK + (int)(expected.ATK * hero.foilBonus * 0.01f);
            }

            this.BaseCard.Preview(expected, hero);

            PreviewAdditionValue(this.AdditionHP, expected.HP - hero.HP);
            PreviewAdditionValue(this.AdditionLV, expected.level - hero.level);
            PreviewAdditionValue(this.AdditionATK, expected.ATK - hero.ATK);


            if (ApplicationVO.IsFeatureOn(EFeature.VIPDATA))
            {
                this.vipTip.gameObject.SetActive(true);
                this.vipTip.text = MergeProxy.getVipEnhanceTip(playerVipLv, false);
            }
            else
            {
                this.vipTip.gameObject.SetActive(false);
            }

            // In manual mode AutoEnhanceExpMax is always true, so reaching max level alone
            // triggers the tip; in auto mode the gathered sacrifice exp must also cover
            // autoEnhanceExp.
            if (expected.level >= expected.maxLevel && AutoEnhanceExpMax())
            {
                if (false != this.showMaxLevelTip)
                {
                    this.showMaxLevelTip = false;

                    string tip = DataStr.getString("enhance.level.max");

                    ConfirmationVO cfm3 = new ConfirmationVO(tip, "Tip", 1);

                    ApplicationFacade.Instance.SendNotification("showConfirmation", cfm3);
                    // From now on OnCardDragIn and OnCardItemClicked refuse new sacrifices until a
                    // later update drops the preview below max level.
                    cannotDrag = true;
                }
            }
            else
            {
                cannotDrag = false;
                showMaxLevelTip = true;
            }
        }

        int cost = this.CalculateCost();

        // A base card already at max level gets cost 0, which disables the enhance button below
        // regardless of the sacrifices.
        if (this.hero != null && this.hero.level >= this.hero.maxLevel)
        {
            cost = 0;
        }

        if (this.lb_costGold != null)
        {
            // Zero cost (no base card, no sacrifices, or max level) shows "-" and disables the
            // button; a cost above the player's gold is shown in red and also disables it.
            if (cost == 0)
            {
                PrideRo.Utils.SetLabel(this.lb_costGold, "-");
                ((UILabel)this.lb_costGold).color = UnityEngine.Color.white;

                btn.isEnabled = false;
            }
            else
            {
                PrideRo.Utils.SetLabel(this.lb_costGold, cost);

                if (cost > PlayerInfoProxy.GetPlayerInfo().gold)
                {
                    ((UILabel)this.lb_costGold).color = UnityEngine.Color.red;
                    btn.isEnabled = false;
                }
                else
                {
                    ((UILabel)this.lb_costGold).color = UnityEngine.Color.white;
                    btn.isEnabled = true;
                }
            }
        }
    }

    /// <summary>
    /// Only auto mode can return false: it compares the exp of the current slot contents against
    /// the exp needed to evolve the chosen cards.
    /// </summary>
    private bool AutoEnhanceExpMax()
    {
        if (isAutoEvolve)
        {
            int curExp = CalculateSacrificesExp();
            return curExp >= autoEnhanceExp;
        }
        return true;
    }

    /// <summary>
    /// Returns 0 unless a base card and at least one sacrifice exist. In auto mode the cost depends
    /// only on the required exp, not on the actual sacrifices, while manual mode asks the data
    /// proxy for the cost of this base card with these sacrifices.
    /// </summary>
    private int CalculateCost()
    {
        int costGold = 0;
        List<DeckItemVO> materials = this.SacrificesList.GetStorageItems<DeckItemVO>();
        if (materials != null && materials.Count > 0 && this.hero != null)
        {
            if (isAutoEvolve)
            {
                // 1 可勾选进化备份的 依据重新选择的 单目标卡片，确定经验需求
                int consumeExp = autoEnhanceExp;
                // 2 按照 经验需求，计算 进化需要的消耗
                costGold = this.GetProxy().CalculateAutoEnhanceCost(consumeExp);
            }
            else
            {
                costGold = this.CalcTotalCost(materials);
            }
        }
        return costGold;
    }

    /// DRAG & DROP CONTROL RULES ///////////////////////////////////
    protected bool WillBaseCardDragIn(UIClicker slot)
    {
        if (this.hero != null)
        {
            return false;
        }

        return WillCardDragIn(slot);
    }

    /// <summary>
    /// Refuses when every sacrifice slot is filled, otherwise applies the common position rule.
    /// </summary>
    protected bool WillSacrificeCardDragIn(UIClicker clicker)
    {
        if (!this.SacrificesList.HasEmpty())
        {
            return false;
        }

        return WillCardDragIn(clicker);
    }

    /// <summary>
    /// A fast leftward fling (x momentum below -1000) always counts as a drop and any other fast
    /// drag is rejected; a slow drag counts only when the card overlaps the base card's collider
    /// bounds.
    /// </summary>
    protected bool WillCardDragIn(UIClicker clicker)
    {
        if (this.forceDragIn)
        {
            this.forceDragIn = false;
            return true;
        }

        bool bFastSlide = clicker.IsFastDraggingMomentum();

        if (bFastSlide)
        {
            if (clicker.GetDraggingMomentum().x < -1000f)
            {
                return true;
            }

            // stop slides
            return false;
        }
        return clicker.IsIntersects(this.DetectionBox.bounds);
    }

    /// <summary>
    /// Mirror of WillCardDragIn: a fast rightward fling (x momentum above 1000) removes the card,
    /// other fast drags keep it, and a slow drag removes it only when released outside the collider
    /// bounds.
    /// </summary>
    protected bool WillCardDragOut(UIClicker slot)
    {
        bool bFastSlide = slot.IsFastDraggingMomentum();
        if (bFastSlide)
        {
            if (slot.GetDraggingMomentum().x > 1000f)
            {
                return true;
            }

            return false;
        }

        return !slot.IsIntersects(this.DetectionBox.bounds);
    }

    public void SetCardList()
    {
       this._SetCardList();
    }

    /// <summary>
    /// Without a base card the page lists hero cards in descending order to pick a base. With one,
    /// it lists trash cards in ascending order when lock toggling is off, or hero cards in
    /// descending order when it is on.
    /// </summary>
    public void _SetCardList()
    {
        if (this.BaseCard.IsEmpty())
        {
            this.picker.descSort = true;
            List<DeckItemVO> dataLst = this.GetProxy().GetHeroCards(true);
            List<UICardPageItemVO> newLst = new List<UICardPageItemVO>();
            this.GetPageItemVOs(dataLst, ref newLst);
            this.picker.SetPageContents(newLst, 0, UICardPage.ResetRareType.Reset);
            this.picker.RecoverySort();
        }
        else
        {
            List<DeckItemVO> dataLst = null;
            if (!CardBrowserMediator.canToogleLockCard)
            {
                this.picker.descSort = false;
                dataLst = this.GetProxy().GetTrashCards(true);
            }
            else
            {
                this.picker.descSort = true;
                dataLst = this.GetProxy().GetHeroCards(true);
            }
            List<UICardPageItemVO> newLst = new List<UICardPageItemVO>();
            this.GetPageItemVOs(dataLst, ref newLst);
            this.picker.SetPageContents(newLst, 0, UICardPage.ResetRareType.Reset);
            this.picker.RecoverySort();
        }
        this.SetEvolveAdditionInfo();
    }

    private UICardPageItemVO GetPageItemVO(DeckItemVO itemVO)
    {
        UICardPageItemVO result = new UICardPageItemVO();
        result.data = itemVO;
        return result;
    }

    /// <summary>
    /// Same in-place fill pattern as GetSacrificesGID: the caller's list is reused or created, then
    /// gets one wrapper per card in the input order.
    /// </summary>
    private void GetPageItemVOs(List<DeckItemVO> itemVOs, ref List<UICardPageItemVO> result)
    {
        if (result != null)
        {
            result.Clear();
        }
        else
        {
            result = new List<UICardPageItemVO>();
        }

        foreach (var itemVO in itemVOs)
        {
            var pageItemVO = this.GetPageItemVO(itemVO);
            result.Add(pageItemVO);
        }
    }

    /// <summary>
    /// Returns 0 for a missing or empty sacrifice list or when no base card is set, so a 0 here
    /// also tells SaveContent there is nothing to enhance.
    /// </summary>
    public int CalcTotalCost(List<DeckItemVO> sacrificeCards)
    {
        if (sacrificeCards == null || sacrificeCards.Count == 0 || this.hero == null)
        {
            return 0;
        }

        int cost = this.GetGdsProxy().CalcEnhanceCost(this.hero, sacrificeCards);

        return cost;
    }

    /// <summary>
    /// Returns false only when the base card's level equals its max level exactly.
    /// </summary>
    private bool CheckCurrentCradLegal()
    {
        if (this.hero != null && this.hero.level == this.hero.maxLevel)
        {
            return false;
        }
        return true;
    }

    private MergeProxy GetProxy()
    {
        return ApplicationFacade.Instance.RetrieveProxy("MergeProxy") as MergeProxy;
    }

    private GDSProxy GetGdsProxy()
    {
        return ApplicationFacade.Instance.RetrieveProxy("gds_proxy") as GDSProxy;
    }

    /// <summary>
    /// The hero field is set before BaseCard.AddCard and restored to the previous value when the
    /// add fails, so a rejected card never stays recorded as the base card.
    /// </summary>
    private bool AddBaseCard(DeckItemVO data)
    {
        DeckItemVO lastHero = this.hero;
        this.hero = data;
        bool retVal = this.BaseCard.AddCard(data);
        if (retVal == false)
        {
            // restore
            this.hero = lastHero;
            return false;
        }
        else
        {
            return true;
        }
    }

    /// <summary>
    /// Entry point for showing the view: builds the widgets if Awake has not, rebuilds the card
    /// page and resets the controller view.
    /// </summary>
    public void SetContent()
    {
        if (this.picker == null)
        {
            this.Init();
        }

        this.SetCardList();
        this.enhanceViewController.ShowView(AutoEnhanceMain.ViewStatus.None);
    }

    /// <summary>
    /// Uses TopBar without a null check, so TopBarPrefab must be assigned for Start to complete.
    /// </summary>
    private void UpdateStatusBar()
    {
        this.TopBar.SetStatusValue(EStatusComponentID.ESC_Gold);
        this.TopBar.SetStatusValue(EStatusComponentID.ESC_CardNum);
    }

    public void OnMediatorReturn(string name)
    {
        this.picker.SetReareSortAsCache(name);
    }

    /// <summary>
    /// Sends the enhance request for the manual mode only when the cost is positive and affordable,
    /// re-checking what the button state already showed because the player's gold may have changed.
    /// </summary>
    public void SaveContent()
    {
        if (this.hero != null)
        {
            System.Collections.Generic.List<DeckItemVO> materials = this.SacrificesList.GetStorageItems<DeckItemVO>();
            int costGold = this.CalcTotalCost(materials);
            PlayerInfo info = PlayerInfoProxy.GetPlayerInfo();
            if (costGold == 0 || costGold > info.gold)
            {
                return;
            }

            System.Collections.Generic.List<int> sacrificeIDs = new System.Collections.Generic.List<int>();
            GetSacrificesGID(ref sacrificeIDs);

            this.GetProxy().EnhanceCard(this.hero.gid, sacrificeIDs);
        }
    }

    /// <summary>
    /// On success the returned card becomes the base card and keeps the party flag of the card it
    /// replaces; the used sacrifices are deleted from the proxy, the slots emptied and the marked
    /// cards removed from the page. The addition text and status bar are refreshed on success and
    /// failure alike.
    /// </summary>
    public void OnEnhanceFinishedReply(EnhanceResultVO vo)
    {
        if (vo.success == true)
        {
            bool IsParted = false;
            if (this.hero != null)
            {
                if (this.hero.IsParted)
                {
                    IsParted = true;

                }
            }


            this.hero = vo.newCard;


            if (IsParted)
            {
                this.hero.parted = 1;
            }
            else
            {
                this.hero.parted = 0;
            }

            this.BaseCard.Preview(vo.newCard, null);
            System.Collections.Generic.List<int> materials = new System.Collections.Generic.List<int>();
            GetSacrificesGID(ref materials);

            foreach (var item in materials)
            {
                this.GetProxy().DelCard(item);
            }

            this.ClearSacrificedCards();
            this.picker.RemoveMarkedCards();
        }

        this.SetEvolveAdditionInfo();

        this.UpdateStatusBar();
    }

    /// <summary>
    /// Sends a fixed command that grays the side bar entry tagged "enhance"; it does not depend on
    /// any state of this view.
    /// </summary>
    public void UpdateEnhanceToolbarState()
    {
        var cmd = new SideButtonGrayVO(string.Empty, true)
        {
            tag = "enhance",
            isGray = true
        };
        ApplicationFacade.Instance.SendNotification("set_side_bar_gray", cmd);
    }

    /// <summary>
    /// In auto mode with a subscriber, the current slot contents are converted to DeckItemVO (other
    /// types become null entries) and, if their exp covers autoEnhanceExp, the event gets the cards
    /// to evolve, the goldenArse cards and those slot cards; too little exp shows a tip instead.
    /// Otherwise the merge is saved at once.
    /// </summary>
    void OnEnhanceButtonClicked(UnityEngine.GameObject go)
    {
        if (isAutoEvolve && OnAutoEvolveClick != null)
        {
            DeckItemVO[] _cards = SacrificesList.SlotContents.ConvertAll(_vo => _vo as DeckItemVO).ToArray();
            
            if (IsExpEnough(autoEnhanceExp, _cards))
            {
                // auto evolve
                OnAutoEvolveClick(autoCards, goldenArse, _cards);
            }
            else
            {
                ConfirmationExtension.ShowConfimView(ConfirmationExtension.GetConfirmationVO("Advanced.Tips.2"));
            }
        }
        else
        {
            OnContinueEnhance();
        }
    }

    #region interface
    /// <summary>
    /// Without a base card a click asks the page to show card info. With one, a click is treated as
    /// a drag-in: forceDragIn makes the page's next position check pass, and the lock and party
    /// checks decide whether the card gets marked.
    /// </summary>
    public PageEventHandlerResult OnCardItemClicked(UICardPageItem card)
    {
        PageEventHandlerResult result;
        result = new PageEventHandlerResult();
        if (this.hero == null)
        {
            result.errorId = PageEventHandlerResultId.SHOWINFO;
        }
        else
        {
            if (cannotDrag || AutoEnhanceDragInFilter(card.GetInnerData()))
            {
                return result;
            }
            this.forceDragIn = true;
            DeckItemVO theHero = card.GetInnerData();
            this.RefCheckCardLegal(theHero, ref result);
        }

        return result;
    }

    /// <summary>
    /// Checks run in order, so a card that is both locked and in a party reports CARD_LOCKED; only
    /// a card passing both is marked and fires the "fte_finish_draging" notification.
    /// </summary>
    private void RefCheckCardLegal(DeckItemVO data, ref PageEventHandlerResult result)
    {
        if (data.IsLocked)
        {
            result.errorId = PageEventHandlerResultId.ERROR;
            result.arguments = new SimpleEventArgs(ECardPageErrorType.CARD_LOCKED);
        }
        else if (data.IsParted)
        {
            result.errorId = PageEventHandlerResultId.ERROR;
            result.arguments = new SimpleEventArgs(ECardPageErrorType.CARD_IN_PARTY);
        }
        else
        {
            ApplicationFacade.Instance.SendNotification("fte_finish_draging");

            result.errorId = PageEventHandlerResultId.MARK;
            result.arguments = new SimpleEventArgs(true);
        }
    }
    /// <summary>
    /// Marking needs a free sacrifice slot plus the drag-in rule, which also consumes forceDragIn;
    /// unmarking uses the drag-out rule. Any refusal leaves errorId at NOTHING.
    /// </summary>
    public PageEventHandlerResult OnCardItemMarkedInquire(UICardPageItem item, bool bDesiredMarked)
    {
        PageEventHandlerResult result;
        result = new PageEventHandlerResult();
        result.errorId = PageEventHandlerResultId.NOTHING;
        if (bDesiredMarked)
        {
            bool bResult = this.WillSacrificeCardDragIn(item);
            if (bResult)
            {
                result.errorId = PageEventHandlerResultId.MARK;
            }
        }
        else
        {
            bool bResult = this.WillCardDragOut(item);
            if (bResult)
            {
                result.errorId = PageEventHandlerResultId.MARK;
            }
        }

        return result;
    }

    /// <summary>
    /// Adds the marked card to the sacrifices at once; for a card reporting IsHighPrice a
    /// confirmation is shown and answering no removes it again, so the card sits in a slot while
    /// the dialog is open.
    /// </summary>
    public void OnCardItemMarkedNotification(UICardPageItem item, bool bDesiredMarked)
    {
        if (bDesiredMarked)
        {
            this.AddSacrificeCard(item.GetInnerData());
            if (item.GetInnerData() != null && item.GetInnerData().IsHighPrice())
            {
                ConfirmationVO confirmation = new ConfirmationVO(DataStr.getString("foil.enhance.foilTips"), string.Empty, 3, (yes) =>
                {
                    if (!yes)
                    {
                        this.DeleteSacrificeCard(item.GetInnerData());
                    }
                });
                ApplicationFacade.Instance.SendNotification("showConfirmation", confirmation);
            }
        }
        else
        {
            this.DeleteSacrificeCard(item.GetInnerData());
        }
    }
    #endregion
    ///DFTE get instance by tag
    public UnityEngine.GameObject PingObjectByName(string tag)
    {
        try
        {
            UnityEngine.GameObject[] objects = UnityEngine.GameObject.FindGameObjectsWithTag(tag);
            if (objects != null && objects.Length > 0)
            {
                return objects[0];
            }

            return null;
        }
        catch (System.Exception)
        {

            return null;
        }

    }

    #region EvolveAddition
    /// <summary>
    /// A value of 0 leaves the label text untouched. Values below 0.1 are written with a red color
    /// prefix, so 0.05 shows "+5%" in red and 0.2 shows "+20%" in the default color.
    /// </summary>
    private void SetEvolveAdditionInfo()
    {
        float value = GetEvolveAdditionValue();
        
        if (value != 0.0f)
        {
            if (value < 0.1f)
            {
                EvolveAdditionLabel.text = "[FF0000]+" + (value * 100.0f) + "%";
            }
            else
            {
                EvolveAdditionLabel.text = "+" + (value * 100.0f) + "%";
            }
        }

    }

    /// <summary>
    /// Returns 0 when the base slot is empty, otherwise the value CardEvolveView computes for the
    /// card in the slot.
    /// </summary>
    private float GetEvolveAdditionValue()
    {
        if (!this.BaseCard.IsEmpty())
        {
            float value = CardEvolveView.GetEvolveAdditionValue((this.BaseCard.GetData()));
            return value;
        }
        else
        {
            return 0.0f;
        }
    }

    /// <summary>
    /// The percentage is truncated to an int before formatting: a value of 0.155 becomes 15.
    /// </summary>
    private void OnEvolveAdditionInfoClicked(UnityEngine.GameObject obj)
    {
        float value = GetEvolveAdditionValue();
        string msg = DataStr.getString("dfte.evolve.bonusdesc", (int)(value * 100));

        ConfirmationVO cfm = new ConfirmationVO(msg, string.Empty, 1);

        ApplicationFacade.Instance.SendNotification("showConfirmation", cfm);
    }
    #endregion

    #region AutoEnhance

    bool _isAutoEvolve = false;
    /// <summary>
    /// Setting this property also swaps the base card's exp progress handler, so assigning the
    /// backing field directly would leave the progress bar out of step with the mode.
    /// </summary>
    bool isAutoEvolve
    {
        get
        {
            return _isAutoEvolve;
        }
        set
        {
            _isAutoEvolve = value;
            UpdateEvolveStatus(_isAutoEvolve);
        }
    }

    /// <summary>
    /// BaseCard's current enhance process handler.
    /// If isAutoEvolve is true, it will be set to AutoEnhanceExpProgress.
    /// False -> reset to null.
    /// </summary>
    /// <param name="_isAutoEvolve"></param>
    private void UpdateEvolveStatus(bool _isAutoEvolve)
    {
        if (_isAutoEvolve)
        {
            this.BaseCard.ExpProgressHandler = AutoEnhanceExpProgress;
        }
        else
        {
            this.BaseCard.ExpProgressHandler = null;
        }
    }

    /// <summary>
    /// Called when enhance exp progress changes. Only called in auto enhance status.
    /// </summary>
    /// <param name="_slider"></param>
    private void AutoEnhanceExpProgress(UISlider _slider)
    {
        float ratio = (float)CalculateSacrificesExp() / (float)autoEnhanceExp; 
        _slider.sliderValue = ratio;
    }

    /// <summary>
    /// Copy of the cards passed to AutoEvolveCards, handed back through OnAutoEvolveClick.
    /// </summary>
    DeckItemVO[] autoCards;
    DeckItemVO[] goldenArse;
    /// <summary>
    /// Exp needed to bring all auto-evolve cards to just below max level and merge them, as
    /// computed by CalculateCardsEvolveExp.
    /// </summary>
    int autoEnhanceExp;
    /// <summary>
    /// Init sacrifices and enhance view.
    /// </summary>
    /// <param name="cards">The cards to evolve.</param>
    /// <param name="goldenArse">The golden arse cards.</param>
    public void AutoEvolveCards(DeckItemVO[] cards, DeckItemVO[] goldenArse)
    {
        // set donor view state
        isAutoEvolve = true;

        this.goldenArse = goldenArse;
        autoCards = new DeckItemVO[cards.Length];
        System.Array.Copy(cards, autoCards, cards.Length);

        // show sacrifice cards view
        ClearSacrificedCards(); // clear first
        ShowSacrificeList(true);

        // get all ignore sacrifices
        HashSet<int> _inList = new HashSet<int>();
        foreach (DeckItemVO _vo in cards)
        {
            _inList.Add(_vo.gid);
        }
        // init card page
        List<UICardPageItemVO> heroCards = GetProxy().GetHeroCards(true).FindAll(_itemVO =>
        {
            return !_inList.Contains(_itemVO.gid);
        }).ConvertAll(_deckVO => new UICardPageItemVO(_deckVO));

        // set base card
        DeckItemVO bigger = null;
        // A copy of the array is passed because CalculateCardsEvolveExp replaces and removes list
        // entries; bigger receives the single card left after all merges.
        int needExp = CalculateCardsEvolveExp(new List<DeckItemVO>(cards), ref bigger);
        this.autoEnhanceExp = needExp;
        SetBaseCard(bigger);

        this.showMaxLevelTip = false;

        SacrificesList.maxContent = AutoEnhanceMaxScarificesCount;
        // convert to sacrifices
        List<UICardPageItemVO> sacCards = FindSacrificeCards(needExp, heroCards, AutoEnhanceMaxScarificesCount);
        // CheckCardsCounts is false once the selection reaches the slot cap, which here means
        // FindSacrificeCards stopped at the count limit; a tip is shown but the found cards are
        // still used.
        if (this.CheckCardsCounts(sacCards.Count) == false)
        {
            ConfirmationExtension.ShowConfimView(ConfirmationExtension.GetConfirmationVO("Advanced.Tips.6"));
        }
        // Marks are set on the page item objects before SetPageContents, so the page shows the
        // auto-selected sacrifices as already marked.
        MarkCards(sacCards);

        SetSacrificesCards(sacCards);

        this.picker.SetPageContents(heroCards,0 ,UICardPage.ResetRareType.Reset);

        this.showMaxLevelTip = true;
    }

    void DragOutBaseCard()
    {
        BaseCard.DragOut();
    }

    /// <summary>
    /// True only while the given count is strictly below the current slot cap; with no sacrifice
    /// list it is always false.
    /// </summary>
    private bool CheckCardsCounts(int _cards)
    {
        if (SacrificesList == null) return false;
        return _cards < SacrificesList.maxContent;
    }

    /// <summary>
    /// Calculate card evolve exp.
    /// Evolve information of origin card will be saved to the first card of ref _cards;
    /// </summary>
    /// <param name="_cards"></param>
    /// <param name="_finalCard">Final card after calculation.</param>
    /// <returns></returns>
    private int CalculateCardsEvolveExp(List<DeckItemVO> _cards, ref DeckItemVO _finalCard)
    {
        int value = 0;

        if (_cards.Count == 2)
        {
            value = GetEvolveCardsExp(_cards[0], _cards[1]);
            _cards[0] = CalcEvolveValue(_cards[0], _cards[1]);
            _cards.RemoveAt(1);
            return value + CalculateCardsEvolveExp(_cards, ref _finalCard);
        }
        else if (_cards.Count == 1)
        {
            // The last remaining card is the merge result reported through _finalCard, and its own
            // exp to just below max level is counted as well.
            _finalCard = _cards[0];
            return GetEvolveCardsExp(_cards[0]);
        }
        else
        {
            for (int i = 0; i < _cards.Count - 1; i++)
            {
                if (i == 0)
                {
                    if (_cards[0].evolveLevel == _cards[1].evolveLevel)
                    {
                        value += GetEvolveCardsExp(_cards[0], _cards[1]);
                        _cards[0] = CalcEvolveValue(_cards[0], _cards[1]);
                        _cards.RemoveAt(1);
                    }
                    // else just pass to the next card
                    continue;
                }

                value += GetEvolveCardsExp(_cards[i], _cards[i + 1]);
                _cards[i] = CalcEvolveValue(_cards[i], _cards[i + 1]);
                _cards.RemoveAt(i + 1);
            }

            return value + CalculateCardsEvolveExp(_cards, ref _finalCard);
        }
    }

    private DeckItemVO CalcEvolveValue(DeckItemVO _father, DeckItemVO _mother)
    {
        return CardUtility.CalcEvolveValue(_father, _mother, true);
    }

    /// <summary>
    /// The cost of evolve card.
    /// Cost is the total exp which you need to upgrade card to it's max level.
    /// </summary>
    /// <returns></returns>
    private int GetEvolveCardsExp(DeckItemVO lhs, DeckItemVO rhs = null)
    {
        int value = GDSProxy.Instance.CalculateExpToLevel(lhs.level, lhs.maxLevel - 1, lhs.star);
        if (rhs != null)
        {
            value += GDSProxy.Instance.CalculateExpToLevel(rhs.level, rhs.maxLevel - 1, rhs.star);
        }
        return value;
    }

    /// <summary>
    /// Find sacrifice cards according exp needed.
    /// </summary>
    /// <param name="needExp">Exp needed by origin card</param>
    /// <param name="cards"></param>
    /// <param name="maxCount"> Sacrifices card's max count.</param>
    /// <returns></returns>
    private List<UICardPageItemVO> FindSacrificeCards(int needExp, List<UICardPageItemVO> cards,int maxCount)
    {
        List<UICardPageItemVO> outCards = new List<UICardPageItemVO>();
        int totalExp = 0;
        int cardExp = 0;
        int singleMaxExp = (int)(needExp * 1.1f);

        for (int i = 0; i < cards.Count; i++)
        {
            if (totalExp >= needExp)
            {
                break;
            }

            if (AutoEnhanceFilter(cards[i].data))
            {
                cardExp =(int) GDSProxy.Instance.CalculateCardExp(cards[i].data);
                if (cardExp > singleMaxExp) continue;

                totalExp += cardExp;
                outCards.Add(cards[i]);
                if(outCards.Count >= maxCount)
                {
                    break;
                }
            }
        }
        return outCards;
    }

    /// <summary>
    /// A null array counts as not enough; otherwise the card exp sum must be at least the needed
    /// exp.
    /// </summary>
    private bool IsExpEnough(int _needExp, DeckItemVO[] _cards)
    {
        if (_cards == null) return false;
        return _needExp <= CalculateSacrificesExp(_cards);
    }

    private int CalculateSacrificesExp()
    {
        return CalculateSacrificesExp(SacrificesList.SlotContents.ToArray());
    }

    /// <summary>
    /// Only non-null entries that are DeckItemVO add exp; each card's exp is truncated to int
    /// before summing.
    /// </summary>
    private int CalculateSacrificesExp(StorageItemVO[] _cards)
    {
        int exp = 0;
        foreach (StorageItemVO _vo in _cards)
        {
            if (_vo != null && _vo is DeckItemVO)
            {
                exp += (int)GDSProxy.Instance.CalculateCardExp(_vo as DeckItemVO);
            }
        }
        return exp;
    }
    #endregion

    #region auto enhance card filter
    /// <summary>
    /// CALENHANCE_RULE_1: 可参加进化的卡片有：非节日卡，非高价卡（包括限时高级卡片，有蓝费的卡片，日带限时闪卡等），非SC卡，未上锁的卡片
    /// Filter not SC,not high price,not event,not evolved card.
    /// </summary>
    /// <param name="cardVO"></param>
    /// <returns></returns>
    private bool AutoEnhanceFilter(DeckItemVO cardVO)
    {
        if (cardVO == null)
        {
            return false;
        }

        return !cardVO.IsHighPrice() && !cardVO.IsHighRare() && !cardVO.IsEvolved() && !cardVO.IsLocked && !cardVO.IsParted && !cardVO.IsArse();
    }
    /// <summary>
    /// Set mark of cards
    /// </summary>
    /// <param name="cards"></param>
    private void MarkCards(List<UICardPageItemVO> cards, bool mark = true)
    {
        foreach (UICardPageItemVO _vo in cards)
        {
            _vo.isMarked = mark;
        }
    }
    #endregion

    #region Auto enhance card deliver

    /// <summary>
    /// Each card's data goes into the sacrifice storage in list order; the cap was raised to
    /// AutoEnhanceMaxScarificesCount before this call, and the bool returned by SetStorageContent
    /// is not checked.
    /// </summary>
    private void SetSacrificesCards(List<UICardPageItemVO> cards)
    {
        foreach(UICardPageItemVO _vo in cards)
        {
            SacrificesList.SetStorageContent(_vo.data);
        }
    }

    #endregion
}
