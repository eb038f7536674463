/*
 * Drives a slot machine screen. A rocker pull calls Roll, which checks the chips, deducts the bet
 * locally and spins every BoxItem, each starting a little later than the one before. A caller then
 * passes the server result to StopRoll, which gives each box its result. The roll ends when the
 * last box raises OnRollEndEvent: rollState goes back to STANDBY, and the labels, history, win
 * counter and reward fly effect are updated. Vo must be assigned before ResetData or SetContent do
 * anything, and the SlotMachineMediator registered in Awake connects this view to the rest of the
 * app.
 */
using System;
using UnityEngine;
using System.Collections;

public class SlotMachineView : MonoBehaviour
{
    /// <summary>
    /// STANDBY accepts a new roll and IN_ROLL is set while the boxes spin. OnDisable and OnRollEnd
    /// treat both non-standby states as a roll in progress.
    /// </summary>
    public enum RollState
    {
        STANDBY,
        IN_ROLL,
        STOP_ROLL
    }

    public UILabel lab_lastWinCount;
    public UILabel lab_bindJeton;
    public UILabel lab_normalJeton;
    public GameObject go_light;
    public GameObject go_tipArrow;
    public GameObject go_rules;
    public GameObject go_main;
    public RockerController rocker;
    public ItemFlyContro itemFlyContro;
    public Transform trans_topNormalJeton;
    public NumberAdjustmentController totalBetNumber;
    public HistoryRecord historyRecord;

    /// <summary>
    /// Start offset between boxes: box i starts after delay * i seconds, so the third box starts
    /// 0.4 s after the first.
    /// </summary>
    private readonly float delay = 0.2f;
    private SlotMachineVO mVO;
    /// <summary>
    /// Server result of the current roll. It is null from the start of a roll until StopRoll, and
    /// RueultCalculation then only refreshes the labels.
    /// </summary>
    private SlotMachineVO rollResult;
    private BoxItem[] arr_boxItems;
    /// <summary>
    /// Holds only textures that have a misc name, so that RefreshOtaTextuers can reload them.
    /// </summary>
    private System.Collections.Generic.List<OTA_UITexture> list_ota;
    private readonly string path_bg = "slotmachine_background2";
    private PrizeController prize;
    private SlotMachineAnimController animController;
    private RollState rollState = RollState.STANDBY;
    /// <summary>
    /// While true, IE_WinCountAnim keeps counting up. A new roll sets it to false.
    /// </summary>
    private bool isWinCountAnim;

    public Action<int> OnRollStartEvent;
    public Action OnPrizeItemClickEvent;
    public Func<bool> OnCheckRollEvent;
    public Action OnWait;

    private int jetonCost
    {
        get { return totalBetNumber.CurrentValue; }
    }

    private int getJetonCounts
    {
        get
        {
            return Vo.bindJeton + Vo.normalJeton;
        }
    }

    public SlotMachineVO Vo
    {
        set { mVO = value; }
        get
        {
            return mVO;
        }
    }

    /// <summary>
    /// Attach runs first so that the box, prize and rocker links exist before the mediator is
    /// registered.
    /// </summary>
    void Awake()
    {
        Attach();
        ApplicationFacade.Instance.RegisterMediator(new SlotMachineMediator(this));
        OTA_UITexture[] ota = GetComponentsInChildren<OTA_UITexture>();
        list_ota = new System.Collections.Generic.List<OTA_UITexture>();
        for (int i = 0, max = ota.Length; i < max; ++i)
        {
            if (!string.IsNullOrEmpty(ota[i].ota_misc_name))
            {
                list_ota.Add(ota[i]);
            }
        }
    }

    void Start()
    {
        ResetData();
    }

    /// <summary>
    /// Resets the view on every enable and shows the tip arrow after 3 s if no roll has started by
    /// then.
    /// </summary>
    void OnEnable()
    {
        ResetData();
        go_tipArrow.SetActive(false);
        Invoke("ShowTipArrow", 3);
        EscapeResponseManager.RegisterResponse(gameObject, "OnHomeClick");
    }

    void OnDisable()
    {
        // Keeps the last win visible on the label when leaving the screen.
        if (rollResult != null && rollResult.SlotMachineRewards.rewardJeton != 0)
        {
            lab_lastWinCount.text = rollResult.SlotMachineRewards.rewardJeton.ToString();
        }

        // A roll cut short by disabling is ended as a forced quit: the state returns to STANDBY
        // and the history and win effects are skipped.
        if (rollState == RollState.IN_ROLL || rollState == RollState.STOP_ROLL)
        {
            OnRollEnd(true);
        }
        EscapeResponseManager.UnRegisterResponse(gameObject);
        SoundHelper.StopSFX("SFX/Slotmachine/Roll");
    }

