using UnityEngine;

/**
 * The head of a mail: who it is from (or to), its title and time, and whether it was read.
 */
public class MailHeader : MonoBehaviour
{
	public UILabel lab_name;
	public UILabel lab_title;
	public UILabel lab_time;
	/** shown while not read */
	public GameObject go_unread;
	/** shown on mails that carry an attachment */
	public GameObject go_attachment;

	public bool isAttachment;
	/** a notice shown in the inbox list */
	public bool isNoticeInList;
	/** an item of the attachment list */
	public bool isAttachmentListItem;

	public void SetContent(MailItemVO vo)
	{
		lab_name.text = vo.isInbox || isAttachment ? vo.senderName : vo.sendToName;
		lab_title.text = vo.title;
		lab_time.text = vo.sendTime;
		go_unread.SetActive(vo.status == 0 && (vo.isInbox || isAttachmentListItem));
		go_attachment.SetActive(isAttachment);
	}

	public void SetNotificationItems(NotificationItemVO vo)
	{
		// a notice has no sender
		lab_name.text = string.Empty;
		lab_title.text = vo.title;
		lab_time.text = vo.sendTime;
		go_unread.SetActive(vo.status == 0);
		go_attachment.SetActive(false);
	}
}
