using System.Collections.Generic;

/**
 * The answer to MailService.getNotification: the player's notices.
 */
public class GetNotificatonVO : BaseVO
{
	public NotificationItemVO[] notifiactions;
}

/**
 * A notice in the inbox.
 */
public class NotificationItemVO
{
	public int noticeId;
	/** 0: unread */
	public int status;
	public string title;
	public string body;
	public string sendTime;
}
