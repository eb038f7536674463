/*
 * Shows and hides the reset question. OK stores that the reset was used and asks PlayerInfoProxy
 * to reset, and the window closes only when "module_player_point_reset_ok" comes back; cancel just
 * hides it.
 */
using System.Collections.Generic;
using PureMVC.Interfaces;
using PureMVC.Patterns;
using UnityEngine;

/**
 * The point dispatch's reset: asks, then takes back all the spent points (PlayerInfoProxy.ResetPoint).
 */
public class PointDispatchPopUpMediator : Mediator
{
	public new const string NAME = "PointDispatchPopUpMediator";

	public PointDispatchPopUpMediator(PointDispatchPopUpView view) : base(NAME, view)
	{
		view.okHandler = OnOK;
		view.cancelHandler = OnCancel;
	}

	public PointDispatchPopUpView popUpView
	{
		get
		{
			return ViewComponent as PointDispatchPopUpView;
		}
	}

	public override IList<string> ListNotificationInterests()
	{
		IList<string> list = base.ListNotificationInterests();
		list.Add("module_player_point_reset_ok");
		return list;
	}

	public override void HandleNotification(INotification notification)
	{
		base.HandleNotification(notification);
		switch (notification.Name)
		{
			case "module_player_point_reset_ok":
				// PointDispatchMediator hears the same notification and clears its unsaved points.
				popUpView.gameObject.SetActive(false);
				break;
		}
	}

	public void Show()
	{
		popUpView.gameObject.SetActive(true);
	}

	private void OnOK(GameObject go)
	{
		// the profile's point tip stops showing "NEW" once the reset was used
		PlayerPrefs.SetInt("usedResetPoint", 1);
		PlayerPrefs.Save();
		// The window stays open here; it is hidden by the reset_ok notification.
		PlayerInfoProxy.Instance().ResetPoint();
	}

	private void OnCancel(GameObject go)
	{
		popUpView.gameObject.SetActive(false);
	}
}
