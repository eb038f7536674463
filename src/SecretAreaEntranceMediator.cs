/*
 * Mediator for the secret-area entrance module. It becomes the action handler for both the
 * entrance view and its cost prompt. Entrance data arrives in a "module_secret_area_entrance"
 * notification, which also pushes the module if it is inactive. On clicks it either shows the cost
 * prompt, requests the map, or asks the player to buy tickets. A completed ticket purchase comes
 * back as "module_secret_buy_ticket_ok" and requests the map; returning from the map module
 * requests entrance data again.
 */
using PrivetorLab.Core;
using PureMVC.Interfaces;
using UnityEngine;

public class SecretAreaEntranceMediator : GameModuleMediator
{
    public new const string NAME = "SecretAreaEntranceMediator";

    private SecretAreaEntranceView mInnerView;
    /// <summary>
    /// The last entrance VO. handleAction reads it, so an entrance notification must have arrived
    /// before any click is handled.
    /// </summary>
    private SecretAreaEntranceVO mInnerData;

    public SecretAreaEntranceMediator(SecretAreaEntranceView view) :base(NAME, view)
    {
        mInnerView = view as SecretAreaEntranceView;
        // Both the view and its cost prompt report their clicks to this mediator.
        mInnerView.actionHandler = this;
        mInnerView.costPrompt.actionHandler = this;
    }

    public override string GetModuleName()
    {
        return "module_secret_area_entrance";
    }

    public override void OnModuleSwitchedIn()
    {
        SoundHelper.PlayBG("MUS/BossTower/Main", true);

        // Clears the shared main background, then loads this module's own background texture.
        MainContainer.SetBackground(null);
        mInnerView.otaBackground.SetMiscRes("bg_secret_area");
    }

    public override void OnModuleReturned(string lastModule)
    {
        // Entrance data is re-requested only when returning from the map module. Returns from
        // other modules keep the current data.
        if (lastModule == "module_secret_area_map")
        {
            SecretAreaProxy pm = Facade.RetrieveProxy("SecretAreaProxy") as SecretAreaProxy;
            pm.RequestEntrance();
        }
    }

    public override System.Collections.Generic.IList<string> ListNotificationInterests()
    {
        System.Collections.Generic.IList<string> s = base.ListNotificationInterests();
 
        s.Add("module_secret_area_entrance");
        s.Add("module_secret_area_help");
        s.Add("result_error_pop_finished");
        s.Add("module_secret_buy_ticket_ok");

        return s;
    }

    public override void HandleNotification(INotification notification)
    {
        base.HandleNotification(notification);

        switch (notification.Name)
        {
            case "module_secret_area_entrance":
                mInnerData = notification.Body as SecretAreaEntranceVO;
                // New data always closes the cost prompt, so it never shows stale values.
                mInnerView.costPrompt.gameObject.SetActive(false);
                mInnerView.SetContent(mInnerData);
                if (!isActive)
                {
                    Push();
                }
                break;
            case "module_secret_area_help":
                SendNotification("module_feature_help", HelpPages.HELP_TYPE.SECRET_AREA);
                break;
            case "module_secret_buy_ticket_ok":
                SecretAreaProxy pm = Facade.RetrieveProxy("SecretAreaProxy") as SecretAreaProxy;
                pm.RequestMap();
                break;
            case "result_error_pop_finished":
                BaseVO response = notification.Body as BaseVO;
                // Body must be a BaseVO. For response code 10702, a side-bar click to the quest
                // module is sent.
                if (response.code == 10702)
                {
                    SendNotification("sideBarClick", "module_quest");
                }
                break;
        }
    }

    public override void handleAction(string action, object data, object sender)
    {
        switch (action)
        {
            case SecretAreaConstants.AC_ENTRANCE_CLICK_BG:

                // When is_reward is positive, the player sees the cost prompt first. Otherwise the
                // map is requested straight away.
                if (mInnerData.is_reward > 0)
                {
                    mInnerView.costPrompt.SetContent(mInnerData);
                    mInnerView.costPrompt.gameObject.SetActive(true);
                }
                else
                {
                    SecretAreaProxy pm = Facade.RetrieveProxy("SecretAreaProxy") as SecretAreaProxy;
                    pm.RequestMap();
                }
                break;
            case SecretAreaConstants.AC_ENTRANCE_CLICK_ENTER:
                // Example: holding 1 ticket with 2 needed opens the use-item prompt with OnBuyItem
                // as its callback. Holding 2 or more requests the map.
                if (mInnerData.have_ticket < mInnerData.reset_need_ticket)
                {
                    var vo = new UseItemConfirmationVO(string.Empty, mInnerData.ticket_id, mInnerData.reset_need_ticket, false, OnBuyItem, UseItemConfirmationVO.UseItemType.NormalType);
                    SendNotification("module_use_item_prompt", vo);
                }
                else
                {
                    SecretAreaProxy pm = Facade.RetrieveProxy("SecretAreaProxy") as SecretAreaProxy;
                    pm.RequestMap();
                }
                break;
            case SecretAreaConstants.AC_ENTRANCE_PROMPT_POP:
                mInnerView.costPrompt.gameObject.SetActive(false);
                break;
        }
    }

    private void OnBuyItem(bool buy)
    {
        if (buy)
        {
            ItemProxy itemProxy = Facade.RetrieveProxy("ItemProxy") as ItemProxy;
            // Buys the full reset_need_ticket amount, not the shortfall. It passes the
            // notification name that this mediator turns into a map request.
            itemProxy.BuyItems(mInnerData.ticket_id, mInnerData.reset_need_ticket, 0, "module_secret_buy_ticket_ok");
        }
    }
}
