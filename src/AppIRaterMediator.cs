using System;
using System.Collections.Generic;
using PureMVC.Interfaces;
using PureMVC.Patterns;
using UnityEngine;

/**
 * "module_app_irater" (after a won raid, or a card enhanced to its top level): asks the player to rate the
 * game, until the player has gone to the store once; rating opens the store page (ApplicationVO.appUrl).
 */
public class AppIRaterMediator : Mediator
{
	public new const string NAME = "AppIRaterMediator";

	/** PlayerPrefs key: 1 once the player went to rate the game */
	public const string RATED = "app_irater_rated";

	public AppIRaterMediator(AppIRaterView view) : base(NAME, view)
	{
		view.rateHandler += OnRate;
		view.laterHandler += OnLater;
	}

	public AppIRaterView appIRaterView
	{
		get { return ViewComponent as AppIRaterView; }
	}

	public override IList<string> ListNotificationInterests()
	{
		IList<string> list = base.ListNotificationInterests();
		list.Add("module_app_irater");
		return list;
	}

	public override void HandleNotification(INotification notification)
	{
		base.HandleNotification(notification);
		switch (notification.Name)
		{
			case "module_app_irater":
				if (PlayerPrefs.GetInt(RATED, 0) == 0)
				{
					MainContainer.ShowScreenMask(true);
					appIRaterView.gameObject.SetActive(true);
				}
				break;
		}
	}

	void Hide()
	{
		MainContainer.ShowScreenMask(false);
		appIRaterView.gameObject.SetActive(false);
	}

	void OnRate(object sender, EventArgs args)
	{
		PlayerPrefs.SetInt(RATED, 1);
		PlayerPrefs.Save();
		Hide();
		Application.OpenURL(ApplicationVO.appUrl);
	}

	void OnLater(object sender, EventArgs args)
	{
		Hide();
	}
}
