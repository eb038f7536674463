/*
 * Connects the donate-cards screen to its proxy: the view's begin-donation and donation events are
 * forwarded to the proxy, and notifications either ask the proxy for data or, when they are
 * responses, pass the returned objects to the view. Most notification names are handled in two
 * phases, request and response, told apart by the notification type. On switch-in it shows the
 * side toolbar and toggles the refund tag from proxy data; on popup it releases both proxy and
 * view.
 */
using System.Collections.Generic;
using UnityEngine;
using PureMVC.Interfaces;

public class DonateCardsMediator : ModuleMediator
{
    #region notificationName
    public const string GET_CARDS = "donate_cards_get_cards";
    public const string GET_CARDS_INFOR = "donate_cards_get_cards_infor";
    public const string REFRESH_SINGLE_CARD = "donate_cards_refresh_single_card";
    public const string SHOW_REFUND_REPAIR = "donate_cards_show_refund_repair";
    public const string REFRESH_REPAIR_SINGLE_CARD = "donate_refresh_repair_single_card";
    public const string REFUND_CARD = "donate_refund_card";
    public const string GET_HELP = "donate_get_help";
    public const string CLAIM_CARD = "donate_claim_card";
    #endregion
    public const string NAME = "module_donate_card";
    
    private DonateCardsModule view;

    /// <summary>
    /// The view must be a DonateCardsModule, because its two events are subscribed here straight
    /// after the cast.
    /// </summary>
    public DonateCardsMediator(object view) : base("module_donate_card", view)
    {
        this.view = view as DonateCardsModule;
        this.view.OnBeginDonateCard += BeginDonateCard;
        this.view.OnDonateCard += DonateCard;
    }

    /// <summary>
    /// Looked up by name on every access rather than cached, so it returns whatever proxy is
    /// registered at the time of the call.
    /// </summary>
    private DonateCardsProxy proxy
    {
        get { return Facade.RetrieveProxy("DonateCardsProxy") as DonateCardsProxy; }
    }
    
    public override string GetModuleName()
    {
        return NAME;
    }
    
    public override IList<string> ListNotificationInterests()
    {
        // Extends the base list so base notifications still arrive; REFUND_CARD is not registered
        // and serves only as the side-toolbar tag in SetSideBar.
        var interServers = base.ListNotificationInterests();
        interServers.Add(GET_CARDS);
        interServers.Add(GET_CARDS_INFOR);
        interServers.Add(REFRESH_SINGLE_CARD);
        interServers.Add(SHOW_REFUND_REPAIR);
        interServers.Add(REFRESH_REPAIR_SINGLE_CARD);
        interServers.Add(GET_HELP);
        interServers.Add(CLAIM_CARD);
        return interServers;
    }

    public override void HandleNotification(INotification notification)
    {
        base.HandleNotification(notification);
        switch (notification.Name)
        {
            case GET_CARDS:
                if (NotificationType.IsServerResponse(notification))
                {
                    // When the module is not yet shown, Push(false) opens it first, so the first
                    // server response both displays and fills the screen.
                    if (!isActive)
                    {
                        Push(false);
                    }
                    
                    view.SetContent(notification.Body as DonateCardsVO);
                }
                else
                {
                    proxy.GetCards();
                }
                break;
            case GET_CARDS_INFOR:
                if (NotificationType.IsServerResponse(notification))
                {
                    view.ShowCardsInfo(notification.Body as DonateCardsInfo);
                }
                else
                {
                    proxy.GetCardsInfo();
                }
                break;
            case REFRESH_SINGLE_CARD:
                // This name carries either a single-card update or a begin-donation result; the
                // body type picks the view call, and any other body is ignored.
                if (notification.Body is DonateSingleCardVO)
                {
                    view.RefreshSingleCard((notification.Body as DonateSingleCardVO).donateCard);
                }
                else if (notification.Body is DonateCardBeginVO)
                {
                    view.BeginDonateCard(notification.Body as DonateCardBeginVO);
                }
                break;
            case SHOW_REFUND_REPAIR:
                // Unlike the other cases, an empty type also counts as a request, so a bare
                // notification fetches repair info; any other type is treated as the response.
                if (string.IsNullOrEmpty(notification.Type) || NotificationType.IsSendRequest(notification))
                {
                    proxy.GetRepairInfo();
                }
                else
                {
                    view.ShowRepairView(notification.Body as DonateRepairVO);
                }
                break;
            case REFRESH_REPAIR_SINGLE_CARD :
                view.RefreshRepairCard(notification.Body as DonateSingleRepairItemVO);
                break;
            case GET_HELP:
                SendNotification("module_feature_help", HelpPages.HELP_TYPE.DONATE_CARD);
                break;
            case CLAIM_CARD:
                // Only the server response is acted on; a request with this name does nothing
                // here.
                if (NotificationType.IsServerResponse(notification))
                {
                    view.ClaimCardSuccess((notification.Body as DonateSingleCardVO).donateCard);
                }
                break;
        } 
    }

    public override void OnModuleSwitchedIn()
    {
        base.OnModuleSwitchedIn();
        SendNotification("showSideToolBar", NAME);
        MainContainer.SetDefaultBackGround();
        // Reads proxy.Data, so the proxy's data must already be loaded when the module is switched
        // in.
        SetSideBar();
    }

    public override void OnModulePopup()
    {
        base.OnModulePopup();
        Release();
    }

    void BeginDonateCard(int cardId, int CardPosition)
    {
        proxy.BeginDonateCard(cardId, CardPosition);
    }

    void DonateCard(int cardId)
    {
        proxy.DonateCard(cardId);
    }
    
    private void SetSideBar()
    {
        var donateData = proxy.Data;
        // The countdown counts as ended at zero or below.
        var isCountDownEnd = donateData.endCountDown <= 0;
        // The refund tag is hidden while the countdown runs or when every card is claimed or
        // refunded; for example, an endCountDown of 30 hides it whatever the cards' state, and it
        // shows only at 0 or below with some card still open.
        if (donateData.AllClaimedOrRefund() || !isCountDownEnd)
        {
            SendNotification("hideSideToolBarByTag", REFUND_CARD);
        }
        else
        {
            SendNotification("showSideToolBarByTag", REFUND_CARD);
        }
    }
    
    void Release()
    {
        // The proxy is released before the view.
        proxy.Release();
        view.Release();
        
    }
}
