/*
 * Opening the input on "showSingleInput" stores its ConfirmationVO, raises the screen mask and
 * fills the view. The view's OK and Cancel events both end in Answer, which hides the mask and the
 * view, then answers the stored request.
 */
using System;
using System.Collections.Generic;
using PureMVC.Interfaces;
using PureMVC.Patterns;

/**
 * Asks the player for one line of text: "showSingleInput" with a ConfirmationVO (title, hint, buttons);
 * its confirmWithSenderCB gets the SingleInputView, whose input holds the text, and whether OK was pressed.
 */
public class SingleInputMediator : Mediator
{
	public new const string NAME = "SingleInputMediator";

	/// <summary>
	/// This is the request being answered. A later "showSingleInput" replaces it, so only the
	/// latest request's callbacks run.
	/// </summary>
	private ConfirmationVO data;

	public SingleInputMediator(SingleInputView view) : base(NAME, view)
	{
		view.okHandler += ClickOK;
		view.cancelHandler += ClickCancel;
	}

	public SingleInputView singleInputView
	{
		get { return ViewComponent as SingleInputView; }
	}

	public override IList<string> ListNotificationInterests()
	{
		IList<string> list = base.ListNotificationInterests();
		list.Add("showSingleInput");
		return list;
	}

	public override void HandleNotification(INotification notification)
	{
		base.HandleNotification(notification);
		switch (notification.Name)
		{
			case "showSingleInput":
				data = notification.Body as ConfirmationVO;
				MainContainer.ShowScreenMask(true);
				singleInputView.gameObject.SetActive(true);
				singleInputView.SetContent(data);
				break;
		}
	}

	void Answer(object sender, bool yes)
	{
		MainContainer.ShowScreenMask(false);
		singleInputView.gameObject.SetActive(false);
		ConfirmationVO current = data;
		// The view is already hidden when the callbacks run. The sender callback runs first and
		// gets the object that raised the click; then the plain callback runs and gets only the
		// answer.
		if (current.confirmWithSenderCB != null)
		{
			current.confirmWithSenderCB(sender, yes);
		}
		if (current.confirmCallBack != null)
		{
			current.confirmCallBack(yes);
		}
	}

	void ClickOK(object sender, EventArgs args)
	{
		Answer(sender, true);
	}

	void ClickCancel(object sender, EventArgs args)
	{
		Answer(sender, false);
	}
}
