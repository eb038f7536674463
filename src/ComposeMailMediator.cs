/*
 * Opens the compose view on "module_compose_mail", filled from the notification's MailItemVO. Its
 * send and close buttons reach handleAction because the constructor makes this mediator the view's
 * action handler. After a send, the view closes only when "response_send_mail" reports success.
 */
using System.Collections.Generic;
using PrivetorLab.Core;
using PureMVC.Interfaces;
using PureMVC.Patterns;

/**
 * Writes and sends a mail: "module_compose_mail" (MailItemVO: the receiver, and a reply's title) from the
 * inbox, a read mail or the guild's member list.
 */
public class ComposeMailMediator : Mediator, IActionHandler
{
	public new const string NAME = "ComposeMailMediator";

	public ComposeMailMediator(ComposeMailView view) : base(NAME, view)
	{
		view.actionHandler = this;
	}

	public ComposeMailView composeMailView
	{
		get
		{
			return ViewComponent as ComposeMailView;
		}
	}

	public override IList<string> ListNotificationInterests()
	{
		IList<string> list = base.ListNotificationInterests();
		list.Add("module_compose_mail");
		list.Add("response_send_mail");
		return list;
	}

	public override void HandleNotification(INotification notification)
	{
		base.HandleNotification(notification);
		switch (notification.Name)
		{
			case "module_compose_mail":
				composeMailView.gameObject.SetActive(true);
				// A missing body, or one that is not a MailItemVO, becomes a new MailItemVO, so
				// SetContent always gets an object.
				composeMailView.SetContent(notification.Body as MailItemVO ?? new MailItemVO());
				break;
			case "response_send_mail":
				// On failure the view stays open and keeps what was typed.
				if ((notification.Body as SendMailVO).success)
				{
					composeMailView.gameObject.SetActive(false);
				}
				break;
		}
	}

	public void handleAction(string action, object data = null, object sender = null)
	{
		switch (action)
		{
			case "ac_mail_send":
				InboxProxy proxy = Facade.RetrieveProxy(InboxProxy.NAME) as InboxProxy;
				proxy.Init();
				// The receiver, title and body are read from the view's inputs at the moment send
				// is pressed.
				proxy.SendMail(composeMailView.in_name.text, composeMailView.in_title.text, composeMailView.in_body.text);
				break;
			case "ac_mail_close":
				composeMailView.gameObject.SetActive(false);
				break;
		}
	}
}
