/*
 * Keeps the points the player puts on stamina (ap) and mana (bp) before saving, and checks each
 * click against the points left. The view is redrawn after every action and after every player or
 * reset refresh, and a refresh drops the unsaved choice.
 */
using System.Collections.Generic;
using PureMVC.Interfaces;

/**
 * Spends the attribute points won by levels on stamina (AP) and mana (BP): module "module_points_dispatch",
 * opened from the profile. The reset asks first (PointDispatchPopUpMediator).
 */
public class PointDispatchMediator : GameModuleMediator
{
	public new const string NAME = "PointDispatchMediator";

	/// <summary>
	/// Unsaved points for each stat; Refresh sets both to zero.
	/// </summary>
	private int ap;
	private int bp;

	public PointDispatchMediator(PointDispatchView view) : base(NAME, view)
	{
		view.actionHandler = this;
	}

	public PointDispatchView pointDispatchView
	{
		get
		{
			return ViewComponent as PointDispatchView;
		}
	}

	public override string GetModuleName()
	{
		return NameHelper.module_points_dispatch;
	}

	public override IList<string> ListNotificationInterests()
	{
		IList<string> list = base.ListNotificationInterests();
		list.Add(NameHelper.module_points_dispatch);
		list.Add("player_info_refresh");
		list.Add("module_player_point_reset_ok");
		return list;
	}

	public override void HandleNotification(INotification notification)
	{
		base.HandleNotification(notification);
		switch (notification.Name)
		{
			case NameHelper.module_points_dispatch:
				if (!isPeek())
				{
					Push(false);
				}
				Refresh();
				break;
			case "player_info_refresh":
			case "module_player_point_reset_ok":
				if (isActive)
				{
					Refresh();
				}
				break;
		}
	}

	public override void handleAction(string action, object data, object sender)
	{
		// Points still free. For example, 5 points with ap 2 and bp 1 leaves 2.
		int left = inforProxy.data.points - ap - bp;
		switch (action)
		{
			case "ac_point_ap":
				// A minus click needs that stat above 0 and a plus click needs a free point, so ap
				// and bp never go below 0 and never go past the points.
				if ((int)data < 0 ? ap > 0 : left > 0)
				{
					ap += (int)data;
				}
				break;
			case "ac_point_bp":
				if ((int)data < 0 ? bp > 0 : left > 0)
				{
					bp += (int)data;
				}
				break;
			case "ac_point_save":
				// Nothing is sent when no point was placed.
				if (ap + bp > 0)
				{
					inforProxy.addPoints(ap, bp);
				}
				break;
			case "ac_point_reset":
				PointDispatchPopUpMediator popUp = Facade.RetrieveMediator(PointDispatchPopUpMediator.NAME) as PointDispatchPopUpMediator;
				popUp.Show();
				break;
		}
		pointDispatchView.SetContent(inforProxy.data, ap, bp);
	}

	private void Refresh()
	{
		ap = 0;
		bp = 0;
		pointDispatchView.SetContent(inforProxy.data, ap, bp);
	}
}
