/*
 * Connects merge screen notifications to MergePanelView. The reply with cards to enhance clears
 * and refills the view, then pushes the module. save_merge starts the view's enhance request and
 * hands the first follower card to the result screen. enhanceCardReply passes the result to the
 * view and sets a flag when the new card reaches max level; the flag triggers an app-rating
 * notification the next time the module is switched in. Switching in or out refreshes the merge
 * button's gray state.
 */
using PureMVC.Interfaces;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 少侠的合成屏canvas上的显示与逻辑
/// </summary>
public class MergePanelMediator : ModuleMediator
{
    public new const string NAME = "MergePanelMediator";

    /// <summary>
    /// Set by enhanceCardReply and used up once by OnModuleSwitchedIn.
    /// </summary>
    bool bShowAppIRater = false;
    public MergePanelMediator(MergePanelView view)
        : base("MergePanelMediator", view)
    {

    }

    public override string GetModuleName()
    {
        return "module_merge";
    }

    public override void OnRegister()
    {
        base.OnRegister();
    }

    public override void OnModuleSwitchedIn()
    {
        if(bShowAppIRater)
        {
            // Cleared before sending, so one max-level result leads to one rating notification.
            bShowAppIRater = false;
            SendNotification("module_app_irater");
        }
        innerView.SetMergeEnable();
        SendNotification("fte_command_msg", "fte_command_merge");
    }
    
    public override IList<string> ListNotificationInterests()
    {
        System.Collections.Generic.IList<string> list = base.ListNotificationInterests();

        list.Add("getEnhanceCardReply");

        list.Add("save_merge");
        list.Add("enhanceCardReply");
        list.Add("enhanceCardPrepare");
        list.Add("menu_option_display_rare");
        list.Add("fte_ping_drag_object");
        list.Add("module_action_sort");
        return list;
    }

    public override void HandleNotification(INotification notification)
    {
        base.HandleNotification(notification);
        switch (notification.Name)
        {
            case "module_action_sort":
                // The sort selector is toggled only while this module is active.
                if (isActive)
                {
                    innerView.picker.sortSelector.Toggle();
                }
                break;
            case "getEnhanceCardReply":
                innerView.Clear();
                innerView.SetContent();
                Push(false);
                break;
            case "save_merge":

                innerView.SaveContent();
                // animCard is set even when SaveContent returns early for lack of gold.
                CardMergeResultMediator.animCard = innerView.follower.GetAnimCard();
                break;

            case "enhanceCardReply":
                EnhanceResultVO vo = notification.Body as EnhanceResultVO;
                innerView.OnEnhanceReply(vo);
         
                // A successful enhance whose new card's level equals its maxLevel arms the rating
                // notification.
                if(vo.success && vo.newCard.level == vo.newCard.maxLevel) 
                {
                    bShowAppIRater = true;
                }
                break;
            case "fte_ping_drag_object":
                {
                    string body1 = notification.Body as string;
                    // The body is the token followed by comma-separated card ids. For example,
                    // "fte_hint_card_picker_12,34" pings item 12 and then 34, sending one pong per
                    // id with the object PingItem returned. Bodies without the token at the start
                    // are ignored, and each id is read with int.Parse.
                    string token = "fte_hint_card_picker_";
                    if (body1.IndexOf(token) == 0)
                    {
                        string strTemp = body1.Substring(token.Length);
                        string[] strArray = strTemp.Split(new char[] { ',' });
                        foreach (string str1 in strArray)
                        {
                            int cardId = int.Parse(str1);
                            GameObject go = innerView.picker.PingItem( cardId);
                            SendNotification("fte_pong_hint_object_drag",go);
                        }
                    }
                    break;
                }
        }
    }

    public override void OnModuleSwitchedOut()
    {
        base.OnModuleSwitchedOut();
        innerView.SetMergeEnable();    
    }

    /// <summary>
    /// The mediator's view component, cast to MergePanelView.
    /// </summary>
    public MergePanelView innerView
    {
        get
        {
            return ViewComponent as MergePanelView;
        }
    }
}
