/*
 * Connects the scratch-card screen (ScratchCardsModule) to ScratchCardsProxy through PureMVC
 * notifications. Most card notifications run in two directions: a request goes to the proxy, and
 * the server response updates the view. Scratch and scratch-all requests first open a
 * confirmation. They reach the proxy only after the player confirms and owns at least one cost
 * item; otherwise a buy dialog opens instead. After each response, SetSideBar shows or hides the
 * refresh, scratch and claim side-bar buttons based on proxy state. A gem purchase made while this
 * module is active sets a flag, and GetInfo is requested again when the module is returned to.
 */
using System.Collections.Generic;
using PureMVC.Interfaces;
using PureMVC.Patterns;

public class ScratchCardsMediator : ModuleMediator {
    /// <summary>
    /// `new` hides the base NAME, so the base constructor and GetModuleName both use this module's
    /// own id.
    /// </summary>
    public new const string NAME = "module_scratch_card";

    public const string GET_INFO = "sctch_cards__get_info";
    public const string SCRATCH_CARD = "scratch_cards__scratch_card";
    public const string CLAIM_CARD = "scratch_cards__claim_card";
    public const string REFRESH_CARD = "scratch_cards__refresh_card";
    public const string SCRATCH_ALL = "scratch_cards__scratch_all";

    public const string REFRESH_VIEW = "scratch_cards__refresh_view";
    /// <summary>
    /// Filled by an `as` cast in the constructor. If the object passed is not a ScratchCardsModule,
    /// it is null and the event subscription below throws.
    /// </summary>
    private ScratchCardsModule view;

	public ScratchCardsMediator(object view) : base(NAME, view) {
		this.view = view as ScratchCardsModule;
	    // When the view's second (hide) countdown expires, control goes to
	    // CommonStaticTools.TimeUpAndGoHome.
	    this.view.OnHideTimeUp += CommonStaticTools.TimeUpAndGoHome;
	}

    private ScratchCardsProxy Proxy {
        get {
            // Looked up by name on every access rather than cached, so every use reflects
            // whichever proxy is currently registered.
            return Facade.RetrieveProxy("scratch_cards_proxy") as ScratchCardsProxy;
        }
    }

    public override string GetModuleName() {
        return NAME;
    }

    public override IList<string> ListNotificationInterests() {
        // Starts from the base list so module-level notifications handled by the base class still
        // arrive.
        IList<string> list = base.ListNotificationInterests();
        list.Add(GET_INFO);
        list.Add(SCRATCH_CARD);
        list.Add(CLAIM_CARD);
        list.Add(REFRESH_CARD);
        list.Add(SCRATCH_ALL);
        list.Add(REFRESH_VIEW);
        list.Add("payment_buy_gems_successed");
        return list;
    }

    /// <summary>
    /// Set when gems are bought while this module is active. It is cleared either when fresh info
    /// arrives or when OnModuleReturned re-requests it.
    /// </summary>
    bool getInfoWhenReturn = false;

    public override void HandleNotification(INotification notification) {
        base.HandleNotification(notification);
        string type = notification.Type;
        // A notification with no type is treated as a request. This is how views can trigger
        // server calls with a bare SendNotification.
        bool bRequest = string.IsNullOrEmpty(type);
        switch (notification.Name) {
            case GET_INFO:
                if (bRequest || NotificationType.IsSendRequest(notification)) {
                    Proxy.GetInfo();
                } else {
                    // On the response, the module is pushed if not already showing, and then the
                    // view is filled. Fresh data makes any pending re-fetch unnecessary.
                    if(!isActive) {
                        Push();
                    }
                    view.SetContent(notification.Body as ScratchCardsMainVO);
                    getInfoWhenReturn = false;
                }
                break;
            case SCRATCH_CARD:
                // A server response refreshes the side bar and shows the drop. Any other type,
                // including the typeless notification sent when a cell is clicked, only opens the
                // confirmation.
                if (NotificationType.IsServerResponse(notification)) {
                    SetSideBar();
                    view.ScratchSuccess(notification.Body as ScratchCardsDropVO);
                } else {
                    ShowConfirmationView(ScratchCell);
                }
                break;
            case CLAIM_CARD:
                if (bRequest || NotificationType.IsSendRequest(notification)) {
                    Proxy.Claim();
                } else {
                    SetSideBar();
                    view.SetRewardTips(notification.Body as ScratchCardsRewardVO);
                }
                break;
            case REFRESH_CARD:
                // The refresh confirmation is built once and reused until Release clears it on
                // switch-out. The callback calls the proxy only when the player confirms.
                if (refreshConfirmVO == null) {
                    refreshConfirmVO = ConfirmationExtension.GetConfirmationVO("cardScratch.hint.refreshConfirm");
                    refreshConfirmVO.confirmCallBack = (confirm) => {
                                                        if (confirm) {
                                                            Proxy.RefreshCard();
                                                        }
                                                    };
                }
                refreshConfirmVO.ShowConfimView();
                break;
            case SCRATCH_ALL:
                if (NotificationType.IsServerResponse(notification)) {
                    view.ScratchMulitCell(notification.Body as ScratchAllRewardsVO);
                    SetSideBar();
                } else {
                    ShowConfirmationView(ScratchAllCell);
                }
                break;
            case REFRESH_VIEW:
                RefreshCost();
                break;
            case "payment_buy_gems_successed":
                // Gem purchases made while this module is not active are ignored here.
                if (isActive) {
                    getInfoWhenReturn = true;
                }
                break;
        }
    }

