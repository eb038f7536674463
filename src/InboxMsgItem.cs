/*
 * One inbox list row shows a mail, a notification or an attachment through its header, and
 * forwards a click as a read action to the nearest parent InboxPanelView's handler. Each Set
 * method records the row's kind, so the latest call decides which action name and payload OnClick
 * sends. Attachment rows hide their checker.
 */
using PrivetorLab.Core;
using UnityEngine;

// inbox message item
public class InboxMsgItem : MonoBehaviour 
{
	public MailItemVO data;
	public MailItemVO data2;
	public NotificationItemVO notice_data;
	public IActionHandler actionHandler;
	public MailHeader comp_header;
	public ItemChecker mChecker;
	public UISprite bg;

	/// <summary>
	/// Only the Set methods change these flags; when both are false, OnClick sends the mail action
	/// with data.
	/// </summary>
	private bool isNoticeItme=false;
	private bool isAttachmentItem=false;
	
	public void SetContent(MailItemVO vo)
	{
		mChecker.gameObject.SetActive( true );
		data = vo;
		
		comp_header.SetContent( vo );
		
		isNoticeItme=false;
		isAttachmentItem=false;
	}

	public void SetNotificationItems(NotificationItemVO vo)
	{
		mChecker.gameObject.SetActive( true );
		notice_data = vo;
		
		comp_header.isNoticeInList = true;
		comp_header.SetNotificationItems(vo);
		
		isNoticeItme=true;
		isAttachmentItem=false;
	}


	public void SetAttachment(MailItemVO vo)
	{
		mChecker.gameObject.SetActive( false );
		data2 = vo;
		comp_header.isAttachmentListItem = true;
		comp_header.isAttachment = true;
		comp_header.SetContent( vo );
		isNoticeItme=false;
		isAttachmentItem=true;
	}
	
	
	public bool IsChecked {
		get {
			return mChecker != null && mChecker.IsChecked;
		}
	}
	
	public void OnClick()
	{
		// This uses the parent panel's handler, not this row's actionHandler field, and a click
		// does nothing if the panel or its handler is missing.
		InboxPanelView boxView = NGUITools.FindInParents<InboxPanelView> (this.gameObject);
		if(boxView!=null && boxView.actionHandler!=null)
		{
			if(isNoticeItme==true)
			{
				boxView.actionHandler.handleAction("ac_notification_read", notice_data, this);
			}
			else if(isAttachmentItem==true)
			{
				boxView.actionHandler.handleAction("ac_mail_read_attachment", data2, this);
			}
			else
			{
				boxView.actionHandler.handleAction("ac_mail_read_mail", data, this);
			}
		}
	}

}
