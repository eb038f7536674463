/*
 * Drives the inbox panel. Choosing a tab asks InboxProxy for that tab's list, and the matching
 * server response fills the view only while its tab is still the one shown, so a late answer for a
 * tab the player has left is dropped. The tab field is the shared state: ShowTab sets it before
 * the request goes out. Deletes, reads and composing come back from the view's buttons through
 * handleAction and go on to the proxy, to ReadMailMediator or to ReadAttachMentMediator.
 */
using System.Collections.Generic;
using PureMVC.Interfaces;

/**
 * The inbox: the mails received, the mails sent, the notices and the attachments, each in a tab.
 * A mail opens in ReadMailMediator, an attachment in ReadAttachMentMediator.
 */
public class InboxPanelMediator : GameModuleMediator
{
	public new const string NAME = "InboxPanelMediator";

	private int tab = InboxPanelView.TAB_INBOX;

	public InboxPanelMediator(InboxPanelView view) : base(NAME, view)
	{
		view.actionHandler = this;
	}

	public InboxPanelView inboxPanelView
	{
		get
		{
			return ViewComponent as InboxPanelView;
		}
	}

	private InboxProxy inboxProxy
	{
		get
		{
			return Facade.RetrieveProxy(InboxProxy.NAME) as InboxProxy;
		}
	}

	public override string GetModuleName()
	{
		return NameHelper.module_inbox;
	}

	public override IList<string> ListNotificationInterests()
	{
		IList<string> list = base.ListNotificationInterests();
		list.Add("module_inbox");
		list.Add("response_get_inbox");
		list.Add("response_get_sentmail");
		list.Add("response_get_notification");
		list.Add("response_get_attachment");
		list.Add("response_all_attachments_received");
		return list;
	}

	public override void HandleNotification(INotification notification)
	{
		base.HandleNotification(notification);
		switch (notification.Name)
		{
			case "module_inbox":
				// the cached lists are read once the player is known
				inboxProxy.Init();
				inboxProxy.GetBlackList();
				if (!isPeek())
				{
					Push(false);
				}
				// A body that is not an int, including null, opens the inbox tab.
				ShowTab(notification.Body is int ? (int)notification.Body : InboxPanelView.TAB_INBOX);
				break;
			case "response_get_inbox":
				// The unread count is passed on for every inbox answer, even when another tab is
				// showing and the list is not redrawn.
				SendNotification("command_update_inbox_unread", inboxProxy.unreadMessage);
				if (tab == InboxPanelView.TAB_INBOX)
				{
					inboxPanelView.SetMails((notification.Body as GetInboxVO).mails);
				}
				break;
			case "response_get_sentmail":
				if (tab == InboxPanelView.TAB_SENT)
				{
					inboxPanelView.SetMails((notification.Body as GetInboxVO).mails);
				}
				break;
			case "response_get_notification":
				if (tab == InboxPanelView.TAB_NOTICE)
				{
					inboxPanelView.SetNotices((notification.Body as GetNotificatonVO).notifiactions);
				}
				break;
			case "response_get_attachment":
				if (tab == InboxPanelView.TAB_ATTACHMENT)
				{
					// The attachment tab can get one of two bodies. An AttachMentVO is drawn as
					// mail rows in attachment form; any other body is treated as an AttachmentsVO
					// list.
					if (notification.Body is AttachMentVO)
					{
						inboxPanelView.SetMails((notification.Body as AttachMentVO).mails, true);
					}
					else
					{
						inboxPanelView.SetAttachments(notification.Body as AttachmentsVO);
					}
				}
				break;
			case "response_all_attachments_received":
				inboxPanelView.OnAllAttachmentsReceived();
				break;
		}
	}

	public override void handleAction(string action, object data, object sender)
	{
		switch (action)
		{
			case "ac_inbox_tab":
				ShowTab((int)data);
				break;
			case "ac_mail_compose":
				SendNotification("module_compose_mail", new MailItemVO());
				break;
			case "ac_mail_delete":
				List<int> ids = inboxPanelView.GetCheckedIds();
				// Nothing is sent when no row is checked, and on the attachment tab nothing is
				// deleted at all. The flag tells DelMail whether the ids are received mails (true)
				// or sent mails (false).
				if (ids.Count > 0)
				{
					if (tab == InboxPanelView.TAB_NOTICE)
					{
						inboxProxy.DelNotice(ids);
					}
					else if (tab != InboxPanelView.TAB_ATTACHMENT)
					{
						inboxProxy.DelMail(ids, tab == InboxPanelView.TAB_INBOX);
					}
				}
				break;
			case "ac_mail_read_mail":
				ReadMailMediator readMail = Facade.RetrieveMediator(ReadMailMediator.NAME) as ReadMailMediator;
				readMail.ReadMail(data as MailItemVO);
				break;
			case "ac_notification_read":
				NotificationItemVO notice = data as NotificationItemVO;
				ReadMailMediator readNotice = Facade.RetrieveMediator(ReadMailMediator.NAME) as ReadMailMediator;
				readNotice.ReadNotice(notice);
				if (notice.status == 0)
				{
					// marks it read
					inboxProxy.GetNotifications(notice.noticeId);
				}
				break;
			case "ac_mail_read_attachment":
				MailItemVO mail = data as MailItemVO;
				ReadAttachMentMediator readAttach = Facade.RetrieveMediator(ReadAttachMentMediator.NAME) as ReadAttachMentMediator;
				readAttach.ReadAttachment(mail, MailMonth(mail));
				break;
			case "ac_attachment_read":
				AttachmentData attach = data as AttachmentData;
				// An attachment row carries no MailItemVO, so a header is built from its id, title
				// and status. Its own month is passed instead of one worked out from a send time.
				MailItemVO head = new MailItemVO();
				head.mailId = attach.ID;
				head.title = attach.Title;
				head.status = attach.Status;
				ReadAttachMentMediator readAttachment = Facade.RetrieveMediator(ReadAttachMentMediator.NAME) as ReadAttachMentMediator;
				readAttachment.ReadAttachment(head, attach.Month);
				break;
		}
	}

	private void ShowTab(int newTab)
	{
		// The tab is stored before the request, so the response handlers compare against the new
		// tab.
		tab = newTab;
		switch (tab)
		{
			case InboxPanelView.TAB_SENT:
				inboxProxy.GetSentMail();
				break;
			case InboxPanelView.TAB_NOTICE:
				inboxProxy.GetNotifications(0);
				break;
			case InboxPanelView.TAB_ATTACHMENT:
				inboxProxy.GetAttachMent();
				break;
			// Any value other than the sent, notice and attachment tabs, such as 3 or 4, falls
			// back to the inbox and is stored as TAB_INBOX.
			default:
				tab = InboxPanelView.TAB_INBOX;
				inboxProxy.GetInbox();
				break;
		}
	}

	/** the month (1-12) the mail was sent in, which the mail services ask with its id */
	public static int MailMonth(MailItemVO vo)
	{
		return PrideRo.Utils.FromUnixTime((int)vo.sendTimestamp).Month;
	}
}