    public override void OnModuleReturned(string lastModule) {
        base.OnModuleReturned(lastModule);
        // Re-fetches info after returning from another module, if gems were bought meanwhile. The
        // stale view is then replaced by the GET_INFO response.
        if (getInfoWhenReturn) {
            Proxy.GetInfo();
            getInfoWhenReturn = false;
        }
    }

    public override void OnModuleSwitchedIn() {
        base.OnModuleSwitchedIn();
        SendNotification("showSideToolBar", NAME);
        MainContainer.SetDefaultBackGround();
        // SetSideBar reads Proxy.mainVO, so info must already be loaded when the module switches
        // in.
        SetSideBar();
    }

    public override void OnModuleSwitchedOut() {
        base.OnModuleSwitchedOut();
        Release();
    }

    /// <summary>
    /// Drops the cached confirmations so they are rebuilt on the next switch-in.
    /// </summary>
    private void Release() {
        refreshConfirmVO = null;
        scratchConfrimVO = null;
    }

    ConfirmationVO scratchConfrimVO;
    ConfirmationVO refreshConfirmVO;


    /// <summary>
    /// One shared scratch confirmation serves both ScratchCell and ScratchAllCell. Its callback is
    /// replaced before every display, so it always runs the action that opened it.
    /// </summary>
    private void ShowConfirmationView(ConfirmationVO.ConfirmCallback callback) {
        if (scratchConfrimVO == null) {
            scratchConfrimVO = ConfirmationExtension.GetConfirmationVO("cardScratch.hint.scratchConfirm");
        }

        scratchConfrimVO.confirmCallBack = callback;
        scratchConfrimVO.ShowConfimView();
    }

    private void ScratchCell(bool scratch) {
        // Scratches only when confirmed and ShowBuyCostView did not open a buy dialog. The index
        // is -1 if no cell is selected.
        if (scratch && !ShowBuyCostView()) {
            Proxy.ScratchCard(view.GetCurSelectedIndex());
        }
    }

    private void ScratchAllCell(bool confrim) {
        if (confrim && !ShowBuyCostView()) {
            Proxy.ScratchAll();
        }
    }

    /// <summary>
    /// Example: time left, current card unfinished, another card available gives refresh and
    /// scratch shown, claim hidden. A finished, unclaimed card gives claim shown and the other two
    /// hidden, even after time is up.
    /// </summary>
    private void SetSideBar() {
        bool isCurrentcomplete = Proxy.IsCurrentDone();
        bool isCurrentClaimed = Proxy.IsCurrentCliamed();
        bool hasNext = Proxy.HasNext();

        // An endCountDown of zero or less means the event time has run out.
        bool timUp = Proxy.mainVO.endCountDown <= 0;

        ShowSideBar(!timUp && !isCurrentcomplete && hasNext, REFRESH_CARD);
        ShowSideBar(!timUp && !isCurrentcomplete, SCRATCH_CARD);
        ShowSideBar(!isCurrentClaimed && isCurrentcomplete, CLAIM_CARD);
    }

    private void ShowSideBar(bool show, string tag) {
        // The tag is one of this mediator's notification names, which identifies the side-bar
        // button to show or hide.
        string command = show ? "showSideToolBarByTag" : "hideSideToolBarByTag";
        SendNotification(command, tag);
    }

    private void RefreshCost() {
        view.Refresh();
    }

    /// <summary>
    /// Returns true when the player has no cost item and a buy dialog was opened instead. Callers
    /// then skip the server request.
    /// </summary>
    private bool ShowBuyCostView() {
        // mainVO.cost is used as an item id for GetItemCount, the same way the view's count label
        // uses it.
        int cost = Proxy.mainVO.cost;
        var proxy = Facade.RetrieveProxy("ItemProxy") as ItemProxy;
        if (proxy.GetItemCount(cost) <= 0) {
            // Passes REFRESH_VIEW, which this mediator handles by redrawing the item-count label.
            BuyMultiItemMessageVO vo = new BuyMultiItemMessageVO(cost, 1, REFRESH_VIEW);
            SendNotification("show_buy_multi_item", vo);
            return true;
        }
        return false;
    }
}