    void Attach()
    {
        arr_boxItems = GetComponentsInChildren<BoxItem>();
        // Only the last box's end callback finishes the roll.
        arr_boxItems[arr_boxItems.Length - 1].OnRollEndEvent = OnRollEnd;

        prize = GetComponentInChildren<PrizeController>();
        animController = GetComponent<SlotMachineAnimController>();

        rocker.OnRockerRoll = Roll;
        lab_lastWinCount.text = string.Empty;
    }

    /// <summary>
    /// Sets the bet range from Vo.minCost to 1,000,000 in steps of 100, starting at the minimum,
    /// then refreshes the labels and history and shows the main panel.
    /// </summary>
    private void ResetData()
    {
        if (Vo == null)
            return;

        rollState = RollState.STANDBY;
        CheckButtonEnable();

        totalBetNumber.Min = Vo.minCost;
        totalBetNumber.Max = 1000000;
        totalBetNumber.Step = 100;
        totalBetNumber.SetCurrent(Vo.minCost);
        UpdateJetonCount();
        historyRecord.ResetRecord(Vo.history);

        ShowContent();
    }

    public void RefreshOtaTextuers()
    {
        MainContainer.SetOTABackground(path_bg);
        for (int i = 0, size = list_ota.Count; i < size; i++)
        {
            list_ota[i].SetSelf();
        }
    }

    /// <summary>
    /// Sets the symbol order on the first three boxes, so at least three BoxItem children are
    /// needed. BoxIndex is 1-based.
    /// </summary>
    public void SetContent(ExchangeItemVO[] items)
    {
        if (Vo == null) return;
        SetBoxItemPosition(true);

        arr_boxItems[0].SetOrder(Vo.SlotMachineConfig.order1);
        arr_boxItems[1].SetOrder(Vo.SlotMachineConfig.order2);
        arr_boxItems[2].SetOrder(Vo.SlotMachineConfig.order3);

        for (int i = 0, max = arr_boxItems.Length; i < max; ++i)
        {
            arr_boxItems[i].BoxIndex = i + 1;
            arr_boxItems[i].RollStopEvent = OnBoxItemStop;
        }

        prize.SetPrizeItemContent(items, false);

        ResetData();

        if (OnWait != null)
            OnWait();
    }

    void Roll(int rollDis)
    {
        // Stops any running coroutine, such as a win count, before the new roll coroutine starts.
        StopAllCoroutines();
        SetBoxItemPosition(false);
        StartCoroutine(IE_Roll(rollDis));
    }

    /// <summary>
    /// Checks run in order: the roll must be in standby, the chips must cover the bet (otherwise
    /// the buy flow opens), and the optional external check must pass. There is no yield apart from
    /// yield break, so the body completes within StartCoroutine.
    /// </summary>
    IEnumerator IE_Roll(int rollDis)
    {
        if (rollState != RollState.STANDBY)
            yield break;

        if (!CheckJetonCostLeagal())
            yield break;


        if(OnCheckRollEvent != null)
        {
            if(!OnCheckRollEvent())
            {
                yield break;
            }
        }

        SoundHelper.PlaySFX("SFX/Slotmachine/Roll");

        rollState = RollState.IN_ROLL;
        rollResult = null;
        isWinCountAnim = false;
        go_tipArrow.SetActive(false);
        animController.PlayAnim(true);

        if (OnRollStartEvent != null)
            OnRollStartEvent(jetonCost);

        for (int i = 0, cnt = arr_boxItems.Length; i < cnt; ++i)
        {
            arr_boxItems[i].Roll(delay * i);
        }
        CheckButtonEnable();

        // Bound chips are spent first. With 300 bound, 1000 normal and a bet of 500, normal drops
        // to 800 and bound to 0.
        if (Vo.bindJeton >= jetonCost)
        {
            Vo.bindJeton -= jetonCost;
        }
        else
        {
            Vo.normalJeton -= (jetonCost - Vo.bindJeton);
            Vo.bindJeton = 0;
        }
        UpdateJetonCount();
    }

