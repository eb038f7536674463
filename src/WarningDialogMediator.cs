/*
 * Shows each "showWarning" ConfirmationVO in the WarningDialogView behind a screen mask. On OK or
 * Cancel it hides the dialog and passes the choice to that VO's callbacks. A newer warning
 * replaces the stored one, so the buttons answer only the latest.
 */
using System;
using System.Collections.Generic;
using PureMVC.Interfaces;
using PureMVC.Patterns;

/**
 * Shows a warning ("showWarning", a ConfirmationVO) over the current screen and answers its callbacks.
 */
public class WarningDialogMediator : Mediator
{
	public new const string NAME = "WarningDialogMediator";

	private ConfirmationVO data;

	public WarningDialogMediator(WarningDialogView view) : base(NAME, view)
	{
		view.okHandler += ClickOK;
		view.cancelHandler += ClickCancel;
	}

	public WarningDialogView warningDialogView
	{
		get { return ViewComponent as WarningDialogView; }
	}

	public override IList<string> ListNotificationInterests()
	{
		IList<string> list = base.ListNotificationInterests();
		list.Add("showWarning");
		return list;
	}

	public override void HandleNotification(INotification notification)
	{
		base.HandleNotification(notification);
		switch (notification.Name)
		{
			case "showWarning":
				data = notification.Body as ConfirmationVO;
				MainContainer.ShowScreenMask(true);
				warningDialogView.gameObject.SetActive(true);
				warningDialogView.SetContent(data);
				break;
		}
	}

	void Hide()
	{
		MainContainer.ShowScreenMask(false);
		warningDialogView.gameObject.SetActive(false);
	}

	void ClickOK(object sender, EventArgs args)
	{
		// Hide runs before the callbacks, so a callback that shows another warning keeps that one
		// on screen. The local copy keeps this warning's callbacks even if data changes meanwhile.
		ConfirmationVO current = data;
		Hide();
		if (current.confirmCallBack != null)
		{
			// confirmCallBack gets true here and false on Cancel, and runs before the button's own
			// handler.
			current.confirmCallBack(true);
		}
		if (current.OkClickHandler != null)
		{
			current.OkClickHandler();
		}
	}

	void ClickCancel(object sender, EventArgs args)
	{
		ConfirmationVO current = data;
		Hide();
		if (current.confirmCallBack != null)
		{
			current.confirmCallBack(false);
		}
		if (current.CancleClickHandler != null)
		{
			current.CancleClickHandler();
		}
	}
}
