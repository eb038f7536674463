/*
 * Mediates a target-gacha screen. A "moudle_target_gacha" notification asks the gacha proxy for
 * target data on a gacha item. The "moudle_target_gacha_ret" reply pushes this module, stores the
 * returned TargetGachaVO and fills the view. The view reports user choices back through
 * handleAction. Confirm and clear send a TargetGachaMarkedVO to the VIP or the regular confirm
 * notification, chosen by the stored data. Actions that read tgvo depend on the reply notification
 * having arrived first.
 */
using System.Collections.Generic;
using UnityEngine;
using PureMVC.Interfaces;

public class TargetGachaMediator : GameModuleMediator
{
    public new const string NAME = "TargetGachaMediator";
    public TargetGachaView targetGachaView { get { return this.ViewComponent as TargetGachaView; } }
    /// <summary>
    /// Set only by the reply notification and read by handleAction and ClearMarkedCard; it stays
    /// null until the first reply.
    /// </summary>
    TargetGachaVO tgvo;
    
    public TargetGachaMediator(TargetGachaView view) : base(NAME, view)
    {
        // Routes the view's button actions into handleAction on this mediator.
        this.targetGachaView.actionHandler = this;
    }

    public override string GetModuleName()
    {
        return "moudle_target_gacha";
    }

    public override void OnRegister()
    {
        base.OnRegister();
    }

    public override IList<string> ListNotificationInterests()
    {
        var list = base.ListNotificationInterests();
        list.Add("moudle_target_gacha");       
        list.Add("moudle_target_gacha_ret");
        list.Add("menu_option_target_gacha_back");
        list.Add("module_help_target_gacha");
        return list;
    }

    public override void HandleNotification(INotification notification)
    {
        base.HandleNotification(notification);
        
        switch (notification.Name)
        {
            case "moudle_target_gacha":
                GachaItemVO item = notification.Body as GachaItemVO;
                GachaProxy gachaProxy = Facade.RetrieveProxy("GachaProxy") as GachaProxy;
                gachaProxy.GetTargetGacha(item);
                break;
            case "moudle_target_gacha_ret":
                this.Push(false);
                tgvo = notification.Body as TargetGachaVO;
                this.targetGachaView.setContent(tgvo);
				
                // The help notification replays the same command argument.
                this.SendNotification("fte_command_msg", "fte_command_first_target_gacha");
                break;
            case "menu_option_target_gacha_back":
                // Marks are reset before popping, so reopening starts with no selected card.
                this.ClearMarkedCard();
                this.Pop(true);
                break;
            case "module_help_target_gacha":
                this.SendNotification("fte_command_replay_msg", "fte_command_first_target_gacha");
                break;
        }
    }

    public override void handleAction(string action, object data, object sender)
    {
        switch (action)
        {
            case "tg_confirm":
                TargetGachaMarkedVO param = new TargetGachaMarkedVO();
                param.gachaId = tgvo.gachaID;
                // If data is not a DeckItemVO the target card is null, which is the same payload
                // "tg_clear" sends.
                param.targetCardVO = data as DeckItemVO;
                if (tgvo.isInVipGacha)
                {
                    this.SendNotification("notification_confirm_target_gacha_card_vip", param);
                }
                else
                {
                    this.SendNotification("notification_confirm_target_gacha_card", param);
                }
                this.ClearMarkedCard();
                this.Pop(true);
                break;
            case "tg_clear":
                TargetGachaMarkedVO paramClear = new TargetGachaMarkedVO();
                paramClear.gachaId = tgvo.gachaID;
                // A null target card asks to clear the mark, but unlike confirm this keeps the
                // screen open and the stored data intact.
                paramClear.targetCardVO = null;
                if (tgvo.isInVipGacha)
                {
                    this.SendNotification("notification_confirm_target_gacha_card_vip", paramClear);
                }
                else
                {
                    this.SendNotification("notification_confirm_target_gacha_card", paramClear);
                }
                break;
            case "tg_close":
                // Close resets the marks without popping the module.
                this.ClearMarkedCard();
                break;
        }
    }

    public override void OnModuleSwitchedIn()
    {
        base.OnModuleSwitchedIn();
        // Re-shows the selected card when the module becomes active again.
        this.targetGachaView.ShowSelectedCard();
    }
    
    private static Dictionary<string, int> preSelectedDic;
    private static Dictionary<string, int> preClearedDic;

    private void ClearMarkedCard()
    {
        this.tgvo.Clear();
        this.targetGachaView.Reset();
    }
}
