/*
 * Bridges the gift box module to PureMVC notifications. It opens the GiftBoxView with incoming
 * data and applies claim results to it. It also forwards claim requests from item clicks and from
 * the claim-all side button to GiftBoxProxy. After content or results change, it recomputes
 * whether every item is claimed and tells the side bar to grey the claim-all button.
 */
using System.Collections.Generic;
using PureMVC.Interfaces;

public class GiftBoxMediator : ModuleMediator
{
    public new const string NAME = "GiftBoxMediator";

    public GiftBoxView giftBoxView
    {
        get
        {
            return (GiftBoxView)ViewComponent;
        }
    }

    public GiftBoxMediator(GiftBoxView view)
        : base(GiftBoxMediator.NAME, (object)view)
    {
    }

    // Get the name of the module
    public override string GetModuleName()
    {
        return "module_gift_box";
    }

    // Called when this module is registered with the Module Manager
    public override void OnRegister()
    {
        base.OnRegister();
    }

    // Called when the module is switched into focus
    public override void OnModuleSwitchedIn()
    {
        SoundHelper.PlaySFX("UI/GiftOpen");
        MainContainer.SetBackground("Bg/bg_deck");
        MainContainer.SetOTABackground("bg_gift_box", true);
    }

    // Get a list of notification interests
    public override IList<string> ListNotificationInterests()
    {
        IList<string> list = base.ListNotificationInterests();

        list.Add("module_gift_box");
        list.Add("module_gift_box_result");
        list.Add("menu_option_giftbox_claimall");

        return list;
    }

    // Handle a notification
    public override void HandleNotification(INotification notification)
    {
        base.HandleNotification(notification);
        switch (notification.Name)
        {
            case "module_gift_box":
                // An open chest gift popup is popped before the gift box is pushed, so the two do
                // not show at once; the cast expects ChestGiftMediator to be registered.
                ChestGiftMediator chestGifMediator = (ChestGiftMediator)ApplicationFacade.Instance.RetrieveMediator("ChestGiftMediator");
                if (chestGifMediator.innerView.gameObject.activeSelf == true)
                {
                    chestGifMediator.Pop(true);
                }

                this.Push(false);
                // The body is cast with as, so a payload of any other type reaches SetContent as
                // null.
                GiftBoxVO giftBoxData = notification.Body as GiftBoxVO;
                giftBoxView.SetContent(giftBoxData, OnClaim);
                UpdateSideBar();
                break;
            case "module_gift_box_result":
                // Results arriving while the module is not active are dropped and do not touch the
                // view.
                if (isActive == true)
                {
                    GiftBoxResultVO result = notification.Body as GiftBoxResultVO;
                    giftBoxView.SetResult(result);
                    giftBoxView.UpdatePlayerInfo();
                    UpdateSideBar();
                }
                break;
            case "menu_option_giftbox_claimall":
                GiftBoxProxy vProxy = (GiftBoxProxy)ApplicationFacade.Instance.RetrieveProxy("GiftBoxProxy");
                vProxy.ClaimAllItem();
                break;
        }
    }

    public void UpdateSideBar()
    {
        // The gray flag is true only when every item reports claimed, and also when the view has
        // no items.
        SideButtonGrayVO btnVO = new SideButtonGrayVO("claimAll", giftBoxView.IsAllResultClaimed());
        SendNotification("set_side_bar_gray", btnVO);
    }

    public void OnClaim(GiftBoxItemVO item)
    {
        // Only the giftGid of the clicked item is sent to the proxy.
        GiftBoxProxy vProxy = (GiftBoxProxy)ApplicationFacade.Instance.RetrieveProxy("GiftBoxProxy");
        vProxy.ClaimItem(item.giftGid);
    }
}
