/*
 * Lets the player drag one card from a paged card list into a one-card storage slot and then
 * decompose it or extract it, depending on which of two toggle buttons is active. SetContent
 * stores the server data, rebases its countdowns onto Time.realtimeSinceStartup, fills the card
 * page and, a frame later, clicks the decompose toggle to select the default mode. Card-page drag
 * callbacks and storage events keep curCard in step with the slot, and every storage update
 * recomputes both info blocks and the button states. Server replies arrive through OnDecompose and
 * OnExtraction, which store the new countdown and empty the slot.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

///<summary>
///Decompose cards.
///</summary>
public class CardDecomposeView : MonoBehaviour
{
    /// <summary>
    /// Selects which info block, countdown source and button-enabling rule apply.
    /// </summary>
    public enum ViewType {
        Decompose,
        Extract,
    }

    /// <summary>
    /// The prefab card page
    /// </summary>
    [Header("Prefabs")]
    public UICardPage prefabCardPage;

    /// <summary>
    /// The label card count: items count
    /// </summary>
    [Header("Top Info")]
    public UILabel labelItemCount;
    public UILabel labelTopGoldCount;

    /// <summary>
    /// The object tip that show above from Decompose Info block
    /// </summary>
    [Header("Decompose Info")]
    public UnityEngine.GameObject objTipInfo;
    /// <summary>
    /// Shown from the start of a drag out of the card list until that drag ends.
    /// </summary>
    public UnityEngine.GameObject objHighlight;
    public UnityEngine.GameObject objDecomposeInfo;
    /// <summary>
    /// Use to detecting dragging out( only contact without it)
    /// </summary>
    public BoxCollider colliderDetect;

    /// <summary>
    /// Holds the card placed for processing; its update and drag-out events drive curCard and the
    /// info blocks, and only slot 0 is read back.
    /// </summary>
    public StorageLeader cardStorage;

    /// <summary>
    /// The Decompose button
    /// </summary>
    public UIImageButton buttonDecompose;

    /// <summary>
    /// The label Decompose
    /// </summary>
    public UILabel labelDecomposeCount;
    /// <summary>
    /// The label decompose card chip
    /// </summary>
    public UILabel labelDecomposeCardChipCount;

    /// <summary>
    /// Holds remaining seconds; TimeCountDownFinished treats zero or less as ready.
    /// </summary>
    public CountDown countdown;

    /// <summary>
    /// Visible only in Decompose mode while decompose tries remain.
    /// </summary>
    public UILabel lab_DecomposeLeftTimes;
    public OTA_UITexture otaBg;

    /// <summary>
    /// Extract
    /// </summary>
    [Header("Extract Info")]
    public UIImageButton buttonExtract;
    public UnityEngine.GameObject objExtractInfo;
    public OTA_UITexture otaCradIcon;
    public OTA_UITexture otaDecomposeIcon;
    public UILabel labCradCount;
    public UILabel labGoldCostCount;

    /// <summary>
    /// The reward animation
    /// </summary>
    [Header("Animation")]
    public Animation rewardAnimation;

    public UILabel rewardCount;
    public Transform rewardTarget;

    private UICardPage cardPage;
    /// <summary>
    /// Which card items current present int Decompose info block
    /// </summary>
    private DeckItemVO curCard;
    /// <summary>
    /// Which card slected, but may not be presented in Decompose info block
    /// Because some of them are exceptions
    /// </summary>
    private DeckItemVO curSelectCard;

    /// <summary>
    /// Server state kept and changed in place: after AddTimeOffset its countdown fields hold
    /// absolute times on the realtimeSinceStartup clock, not durations.
    /// </summary>
    private DecomposeCardsVO decomposeCardsVO;

    /// <summary>
    /// The toggle read by the last click handler.
    /// </summary>
    private UICheckbox curCheckBox;
    /// <summary>
    /// These three flags are recomputed by UpdateDecomposeInfo and UpdateExtractionInfo and read by
    /// UpdateButtonEnable and the click handlers.
    /// </summary>
    private bool hasDecomposeConfig;
    private bool hasExtractionConfig;
    private bool hasEnoughGold;
    private ViewType curType = ViewType.Decompose;

    private void Awake()
    {
        // The card list is created at runtime as a child of this view, at z -10.
        cardPage = Instantiate(prefabCardPage) as UICardPage;
        cardPage.transform.parent = transform;
        cardPage.transform.localScale = Vector3.one;
        cardPage.transform.localPosition = new Vector3(0, 0, -10);
        cardPage.GetComponent<ScreenAdapter>().enabled = true;

        // The two null arguments leave those page events without a handler here.
        cardPage.SetHandeler(OnCardListItemDragOut, OnCardListItemClick, OnCardListItemDragStart, null, null);

        cardStorage.StorageUpdateHandler += OnCardStorageUpdate;
        cardStorage.DragOutHandler += OnCardStorageDragOut;
        // Assigned rather than added, so this replaces any earlier detector.
        cardStorage.DragOutDetectHandler = WillCardStorageDragOut;
    }

    // Use this for initialization
    void Start()
    {
        countdown.prefix = DataStr.getString("decomposition.cooldown") + "  ";
    }

    /// <summary>
    /// Set the view with contents from net.
    /// </summary>
    /// <param name="vo">Vo.</param>
    public void SetContent(DecomposeCardsVO vo)
    {
        // The same object is later changed by OnDecompose and OnExtraction.
        decomposeCardsVO = vo;

        ItemProxy iProxy = ApplicationFacade.Instance.RetrieveProxy("ItemProxy") as ItemProxy;
        //items count
        labelItemCount.text = iProxy.GetItemCount(4).ToString();
        // Top-bar gold is refreshed here and again after each extraction.
        UpdateGoldCount();
        //cd
        decomposeCardsVO.extractCountDown = AddTimeOffset(decomposeCardsVO.extractCountDown);
        decomposeCardsVO.countdown = AddTimeOffset(decomposeCardsVO.countdown);

        otaBg.SetMiscRes ("bg_decomposition" , false , AssetPoolId.GVG_OTHERS , true);

        //show card zero
        curCard = null;
        cardStorage.ClearSlots();

        List<UICardPageItemVO> list = new List<UICardPageItemVO>();
        // A null card array gives an empty page.
        for (int i = 0; vo.cards != null && i < vo.cards.Length; i++)
        {
            list.Add(new UICardPageItemVO(vo.cards[i]));
        }
        // The sort settings are set before SetPageContents so that they apply to this fill.
        cardPage.descSort = false;
        cardPage.alwaysSortByCustom = true;
        //show cards in cardpage
        cardPage.SetPageContents(list, 0 , UICardPage.ResetRareType.Reset);

        //kill the reward animation
        UITweener[] animations = rewardAnimation.GetComponentsInChildren<UITweener>();
        for (int i = 0; i < animations.Length; i++)
        {
            animations[i].enabled = false;
        }
        rewardAnimation.gameObject.SetActive(false);

        // Delayed by one frame's time; ResetToDefault clicks the decompose toggle, which runs the
        // mode switch.
        Invoke("ResetToDefault", Time.deltaTime);
        UpdateTimeCountDown();
    }

    /// <summary>
    /// Ons the decompose.
    /// </summary>
    /// <param name="vo">Vo.</param>
    public void OnDecompose(DecomposeCardResultVO vo)
    {
        // Only the decompose countdown is replaced; sacrifice keeps its previous value when the
        // reply has none.
        decomposeCardsVO.countdown = AddTimeOffset(vo.countdown);
        if (vo.sacrifice != null) {
            decomposeCardsVO.sacrifice = vo.sacrifice;
        }
        UpdateTimeCountDown();
        curCard = null;
        cardStorage.ClearSlots();
    }

    /// <summary>
    /// Ons the extraction.
    /// </summary>
    /// <param name="vo">Vo.</param>
    public void OnExtraction(DecomposeCardResultVO vo)
    {
        // The server countdown is rebased the same way as in SetContent.
        decomposeCardsVO.extractCountDown = AddTimeOffset(vo.countdown);
        UpdateTimeCountDown();
        curCard = null;
        cardStorage.ClearSlots();
        // Gold is refreshed because extraction has a gold cost.
        UpdateGoldCount();
    }

    private PageEventHandlerResult OnCardListItemClick(UICardPageItem item)
    {
        // Answers SHOWINFO so that the page handles the click.
        return new PageEventHandlerResult(PageEventHandlerResultId.SHOWINFO);
    }
    //dragging start
    private PageEventHandlerResult OnCardListItemDragStart(UICardPageItem item)
    {
        //show some highlight
        objHighlight.SetActive(true);

        // Remembered so that OnCardStorageUpdate can warn about a high-price card.
        curSelectCard = item.GetInnerData();
        return new PageEventHandlerResult();
    }

    // When the card drag out of suitable position, add to storage and let storage trigger Update event
    private PageEventHandlerResult OnCardListItemDragOut(UICardPageItem item)
    {
        PageEventHandlerResult result = new PageEventHandlerResult();
        objHighlight.SetActive(false);

        // A fast flick continues only when it moves left faster than 1000: momentum x of -1200
        // goes on, while -800 returns with no change.
        if (item.IsFastDraggingMomentum())
        {
            if (item.GetDraggingMomentum().x >= -1000)
            {
                return result;
            }
        }
        // The item must also be released over the detection collider.
        if (!item.IsIntersects(colliderDetect.bounds))
        {
            return result;
        }
        // Locked cards are refused with a CARD_LOCKED error.
        if (item.GetInnerData().IsLocked)
        {
            result.errorId = PageEventHandlerResultId.ERROR;
            result.arguments = new SimpleEventArgs(ECardPageErrorType.CARD_LOCKED);
            return result;
        }

        // With an empty slot the page is told to remove the item; otherwise the slot is cleared
        // and REPLACE carries the previous card, so the page can swap it back into the list.
        if (curCard == null)
        {
            result.errorId = PageEventHandlerResultId.DELETE_CALM;
        }
        else
        {
            cardStorage.ClearSlots();
            result.errorId = PageEventHandlerResultId.REPLACE;
            result.arguments = new SimpleEventArgs(curCard);
        }
        // curCard is set before AddCard, so the storage update handler already sees the new card.
        curCard = item.GetInnerData();
        cardStorage.AddCard(curCard);

        return result;
    }

    //add card to storage when card added to StorageProxy
    private void OnCardStorageUpdate(object sender, SimpleEventArgs args)
    {
        // For a high-price card a confirmation appears; declining drags slot 0 out, which leads to
        // OnCardStorageDragOut and returns the card to the list.
        if (curSelectCard != null && curSelectCard.IsHighPrice())
        {
            ConfirmationVO confirmationVO = new ConfirmationVO(
              DataStr.getString("foil.sell.foilTips"),
              string.Empty,
              3,
              delegate(bool yes) {
                if (!yes)
                {
                    cardStorage.GetSlot(0).DragOut(true);
                }
              });
            ApplicationFacade.Instance.SendNotification("showConfirmation", confirmationVO);
        }
        // Cleared so a later storage update with no new drag doesn't warn again.
        curSelectCard = null;

        UpdateInfo();
        UpdateButtonEnable();
    }

    // When card drag out of storage
    private void OnCardStorageDragOut(object sender, SimpleEventArgs args)
    {
        // The card goes back onto the page currently shown in the list.
        if (curCard != null)
        {
            cardPage.AddItem(new UICardPageItemVO(curCard), cardPage.GetCurPage());
        }
        curCard = null;
    }

    private bool WillCardStorageDragOut(UIClicker clicker)
    {
        // This mirrors the list rule: a fast flick drags out only when it moves right faster than
        // 1000, and a slow drag only when released outside the collider.
        if (clicker.IsFastDraggingMomentum())
        {
            return clicker.GetDraggingMomentum().x > 1000;
        }
        else
        {
            return !clicker.IsIntersects(colliderDetect.bounds);
        }
    }

    /// <summary>
    /// Update info after count down
    /// </summary>
    private void OnRefreshCountdown()
    {
        UpdateTimeCountDown();
        UpdateButtonEnable();
    }

    private void OnClickDecompose(UnityEngine.GameObject go)
    {
        // If the toggle reads unchecked here, the click only switches mode; otherwise, with a card
        // placed and a decompose config found, a confirmation is shown and the request is sent
        // only on confirm.
        curCheckBox = go.GetComponent<UICheckbox>();
        if (!curCheckBox.isChecked)
        {
            ChangeType(ViewType.Decompose);
        }
        else if (curCard != null && hasDecomposeConfig)
        {
            ConfirmationVO confirmationVO = new ConfirmationVO(DataStr.getString("decomposition.sacrifice.warning"),
                                                    string.Empty,
                                                    3,
                                                    null);
            confirmationVO.confirmCallBack = delegate(bool confirm)
            {
                if (confirm)
                {
                    EvolveProxy proxy = ApplicationFacade.Instance.RetrieveProxy("EvolveProxy") as EvolveProxy;
                    // curCard is read when the player confirms, not when the dialog opens.
                    proxy.DecomposeCard(curCard.gid);
                }
            };
            ApplicationFacade.Instance.SendNotification("showConfirmation", confirmationVO);
        }
    }

    private void OnClickExtract(UnityEngine.GameObject go)
    {
        curCheckBox = go.GetComponent<UICheckbox>();
        // Same pattern as OnClickDecompose, with the extraction config flag and request.
        if (!curCheckBox.isChecked)
        {
            ChangeType(ViewType.Extract);
        }
        else if (curCard != null && hasExtractionConfig)
        {
            ConfirmationVO confirmationVO = new ConfirmationVO(DataStr.getString("decomposition.extract.warning"),
                                                    string.Empty,
                                                    3,
                                                    null);
            confirmationVO.confirmCallBack = delegate(bool confirm)
            {
                if (confirm)
                {
                    EvolveProxy proxy = ApplicationFacade.Instance.RetrieveProxy("EvolveProxy") as EvolveProxy;
                    proxy.ExtractCard(curCard.gid);
                }
            };
            ApplicationFacade.Instance.SendNotification("showConfirmation", confirmationVO);
        }
    }

    private void OnClickHome(UnityEngine.GameObject go)
    {
        ApplicationFacade.Instance.SendNotification("menu_option_go_home");
    }

    // Animation to sacrifice score
    private IEnumerator OnRewardAnimationBegin()
    {
        // The reward text reuses the decompose count label with 'x' turned into '+', so "x5" shows
        // as "+5".
        rewardCount.text = labelDecomposeCount.text.Replace('x', '+');
        yield return new WaitForSeconds(0.1f);

        //event won't be triggered when disable. So start from name recursion.
        rewardAnimation.gameObject.SetActive(true);
        // Rewind before Play makes the clip restart from its first frame.
        rewardAnimation.Rewind();
        rewardAnimation.Play();
    }

    private void OnRewardAnimationMiddle()
    {
        // Only the child named "vehicle" flies to the counter.
        Transform trans = rewardAnimation.transform.Find("vehicle");

        // The target is converted into the vehicle parent's local space, because TweenPosition
        // moves the local position; z -50 keeps the vehicle in front.
        Vector3 targetPosLocal = trans.parent.InverseTransformPoint(rewardTarget.position);
        targetPosLocal.z = -50;
        TweenPosition moveAnimation = TweenPosition.Begin(trans.gameObject, 0.3f, targetPosLocal);
        moveAnimation.eventReceiver = gameObject;
        // When the move finishes, OnRewardAnimationEnd is called on this object.
        moveAnimation.callWhenFinished = "OnRewardAnimationEnd";
        moveAnimation.Play(true);

        // The 0.5 s shrink outlasts the 0.3 s move, so the vehicle is still shrinking when it
        // arrives.
        TweenScale scaleAnimation = TweenScale.Begin(trans.gameObject, 0.5f, Vector3.zero);
        scaleAnimation.Play(true);
    }

    private void OnRewardAnimationEnd()
    {
        rewardAnimation.gameObject.SetActive(false);

        // The target pulses to 1.5 scale and back once.
        TweenScale animation = TweenScale.Begin(rewardTarget.gameObject, 0.15f, new Vector3(1.5f, 1.5f, 1.5f));
        animation.style = UITweener.Style.PingPongOnce;
        animation.Play(true);

        ItemProxy iProxy = ApplicationFacade.Instance.RetrieveProxy("ItemProxy") as ItemProxy;
        // The item count is refreshed once the reward has landed.
        labelItemCount.text = iProxy.GetItemCount(4).ToString();
    }

    private void ChangeType(ViewType targetType)
    {
        // The mode is stored first, since all three refreshes read curType.
        curType = targetType;
        UpdateTimeCountDown();
        UpdateButtonEnable();
        UpdateInfoEnable();
    }

    #region Update Info
    private void UpdateInfoEnable()
    {
        bool decompose = curType == ViewType.Decompose;
        bool extract = curType == ViewType.Extract;
        // Each info block shows only in its own mode and only with a card placed; the background
        // turns green in Extract mode.
        objDecomposeInfo.SetActive(decompose && curCard != null);
        objExtractInfo.SetActive(extract && curCard != null);
        TweenColor.Begin(otaBg.gameObject, 0.3f, extract ? Color.green : Color.white);
    }

    private void UpdateTimeCountDown()
    {
        // The stored value is an absolute time; subtracting the clock gives the seconds left, and
        // only positive values are adjusted, so 0 stays 0 and hides the countdown.
        int curCountDown = 0;
        if (decomposeCardsVO != null) {
            if (curType == ViewType.Decompose) {
                // In Decompose mode the countdown comes from sacrifice, not from
                // decomposeCardsVO.countdown.
                SetDecompseLabel( decomposeCardsVO.sacrifice , out curCountDown );
            } else if ( curType == ViewType.Extract) {
                curCountDown = decomposeCardsVO.extractCountDown;
                lab_DecomposeLeftTimes.gameObject.SetActive( false );
            }
            curCountDown -= curCountDown > 0 ? (int)Time.realtimeSinceStartup : 0;
        }
        countdown.gameObject.SetActive(curCountDown > 0);
        countdown.CountDownSecond = curCountDown;
    }

    /// <summary>
    /// 分解倒计时或分解次数 剩余
    /// </summary>
    /// <param name="_times"></param>
    /// <param name="curCountDown"></param>
    private void SetDecompseLabel( DecomposeTimes _times , out int curCountDown)
    {
        // With null tries the countdown is 0 and the label stays hidden.
        curCountDown = 0;
        bool label_active = false;
        if( _times != null ) {
            bool _show_overtimeCount = ShowDecomposeRefreshCountDown( decomposeCardsVO.sacrifice );
            label_active = !_show_overtimeCount;
            if( _show_overtimeCount) {
                // Example: with leftTimes 0 the label is hidden and refreshCountDown drives the
                // countdown; with leftTimes 2 the label shows the tip with 2 and there is no
                // countdown.
                curCountDown = decomposeCardsVO.sacrifice.refreshCountDown;
            } else {
                lab_DecomposeLeftTimes.text = DataStr.getString("CardSacrifice.Tips.1" , decomposeCardsVO.sacrifice.leftTimes );
            }
        }
        lab_DecomposeLeftTimes.gameObject.SetActive( label_active );
    }

    /// <summary>
    /// 是否 分解机会已用完  需显示刷新倒计时
    /// </summary>
    /// <param name="_times"></param>
    /// <returns></returns>
    private bool ShowDecomposeRefreshCountDown(DecomposeTimes _times)
    {
        // Zero or negative tries count as used up.
        return _times.leftTimes <= 0;
    }

    private void UpdateButtonEnable()
    {
        bool decompose = curType == ViewType.Decompose;
        bool extract = curType == ViewType.Extract;
        bool noCard = curCard == null;

        // && binds tighter than ||: the button for the inactive mode stays enabled so it can
        // switch modes, and with no card both are enabled; the active button needs a config and a
        // finished countdown, and extract also needs enough gold.
        buttonExtract.isEnabled = decompose || noCard || hasExtractionConfig && TimeCountDownFinished() && hasEnoughGold;
        buttonDecompose.isEnabled = extract || noCard || hasDecomposeConfig && TimeCountDownFinished();
    }

    private bool TimeCountDownFinished()
    {
        // A null countdown counts as not finished.
        return countdown != null && countdown.CountDownSecond <= float.Epsilon;
    }

    /// <summary>
    /// Resets to default page.
    /// </summary>
    private void ResetToDefault()
    {
        // SendMessage runs the button's OnClick handlers as if it were pressed.
        buttonDecompose.gameObject.SendMessage("OnClick");
    }

    /// <summary>
    /// Updates the info.
    /// </summary>
    private void UpdateInfo()
    {
        // The decompose and extraction info methods set hasDecomposeConfig and
        // hasExtractionConfig, which UpdateButtonEnable reads afterwards.
        UpdateInfoEnable();
        UpdateDecomposeInfo();
        UpdateExtractionInfo();
    }

    /// <summary>
    /// Gets the config.
    /// </summary>
    /// <returns>here may have nothing because config doesn't supply here. </returns>
    /// <param name="cardId">Card identifier.</param>
    private GDS_Decompose_New GetConfig(int cardId)
    {
        Dictionary<string, int[]> gds = GDSProxy.Instance.gdsVO.CardSacrificeCards;
        if( gds != null ) {

        }
        return null;
    }


    private void UpdateDecomposeInfo()
    {
        const string empty = "-";

        EvolveProxy proxy = ApplicationFacade.Instance.RetrieveProxy("EvolveProxy") as EvolveProxy;
        // The config is looked up by card id; with no card it is null, which gives dashes.
        GDS_Decompose_New decompose = curCard == null ? null : proxy.GetCardDecomposeByCardId(curCard.id);

        // The tip shows only while the slot is empty.
        objTipInfo.SetActive(curCard == null);
        otaDecomposeIcon.SetMiscRes("achie_icon_2001", false,AssetPoolId.DEFAULT,true, null);
        hasDecomposeConfig = decompose != null;

        if (decompose == null)
        {
            labelDecomposeCount.text = empty;
            labelDecomposeCardChipCount.text = empty;
        }
        else
        {
            labelDecomposeCount.text = decompose.stone;
            labelDecomposeCardChipCount.text = decompose.shard;
        }
    }


    private void UpdateExtractionInfo()
    {
        const string empty = "-";
        GDS_Extraction extraction = null;
        // The extraction config is keyed by the card's original star count as a string; it is null
        // when there is no card.
        GetConfig(out extraction, GDSProxy.Instance.gdsVO.extraction);
        hasExtractionConfig = extraction != null;
      
        if (curCard != null)
        {
            GDS_CardVO cardGds = GDSProxy.Instance.gds_GetCard(curCard.baseId);
            otaCradIcon.SetLatestCardRes("" + cardGds.imgID, Card.CardSizeT.SIZE_126_126, AssetPoolId.CARD_126);
        }

        // With no config, or at evolve level 1, dashes are shown and the flag is forced false,
        // which keeps extract disabled; when no card is placed the flag is already false, so
        // evolveLevel isn't read.
        if (!hasExtractionConfig || curCard.evolveLevel == 1)
        {
            labCradCount.text = empty;
            labGoldCostCount.text = empty;
            hasExtractionConfig = false;
        }
        else
        {
            // Levels 2 to 4 take evolve_gold2 to evolve_gold4 and a card cost equal to the level,
            // so level 3 shows evolve_gold3 and "X 3"; any other level leaves goldCost 0 and the
            // labels unchanged.
            int goldCost = 0;
            int cardCost = 0;
            if (curCard.evolveLevel == 1)
            {
                goldCost = extraction.evolve_gold1;
                cardCost = 0;
            }
            else if (curCard.evolveLevel == 2)
            {
                goldCost = extraction.evolve_gold2;
                cardCost = 2;
            }
            else if (curCard.evolveLevel == 3)
            {
                goldCost = extraction.evolve_gold3;
                cardCost = 3;
            }
            else if (curCard.evolveLevel == 4)
            {
                goldCost = extraction.evolve_gold4;
                cardCost = 4;
            }
            if (goldCost != 0)
            {
                labGoldCostCount.text = goldCost.ToString();
                // Compared with the player's gold; the cost turns red when the player is short.
                hasEnoughGold = PlayerInfoProxy.Instance().data.gold >= goldCost;
                labGoldCostCount.color = hasEnoughGold ? Color.white : Color.red;
                labCradCount.text = "X " + cardCost.ToString();
            }
        }
    }

    #endregion

    /// <summary>
    /// Adds the time offset.
    /// </summary>
    /// <returns>The time offset.</returns>
    /// <param name="time">Time.</param>
    private int AddTimeOffset(int time)
    {
        // Turns seconds-from-now into an absolute time; the float clock is truncated to whole
        // seconds.
        return time + (int)Time.realtimeSinceStartup;
    }

    private T GetConfig<T>(out T t, Dictionary<string, T> gds)
        where T : class
    {
        // t stays null when the dictionary or card is missing, or the key is absent, since
        // TryGetValue sets the default; the same value is returned and passed out.
        t = null;
        if (gds != null && curCard != null)
        {
            int cardOriginalStar = GDSProxy.Instance.gds_GetCardOriginalStar(curCard.baseId);
            gds.TryGetValue(cardOriginalStar.ToString(), out t);
        }
        return t;
    }

    private void UpdateGoldCount()
    {
        // Skipped when the label or the player proxy is missing.
        if(labelTopGoldCount != null && PlayerInfoProxy.Instance() != null)
        {
            labelTopGoldCount.text = PlayerInfoProxy.Instance().GetResourceByName("gold").ToString();
        }
    }
}