    /// <summary>
    /// Refresh runs with updateLable set to false, so the labels keep the locally deducted values
    /// until the roll ends. Boxes beyond the reward count get a null result.
    /// </summary>
    public void StopRoll(SlotMachineVO result)
    {
        rollResult = result;
        Refresh(result, false);
        int rewardCount = result.SlotMachineRewards.reward.Length;
        for (int i = 0, max = arr_boxItems.Length; i < max; ++i)
        {
            if (i < rewardCount)
                arr_boxItems[i].SetResult(result.SlotMachineRewards.reward[i]);
            else
                arr_boxItems[i].SetResult(null);
        }

        // After 0.5 s the parameterless StopRoll stops the animation and releases the first box.
        Invoke("StopRoll", 0.5f);
    }

    /// <summary>
    /// Replaces Vo but keeps the minCost from the previous Vo, so Vo must not be null here.
    /// </summary>
    public void Refresh(SlotMachineVO vo, bool updateLable = true)
    {
        int minCost = Vo.minCost;
        Vo = vo;
        Vo.minCost = minCost;
        if(updateLable)
        {
            UpdateJetonCount();
        }
    }

    void StopRoll()
    {
        animController.PlayAnim(false);
        // Only the first box is released here. Later boxes are released through OnBoxItemStop.
        arr_boxItems[0].WaitForResult = false;
    }

    void ShowTipArrow()
    {
        if (rollState == RollState.STANDBY)
        {
            go_tipArrow.SetActive(true);
        }
    }

    /// <summary>
    /// The main panel and the rules panel are mutually exclusive. Showing the rules moves the side
    /// bar up for this module instead of hiding it.
    /// </summary>
    void ShowContent(bool main = true)
    {
        go_main.SetActive(main);
        if (main)
        {
            MainContainer.HideSideBar(!main);
        }
        else
        {
            MainContainer.MoveUpSideBar("module_slotmachine");
        }
        go_rules.SetActive(!main);
    }

    bool CheckJetonCostLeagal()
    {
        // A bet above the bound and normal chips combined opens the buy flow with the
        // not-enough-chips message.
        if (jetonCost > getJetonCounts)
        {
            BuyJeton(true);
            return false;
        }
        return true;
    }

    /// <summary>
    /// In standby the current bet is applied again. During a roll both bet buttons are disabled so
    /// the cost cannot change.
    /// </summary>
    void CheckButtonEnable()
    {
        bool bNowRoll = rollState == RollState.STANDBY;
        if(bNowRoll)
        {
            totalBetNumber.SetCurrent(totalBetNumber.CurrentValue);
        }
        else
        {
            totalBetNumber.SetMinusEnable(false);
            totalBetNumber.SetPlusEnable(false);
        }
    }

    void UpdateJetonCount()
    {
        lab_bindJeton.text = Vo.bindJeton.ToString();
        lab_normalJeton.text = Vo.normalJeton.ToString();
    }

    void OnBoxItemStop(int index)
    {
        // An index that is not below the box count is ignored.
        if(index < arr_boxItems.Length)
        {
            if (arr_boxItems[index].WaitForResult)
            {
                arr_boxItems[index].WaitForResult = false;
            }
        }
      
    }

    void OnRollEnd(bool isForceQuit = false)
    {
        // This guard stops a second pass, for example OnDisable arriving after the roll has
        // already ended normally.
        if (rollState == RollState.STANDBY)
        {
            return;
        }

        rollState = RollState.STANDBY;
        SoundHelper.StopSFX("SFX/Slotmachine/Roll");
        CheckButtonEnable();

        RueultCalculation(isForceQuit);
        if (isForceQuit)
        {
            animController.ResetAnimation();
        }
        Invoke("ShowTipArrow", 3);
    }

    void RueultCalculation(bool isForceQuit = false)
    {
        if (rollResult == null)
        {
            UpdateJetonCount();
            return;
        }
        // The winnings shown are the current bet times rate, so a bet of 200 at rate 3 counts up
        // to 600.
        int landing = rollResult.SlotMachineRewards.rewardJeton;
        int rate = rollResult.SlotMachineRewards.rate;
        landing = jetonCost * rate;
 
        UpdateJetonCount();

        // A forced quit skips the history entry, the win count and the fly effect. Any rate of 1
        // or more counts as a win.
        if (!isForceQuit)
        {
            historyRecord.UpdateRecord(rate >= 1);

            if (rate >= 1)
            {
                StartCoroutine(IE_WinCountAnim(landing));
            }
            
            bool hasEndEffect = itemFlyContro.ShowRewardItemFly(rate, trans_topNormalJeton.position,
                () =>
                {
                    animController.ShowBoxLightEffect(false);
                });
            // The box light is turned on only when the fly effect reports an end effect, and the
            // effect's callback turns it off again.
            if (hasEndEffect)
            {
                animController.ShowBoxLightEffect(true);
            }
        }
    }

