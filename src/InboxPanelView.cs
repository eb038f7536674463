/*
 * Builds the inbox rows by cloning hidden templates. Each SetMails, SetNotices or SetAttachments
 * call first clears every earlier clone through ShowList, then fills either the grid or one fresh
 * attachment list. The items list holds the current rows, so GetCheckedIds and the next clear see
 * exactly those. Tab and command button clicks go to actionHandler, which must be set before a
 * click.
 */
using System.Collections.Generic;
using UnityEngine;

/**
 * The inbox panel; its items report their clicks to the panel's action handler.
 * Tabs: the inbox, the sent mails, the notices and the attachments (5, as "module_inbox" gives it).
 */
public class InboxPanelView : MonoBehaviour
{
	public const int TAB_INBOX = 0;
	public const int TAB_SENT = 1;
	public const int TAB_NOTICE = 2;
	public const int TAB_ATTACHMENT = 5;

	public PrivetorLab.Core.IActionHandler actionHandler;

	public GameObject btn_inbox;
	public GameObject btn_sent;
	public GameObject btn_notice;
	public GameObject btn_attachment;
	public GameObject btn_compose;
	public GameObject btn_delete;

	/** the list of mails or notices */
	public UIGrid grid;
	public InboxMsgItem itemTemplate;
	/** the attachment list, copied afresh for each answer */
	public AttachmentsListView attachmentsTemplate;

	private List<InboxMsgItem> items = new List<InboxMsgItem>();
	private AttachmentsListView attachmentsList;

	void Awake()
	{
		// Each tab button passes its tab constant as the action data, and the handler casts that
		// data to int.
		UIEventListener.Get(btn_inbox).onClick = go => actionHandler.handleAction("ac_inbox_tab", TAB_INBOX, this);
		UIEventListener.Get(btn_sent).onClick = go => actionHandler.handleAction("ac_inbox_tab", TAB_SENT, this);
		UIEventListener.Get(btn_notice).onClick = go => actionHandler.handleAction("ac_inbox_tab", TAB_NOTICE, this);
		UIEventListener.Get(btn_attachment).onClick = go => actionHandler.handleAction("ac_inbox_tab", TAB_ATTACHMENT, this);
		UIEventListener.Get(btn_compose).onClick = go => actionHandler.handleAction("ac_mail_compose", null, this);
		UIEventListener.Get(btn_delete).onClick = go => actionHandler.handleAction("ac_mail_delete", null, this);
		// The templates stay hidden so only their clones show.
		itemTemplate.gameObject.SetActive(false);
		attachmentsTemplate.gameObject.SetActive(false);
	}

	public void SetMails(List<MailItemVO> mails, bool attachment = false)
	{
		ShowList();
		foreach (MailItemVO vo in mails)
		{
			if (attachment)
			{
				AddItem().SetAttachment(vo);
			}
			else
			{
				AddItem().SetContent(vo);
			}
		}
		// The grid is laid out once, after every row has been added.
		grid.Reposition();
	}

	public void SetNotices(NotificationItemVO[] notices)
	{
		ShowList();
		foreach (NotificationItemVO vo in notices)
		{
			AddItem().SetNotificationItems(vo);
		}
		grid.Reposition();
	}

	public void SetAttachments(AttachmentsVO vo)
	{
		ShowList();
		// ShowList turns the grid on, so it is hidden again here to leave only the attachment list
		// visible.
		grid.gameObject.SetActive(false);
		attachmentsList = Object.Instantiate(attachmentsTemplate) as AttachmentsListView;
		attachmentsList.transform.parent = attachmentsTemplate.transform.parent;
		// The scale is set to one after reparenting, so the clone shows at its new parent's scale.
		attachmentsList.transform.localScale = Vector3.one;
		attachmentsList.gameObject.SetActive(true);
		attachmentsList.SetContent(vo);
	}

	public void OnAllAttachmentsReceived()
	{
		// Does nothing when no attachment list is showing.
		if (attachmentsList != null)
		{
			attachmentsList.OnReceiveAllReply();
		}
	}

	/** the ids of the checked mails (or notices) */
	public List<int> GetCheckedIds()
	{
		List<int> ids = new List<int>();
		foreach (InboxMsgItem item in items)
		{
			if (item.IsChecked)
			{
				// A row with notice data gives its notice id and any other row gives its mail id;
				// the ids come in row order.
				ids.Add(item.notice_data != null ? item.notice_data.noticeId : item.data.mailId);
			}
		}
		return ids;
	}

	private InboxMsgItem AddItem()
	{
		InboxMsgItem item = Object.Instantiate(itemTemplate) as InboxMsgItem;
		item.transform.parent = grid.transform;
		item.transform.localScale = Vector3.one;
		item.gameObject.SetActive(true);
		// Recorded so that ShowList can destroy the row and GetCheckedIds can read its check box.
		items.Add(item);
		return item;
	}

	/** clears the list and the attachments */
	private void ShowList()
	{
		foreach (InboxMsgItem item in items)
		{
			Object.Destroy(item.gameObject);
		}
		items.Clear();
		if (attachmentsList != null)
		{
			Object.Destroy(attachmentsList.gameObject);
			attachmentsList = null;
		}
		// Turned back on because SetAttachments hides it.
		grid.gameObject.SetActive(true);
	}
}
