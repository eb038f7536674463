/*
 * On module_user_ban it looks up a fatal-error text by the answer's code, masks the screen and
 * shows the ban dialog, whose OK button quits the application.
 */
using System.Collections.Generic;
using PureMVC.Interfaces;
using PureMVC.Patterns;
using UnityEngine;

/**
 * "module_user_ban" (the BaseVO of an answer with code 3001, banned, or 3002, suspended, from ErrorCommand):
 * shows the reason over everything; its OK button closes the game.
 */
public class UserBanDialogMediator : Mediator
{
	public new const string NAME = "UserBanDialogMediator";

	public UserBanDialogMediator(UserBanDialogView view) : base(NAME, view)
	{
		// OK is wired at construction, before any notification arrives.
		view.okHandler = OnOk;
	}

	public UserBanDialogView userBanView
	{
		get { return ViewComponent as UserBanDialogView; }
	}

	public override IList<string> ListNotificationInterests()
	{
		IList<string> list = base.ListNotificationInterests();
		list.Add("module_user_ban");
		return list;
	}

	public override void HandleNotification(INotification notification)
	{
		base.HandleNotification(notification);
		switch (notification.Name)
		{
			case "module_user_ban":
				BaseVO vo = notification.Body as BaseVO;
				string tip = DataStr.getString("error.fatal." + vo.code, vo.code);
				// A result starting with "@" counts as no text for this code, so the default fatal
				// text is used instead, still given the code.
				if (tip.StartsWith("@"))
				{
					tip = DataStr.getString("error.fatal.default", vo.code);
				}
				MainContainer.ShowScreenMask(true, true);
				userBanView.gameObject.SetActive(true);
				userBanView.SetContent(tip);
				break;
		}
	}

	void OnOk()
	{
		Application.Quit();
	}
}