    /// <summary>
    /// If exchanges remain, opens a purchase dialog allowing 1 up to the remaining count; with a
    /// max of 5 and 2 used, that is 1 to 3, shown as "2 / 5". Otherwise a confirmation is shown,
    /// with a different message when called because chips ran short.
    /// </summary>
    void BuyJeton(bool noEnoughJeton = false)
    {
        if (Vo.exchangeToJeton < Vo.maxExchangeToJetonCount)
        {
            var msg = new BuyMultiItemMessageVO(10129, 1, "buy_item_ok");
            msg.maxBuyCount = Vo.maxExchangeToJetonCount - Vo.exchangeToJeton;
            msg.minBuyCount = 1;
            msg.buyEvent = (int i) => {
                var proxy = ApplicationFacade.Instance.RetrieveProxy("SlotMachineProxy") as SlotMachineProxy;
                proxy.BuyJeton(i);
            };
            msg.showMessage = DataStr.getString("casino.number.chips") + " : " + Vo.exchangeToJeton + " / " + Vo.maxExchangeToJetonCount;
            ApplicationFacade.Instance.SendNotification("show_buy_multi_item", msg);
        }
        else if (noEnoughJeton)
        {
            var vo = new ConfirmationVO(DataStr.getString("error.10855"), string.Empty, 1, null, false);
            ApplicationFacade.Instance.SendNotification("showConfirmation", vo);
        }
        else
        {
            var vo = new ConfirmationVO(DataStr.getString("error.10858"), string.Empty, 1, null, false);
            ApplicationFacade.Instance.SendNotification("showConfirmation", vo);
        }
        
    }

    /// <summary>
    /// Steps by count / 10 per frame, never less than 1: 600 shows 0, 60, … 600. The final line
    /// sets the exact count even when the loop is stopped early.
    /// </summary>
    IEnumerator IE_WinCountAnim(int count)
    {
        int current = 0;
        int adder = count / 10;
        adder = Mathf.Max(1, adder);

        isWinCountAnim = true;

        while (current <= count && isWinCountAnim)
        {
            lab_lastWinCount.text = current + "";
            current += adder;
            yield return null;
        }

        lab_lastWinCount.text = count + "";
    }

    void SetBoxItemPosition(bool showPos = true)
    {
    }

    #region 界面事件

    void OnTotalBetValuePlus(ref int crtValue, int step)
    {
        totalBetNumber.SetCurrent(crtValue);
    }

    void OnTotalBetValueMinus(ref int crtValue, int step)
    {
        totalBetNumber.SetCurrent(crtValue);
    }

    /// <summary>
    /// The shop tab index is set before the shop list is requested.
    /// </summary>
    void OnPrizeItemClick()
    {
        //跳转商店
        ShopView.openIdx = 4;
        var itemProxy = ApplicationFacade.Instance.RetrieveProxy("ItemProxy") as ItemProxy;
        itemProxy.GetShopList();

        if(OnPrizeItemClickEvent != null)
        {
            OnPrizeItemClickEvent();
        }
    }

    /// <summary>
    /// Back or home handling: from achievements it goes to the home module through the side bar,
    /// from the card browser it does nothing, and otherwise it goes home.
    /// </summary>
    void OnHomeClick()
    {
        ModuleStackProxy moduleStack = ApplicationFacade.Instance.RetrieveProxy("ModuleStackProxy") as ModuleStackProxy;
        var lastModule = moduleStack.PeekModule();
        if(lastModule == "module_achievement")
        {
            ApplicationFacade.Instance.SendNotification("sideBarClick", "module_home");
        }
        else if(lastModule != "module_card_browser")
        {
            ApplicationFacade.Instance.SendNotification("menu_option_go_home");
        }
    }

    void OnJetonClick()
    {
        // Buying is offered only when the external check exists and returns true.
        if (OnCheckRollEvent != null && OnCheckRollEvent()) BuyJeton();
    }

    void OnRulesClick()
    {
        ShowContent(false);
        // Only the roll sound is stopped, and the roll itself keeps going.
        if(rollState == RollState.IN_ROLL)
        {
            SoundHelper.StopSFX("SFX/Slotmachine/Roll");
        }
    }
    #endregion
}
