using PrivetorLab.Core;
using UnityEngine;

/**
 * A mail (or a notice) opened from the inbox: its head and text, with reply, block, its link's action and close.
 */
public class ReadMailView : MonoBehaviour
{
	public IActionHandler actionHandler;

	public MailHeader comp_header;
	public UILabel lb_body;
	public GameObject btn_reply;
	/** blocks or unblocks the sender */
	public GameObject btn_block;
	/** shown while the sender is blocked */
	public GameObject go_blocked;
	/** follows the mail's link */
	public GameObject btn_action;
	public GameObject btn_close;

	void Awake()
	{
		UIEventListener.Get(btn_reply).onClick = go => actionHandler.handleAction("ac_mail_reply", null, this);
		UIEventListener.Get(btn_block).onClick = go => actionHandler.handleAction("ac_mail_block", null, this);
		UIEventListener.Get(btn_action).onClick = go => actionHandler.handleAction("ac_mail_action", null, this);
		UIEventListener.Get(btn_close).onClick = go => actionHandler.handleAction("ac_mail_close", null, this);
	}

	public void SetMail(MailItemVO head, bool blocked)
	{
		comp_header.isAttachment = false;
		comp_header.SetContent(head);
		lb_body.text = head.body;
		// a system mail (sender 0) and one's own sent mail take no answer
		bool fromPlayer = head.isInbox && head.senderUid != 0;
		btn_reply.SetActive(fromPlayer);
		btn_block.SetActive(fromPlayer);
		SetBlocked(blocked);
		btn_action.SetActive(false);
	}

	public void SetNotice(NotificationItemVO notice)
	{
		comp_header.SetNotificationItems(notice);
		lb_body.text = notice.body;
		btn_reply.SetActive(false);
		btn_block.SetActive(false);
		SetBlocked(false);
		btn_action.SetActive(false);
	}

	public void SetBody(GetMailVO vo)
	{
		lb_body.text = vo.body;
		btn_action.SetActive(vo.actions != null);
	}

	public void SetBlocked(bool blocked)
	{
		go_blocked.SetActive(blocked);
	}
}
