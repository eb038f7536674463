/*
 * Runs the new player's daily reward. Opening the module pushes it and fills the view, and a
 * finished draw fills it again. Both paths read the current day and the drawn flag from the
 * PlayerInfoProxy singleton. "dr_draw" asks that proxy to draw, and "dr_close" pops the module.
 */
using System.Collections.Generic;
using PureMVC.Interfaces;

/**
 * The new player's daily reward (module_daily_reward, from the home's daily reward icon): draws today's
 * reward (PlayerInfoProxy.DrawDailyReward, answered by daily_reward_draw_finish).
 */
public class DailyRewardMediator : GameModuleMediator
{
	public new const string NAME = "DailyRewardMediator";

	public DailyRewardView dailyRewardView { get { return ViewComponent as DailyRewardView; } }

	public DailyRewardMediator(DailyRewardView view) : base(NAME, view)
	{
		// This link lets the view's buttons reach handleAction.
		view.actionHandler = this;
	}

	public override string GetModuleName()
	{
		return "module_daily_reward";
	}

	public override IList<string> ListNotificationInterests()
	{
		IList<string> list = base.ListNotificationInterests();
		list.Add("module_daily_reward");
		list.Add("daily_reward_draw_finish");
		return list;
	}

	public override void HandleNotification(INotification notification)
	{
		base.HandleNotification(notification);
		switch (notification.Name)
		{
			case "module_daily_reward":
				Push(false);
				UpdateView();
				break;
			case "daily_reward_draw_finish":
				UpdateView();
				break;
		}
	}

	private void UpdateView()
	{
		PlayerInfoProxy proxy = PlayerInfoProxy.Instance();
		// The view shows the day plus one, so a current day of 2 reads "3"; a drawn value of true
		// hides the draw button and shows the drawn mark.
		dailyRewardView.SetContent(proxy.GetCurDayByDailyReward(), proxy.IsDrawnCurDailyReward());
	}

	public override void handleAction(string action, object data, object sender)
	{
		switch (action)
		{
			case "dr_draw":
				PlayerInfoProxy.Instance().DrawDailyReward();
				break;
			case "dr_close":
				Pop(true);
				break;
		}
	}
}
