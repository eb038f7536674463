/*
 * Runs the daily quest module. The module notification pushes the screen, and switching in asks
 * the proxy for the quest info. A successful claim reply updates only the matching quest on the
 * view, while a successful refresh reply asks for the whole quest info again. The view's claim and
 * refresh actions pass a quest index to the proxy, and close pops the module.
 */
using System.Collections.Generic;
using PureMVC.Interfaces;

/// <summary>
/// The daily quests (module_daily_quest, from the home button chain): DailyQuestProxy's quests are shown on
/// DailyQuestView through MainContainer.ShowDailyQuest; the view's buttons claim a quest's reward or refresh a quest.
/// </summary>
public class DailyQuestMediator : GameModuleMediator
{
    public new const string NAME = "DailyQuestMediator";

    private DailyQuestView mInnerView;

    public DailyQuestMediator(DailyQuestView view) : base(NAME, view)
    {
        mInnerView = view;
        // The view sends its button actions to handleAction only through this link, so it must be
        // set before any click.
        view.actionHandler = this;
    }

    public override string GetModuleName()
    {
        return NameHelper.module_daily_quest;
    }

    public override IList<string> ListNotificationInterests()
    {
        IList<string> list = base.ListNotificationInterests();
        list.Add(NameHelper.module_daily_quest);
        list.Add("notification_daily_quest_claim_reply");
        list.Add("notification_daily_quest_refresh_reply");
        return list;
    }

    public override void HandleNotification(INotification notification)
    {
        // The base handler runs first so the inherited interests keep working.
        base.HandleNotification(notification);
        switch (notification.Name)
        {
            case NameHelper.module_daily_quest:
                Push(false);
                break;

            case "notification_daily_quest_claim_reply":
                DailyQuestClaimRefreshVO claimed = notification.Body as DailyQuestClaimRefreshVO;
                // A reply without success changes nothing on screen.
                if (claimed.success)
                {
                    mInnerView.UpdateMission(claimed);
                }
                break;

            case "notification_daily_quest_refresh_reply":
                DailyQuestClaimRefreshVO refreshed = notification.Body as DailyQuestClaimRefreshVO;
                if (refreshed.success)
                {
                    // The quest list is reloaded after a refresh instead of patching one item in
                    // place.
                    dailyQuestProxy.GetDailyQuestInfo();
                }
                break;
        }
    }

    public override void OnModuleSwitchedIn()
    {
        dailyQuestProxy.GetDailyQuestInfo();
    }

    public override void handleAction(string action, object data, object sender)
    {
        switch (action)
        {
            case DailyQuestView.AC_CLAIM:
                // data is the quest index taken from SimpleEventArgs, unboxed here; anything that
                // is not a boxed int throws InvalidCastException.
                dailyQuestProxy.ClaimDailyQuest((int)data);
                break;
            case DailyQuestView.AC_REFRESH:
                dailyQuestProxy.RefreshDailyQuest((int)data);
                break;
            case DailyQuestView.AC_CLOSE:
                Pop(true);
                break;
        }
    }
}
