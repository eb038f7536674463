/*
 * Opens a mail or a notice in ReadMailView and handles its buttons. An inbox mail's body is
 * fetched and shown on "response_get_mail". The block button toggles the sender, and the view's
 * block state follows the reread black list. The reply button closes this view and opens the
 * compose module with the sender and title filled in.
 */
using System.Collections.Generic;
using PrivetorLab.Core;
using PureMVC.Interfaces;
using PureMVC.Patterns;

/**
 * Shows a mail opened from the inbox (InboxPanelMediator), or a notice; answers it, blocks its sender
 * or follows its link.
 */
public class ReadMailMediator : Mediator, IActionHandler
{
	public new const string NAME = "ReadMailMediator";

	/// <summary>
	/// The mail shown. It is null for a notice or after Close, which stops black list answers from
	/// updating the view.
	/// </summary>
	private MailItemVO mail;
	private GetMailVO mailBody;

	public ReadMailMediator(ReadMailView view) : base(NAME, view)
	{
		view.actionHandler = this;
	}

	public ReadMailView readMailView
	{
		get
		{
			return ViewComponent as ReadMailView;
		}
	}

	private InboxProxy inboxProxy
	{
		get
		{
			return Facade.RetrieveProxy(InboxProxy.NAME) as InboxProxy;
		}
	}

	public override IList<string> ListNotificationInterests()
	{
		IList<string> list = base.ListNotificationInterests();
		list.Add("response_get_mail");
		list.Add("response_block_mail");
		list.Add("response_unblock_mail");
		list.Add("response_get_blacklist");
		list.Add("response_user_action");
		return list;
	}

	public override void HandleNotification(INotification notification)
	{
		base.HandleNotification(notification);
		switch (notification.Name)
		{
			case "response_get_mail":
				mailBody = notification.Body as GetMailVO;
				readMailView.SetBody(mailBody);
				break;
			case "response_block_mail":
			case "response_unblock_mail":
				// the black list is read again to know who is blocked
				inboxProxy.GetBlackList();
				break;
			case "response_get_blacklist":
				if (mail != null)
				{
					readMailView.SetBlocked(inboxProxy.ContainBlockUID(mail.senderUid));
				}
				break;
			case "response_user_action":
				Close();
				break;
		}
	}

	/** opens a mail: an inbox mail's text comes from the server, a sent one's is kept here */
	public void ReadMail(MailItemVO vo)
	{
		mail = vo;
		// mailBody stays null until "response_get_mail" arrives; for a mail outside the inbox it
		// is never filled.
		mailBody = null;
		readMailView.gameObject.SetActive(true);
		readMailView.SetMail(vo, inboxProxy.ContainBlockUID(vo.senderUid));
		if (vo.isInbox)
		{
			inboxProxy.GetMail(vo.mailId, InboxPanelMediator.MailMonth(vo));
		}
	}

	public void ReadNotice(NotificationItemVO notice)
	{
		mail = null;
		mailBody = null;
		readMailView.gameObject.SetActive(true);
		readMailView.SetNotice(notice);
	}

	public void handleAction(string action, object data = null, object sender = null)
	{
		switch (action)
		{
			case "ac_mail_reply":
				MailItemVO reply = new MailItemVO();
				reply.sendToName = mail.senderName;
				reply.title = mail.title;
				reply.isInbox = false;
				Close();
				SendNotification("module_compose_mail", reply);
				break;
			case "ac_mail_block":
				List<int> uids = new List<int>();
				uids.Add(mail.senderUid);
				// Blocks or unblocks according to the current list. The answer leads to a black
				// list reread, and then to SetBlocked.
				if (inboxProxy.ContainBlockUID(mail.senderUid))
				{
					inboxProxy.UnBlock(uids);
				}
				else
				{
					inboxProxy.Block(uids);
				}
				break;
			case "ac_mail_action":
				// Sends the actions of the body last received by "response_get_mail"; the answer
				// "response_user_action" closes the view.
				inboxProxy.postUserAction(mailBody.actions);
				break;
			case "ac_mail_close":
				Close();
				break;
		}
	}

	private void Close()
	{
		mail = null;
		readMailView.gameObject.SetActive(false);
	}
}
