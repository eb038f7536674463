using System.Collections.Generic;
using PureMVC.Interfaces;
using PureMVC.Patterns;

/**
 * An attachment mail opened from the inbox's attachment tab: its text and rewards; its button takes the
 * rewards ("response_del_attachment"), close hides it ("module_close_attachment").
 */
public class ReadAttachMentMediator : Mediator
{
	public new const string NAME = "ReadAttachMentMediator";

	private MailItemVO head;
	private int month;

	public ReadAttachMentMediator(ReadAttachMent view) : base(NAME, view)
	{
	}

	public ReadAttachMent readAttachMent
	{
		get
		{
			return ViewComponent as ReadAttachMent;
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
		list.Add("response_read_attachment");
		list.Add("response_del_attachment");
		list.Add("response_attachment_received");
		list.Add("module_close_attachment");
		return list;
	}

	public override void HandleNotification(INotification notification)
	{
		base.HandleNotification(notification);
		switch (notification.Name)
		{
			case "response_read_attachment":
				readAttachMent.gameObject.SetActive(true);
				readAttachMent.SetHeader(head);
				readAttachMent.SetContent(notification.Body as GetAttachmentVO);
				break;
			case "response_del_attachment":
				inboxProxy.LootAttachment(head.mailId, month);
				break;
			case "response_attachment_received":
				readAttachMent.gameObject.SetActive(false);
				// the attachment list is read again
				inboxProxy.GetAttachMent();
				break;
			case "module_close_attachment":
				readAttachMent.gameObject.SetActive(false);
				break;
		}
	}

	/** asks the server for the attachment's text and rewards */
	public void ReadAttachment(MailItemVO vo, int sentMonth)
	{
		head = vo;
		month = sentMonth;
		inboxProxy.GetAttach(vo.mailId, sentMonth);
	}
}
