/*
 * Keeps the player's mail state in memory: inbox, sent mail, attachments, unread counts and the
 * block list. It mirrors the inbox, sent and attachment lists into JSON cache files kept
 * separately for each world and user, and talks to the mail service through DServerConnection.
 * Init loads or creates the inbox and sent lists that later handlers change, so it must run before
 * the list-based calls. Each request posts form fields either to its own endpoint or to a shared
 * gateway, as MAIL_SERVICE_POST chooses. A private handler then merges the reply into the cached
 * lists, rewrites the cache file and broadcasts a PureMVC notification. Some requests store their
 * arguments in fields for their handler to read: deleted ids, the last read mail, the last sent
 * mail and the unblocked uids.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.IO;
using PureMVC.Patterns;
using JsonFx.Json;
using PrideRo;

public class InboxProxy : LocalStorageProxy
{
	/// <summary>
	/// Passed to the base constructor as the name this proxy is registered under.
	/// </summary>
	public const string NAME = "InboxProxy";

	public const string KEY_MAX_MAIL_ID = "fenverix_max_mailId";
	
	/// <summary>
	/// When true, each request goes to its own endpoint under api/mail/. When false, every request
	/// goes to gateway.php and the action field names the call.
	/// </summary>
	public static bool MAIL_SERVICE_POST = true;
	
	/// <summary>
	/// Inbox list, sorted newest first and capped at 100 entries by _notifyUpdateInbox; loaded from
	/// the inbox cache file in Init.
	/// </summary>
	private GetInboxVO mInboxVO = null;

	/// <summary>
	/// Sent list, kept the same way as the inbox and capped at 100 entries by _notifyUpdateSent.
	/// </summary>
	private GetInboxVO mSentVO = null;

	/// <summary>
	/// Only created empty in Init here; its first mail id seeds maxAttachmentId.
	/// </summary>
	public GetInboxVO mAttachVO = null;
	
	/// <summary>
	/// Loaded from the attachment cache in Init, replaced by complteHandler_GetAttachMent, and
	/// written back to that cache by _notifyUpdateSent.
	/// </summary>
	public AttachMentVO mAttachMentVO = null;
	
	/// <summary>
	/// Backing value of maxMailId; its setter only lets it grow.
	/// </summary>
	private int m_mailID = 0;
	
	private int m_attachmentID = 0;
	
	private bool bInit = false;

	/// <summary>
	/// Backing value of unreadAttachment, set to the count of status 0 items in attachment replies.
	/// </summary>
	private int unreadAttachmentNum = 0;

	/// <summary>
	/// Ids passed to the last DelMail call, read by the inbox or sent delete handler to remove the
	/// same mails locally.
	/// </summary>
	private List<int> mDelMails = null;

	/// <summary>
	/// Mail id of the last GetMail call; its inbox entry is marked read when the reply arrives.
	/// </summary>
	private int mLastReadMailId = 0;

	/// <summary>
	/// Built by SendMail from recipient, title and body, then completed with sender and server
	/// fields before it joins the sent list.
	/// </summary>
	private MailItemVO mLastSentMail = null;

	/// <summary>
	/// Last block list received from the server; UnBlock edits it locally and ContainBlockUID
	/// searches it.
	/// </summary>
	private GetBlackListVO mBListData = null;

	/// <summary>
	/// Uids from the last UnBlock call, removed from mBListData once the server replies.
	/// </summary>
	private List<int> mLastUnBlockList = null;

	public InboxProxy():base(NAME){}

	/// <summary>
	/// Runs once, guarded by bInit. A missing or unreadable cache file gives an empty list. After
	/// sorting newest first, the first entry's id raises the max id counters: inbox ids 7, 12 and 9
	/// sort to 12, 9, 7 and set maxMailId to 12.
	/// </summary>
	public void Init()
	{
		if (bInit){return;}
		bInit = true;

		// sent
		mSentVO = ReadLocalMailList(sentMailPath);
		if(mSentVO == null)mSentVO = new GetInboxVO();

		// inbox
		mInboxVO = ReadLocalMailList(inboxMailPath);
		if(mInboxVO == null)mInboxVO = new GetInboxVO();

		// attachment
		mAttachMentVO = ReadLocalMailListForAttachment (attachmentPath);
		if (mAttachVO == null) mAttachVO = new GetInboxVO ();
		
		SortInbox();
		SortSent();
		maxMailId = (mInboxVO.mails.Count>0) ? mInboxVO.mails[0].mailId : 0;
		maxAttachmentId = (mAttachVO.mails.Count>0) ? mAttachVO.mails[0].mailId : 0;
	}

	private void SortInbox()
	{
		// Comparing b to a orders by mailId descending, so index 0 holds the highest id.
		mInboxVO.mails.Sort(delegate(MailItemVO a, MailItemVO b){
			return b.mailId-a.mailId;
		});
	}

	private void SortAttach()
	{
		mAttachVO.mails.Sort(delegate(MailItemVO a, MailItemVO b){
			return b.mailId-a.mailId;
		});
	}

	private void SortSent()
	{
		mSentVO.mails.Sort(delegate(MailItemVO a, MailItemVO b){
			return b.mailId-a.mailId;
		});
	}

	/// <summary>
	/// Returns null when the file is absent or on any read or JSON error. On error the file is also
	/// deleted, so the next start begins with an empty list.
	/// </summary>
	protected GetInboxVO ReadLocalMailList(string filePath)
	{
		GetInboxVO vo = null;
		try
		{
			if (!CacheFileExists(filePath))
			{
				return null;
			}
			string fileContent = File.ReadAllText(filePath);
			vo = JsonReader.Deserialize<GetInboxVO>(fileContent);
		}
		catch(Exception e)
		{
			deleteFile(filePath);
		}
		return vo;
	}

	/// <summary>
	/// Same as ReadLocalMailList, but for the attachment cache, whose content has the AttachMentVO
	/// shape.
	/// </summary>
	protected AttachMentVO ReadLocalMailListForAttachment(string filePath)
	{
		AttachMentVO vo = null;
		try
		{
			if (!CacheFileExists(filePath))
			{
				return null;
			}
			string fileContent = File.ReadAllText(filePath);
			vo = JsonReader.Deserialize<AttachMentVO>(fileContent);
		}
		catch(Exception e)
		{
			deleteFile(filePath);
		}
		return vo;
	}

	/// <summary>
	/// Reads the plain integer count written by WriteUnreadNotices; a missing file gives 0. If
	/// reading throws, the notification cache file is deleted, fileContent stays null, and
	/// Convert.ToInt32 turns null into 0.
	/// </summary>
	protected int GetLocalUnreadNotices(string filePath)
	{
		string fileContent=null;
		try
		{
			if (!CacheFileExists(filePath))
			{
				return 0;
			}
			fileContent = File.ReadAllText(filePath);
		}
		catch(Exception e)
		{
			deleteFile(notificationPath);
		}
		return Convert.ToInt32(fileContent);
	}

	/// <summary>
	/// Same pattern as GetLocalUnreadNotices; if reading throws, the file at unreadAttachmentPaht
	/// is deleted and 0 is returned.
	/// </summary>
	public int GetLocalUnreadAttachmentNum(string filePath)
	{
		string fileContent=null;
		try
		{
			if (!CacheFileExists(filePath))
			{
				return 0;
			}
			fileContent = File.ReadAllText(filePath);
		}
		catch(Exception e)
		{
			deleteFile(unreadAttachmentPaht);
		}
		return Convert.ToInt32(fileContent);
	}

	/// <summary>
	/// Deletes all six cache files for the given world and user, using the same folder and name
	/// scheme as the path properties below. Because world and uid are arguments, it can clear a
	/// user other than the one in PlayerInfoProxy.
	/// </summary>
	public  void ClearCache(string world, string uid)
	{
		deleteFile(CacheFilePath("sent", "sent_"+world+"_"+uid));
		deleteFile(CacheFilePath("inbox", "inbox_"+world+"_"+uid));
		deleteFile(CacheFilePath("notification", "notification_"+world+"_"+uid));
		deleteFile(CacheFilePath("unreadnotice", "unreadnotice_"+world+"_"+uid));
		deleteFile(CacheFilePath("attachment", "attachment_"+world+"_"+uid));
		deleteFile(CacheFilePath("unreadattachment", "unreadattachment_"+world+"_"+uid));
	}

	/// <summary>
	/// Serializes the list with JsonFx and stores it through WriteToCacheFile; ReadLocalMailList
	/// reads it back in the same shape.
	/// </summary>
	protected void WriteLocalMailList(string filePath, GetInboxVO vo)
	{
		WriteToCacheFile("mail", filePath, JsonWriter.Serialize(vo));
	}

	/// <summary>
	/// The count is stored as a decimal string, which GetLocalUnreadNotices parses back with
	/// Convert.ToInt32.
	/// </summary>
	protected void WriteUnreadNotices(string filePath, int num)
	{
		WriteToCacheFile("unreadnotice", filePath, num.ToString());
	}

	protected void WriteAttachment(string filePath, AttachMentVO vo)
	{
		WriteToCacheFile("attachment", filePath, JsonWriter.Serialize(vo));
	}

	protected void WriteUnreadAttachment(string filePath, int num)
	{
		WriteToCacheFile("unreadattachment", filePath, num.ToString());
	}

	/// <summary>
	/// Each path joins a folder name with a file name built as prefix_world_uid, so world 3 and uid
	/// 42 give sent_3_42. Each account and world therefore keeps its own cache.
	/// </summary>
	protected string sentMailPath
	{
		get
		{
			return CacheFilePath("sent", "sent_"+worldIdString+"_"+uidString);
		}
	}

	protected string inboxMailPath
	{
		get
		{
			return CacheFilePath("inbox", "inbox_"+worldIdString+"_"+uidString);
		}
	}

	protected string notificationPath
	{
		get
		{
			return CacheFilePath("notification", "notification_"+worldIdString+"_"+uidString);
		}
	}

	protected string unreadNoticePath
	{
		get
		{
			return CacheFilePath("unreadnotice", "unreadnotice_"+worldIdString+"_"+uidString);
		}
	}

	protected string attachmentPath
	{
		get
		{
			return CacheFilePath("attachment", "attachment_"+worldIdString+"_"+uidString);
		}
	}

	public string unreadAttachmentPaht
	{
		get
		{
			return CacheFilePath("unreadattachment", "unreadattachment_"+worldIdString+"_"+uidString);
		}
	}

	/// <summary>
	/// The setter keeps the larger of the stored and the new value. With 12 stored, setting 9
	/// leaves 12 and setting 15 gives 15. GetInbox sends this value as maxId.
	/// </summary>
	public int maxMailId
	{
		get{return m_mailID;}
		set
		{
			m_mailID = Mathf.Max(m_mailID,value);
		}
	}

	/// <summary>
	/// Grows the same way as maxMailId; sent as maxId by the getAttachmentList branch of
	/// GetAttachMent.
	/// </summary>
	public int maxAttachmentId
	{
		get{return m_attachmentID;}
		set
		{
			m_attachmentID = Mathf.Max(m_attachmentID,value);
		}
	}

	/// <summary>
	/// Read from the current PlayerInfoProxy data on each access, so cache paths follow the player
	/// who is logged in.
	/// </summary>
	protected string uidString
	{
		get{
			PlayerInfo pinfo = PlayerInfoProxy.Instance().data;
			return pinfo.uid.ToString();
		}
	}

	protected string worldIdString
	{
		get{
			PlayerInfo pinfo = PlayerInfoProxy.Instance().data;
			return pinfo.worldId.ToString();
		}
	}

	//////////////////////////////////////[inbox]////////////////////////////////////
	public int unreadMessage
	{
		// Counts inbox mails with status 0; complteHandler_GetMail sets status 1 on the mail it
		// reads.
		get{
			if(mInboxVO==null)return 0;
			int num = 0;
			foreach(MailItemVO a in mInboxVO.mails)
			{
				num += (a.status==0) ? 1 : 0;
			}
			return num;
		}
	}

	public int unreadNotices
	{
		// Read from the unread notice cache file on every access rather than kept in memory.
		get{
			int num = 0;
			num = GetLocalUnreadNotices(unreadNoticePath);
			return num;
		}
	}

	public int unreadAttachment
	{
		get{return unreadAttachmentNum;}
		set{unreadAttachmentNum = value;}
	}
	
	/// <summary>
	/// An nid above 0 is sent as updateIds. GetNotifications(0) only refetches, which is how
	/// complteHandler_DelNotice uses it.
	/// </summary>
	public void GetNotifications(int nid)
	{
		Dictionary<string, string> formFields = new Dictionary<string, string>();
		if (nid > 0)
		{
			formFields.Add("updateIds", System.Convert.ToString(nid));
		}
		formFields.Add("action", "MailService.getNotification");

		if (MAIL_SERVICE_POST)
		{
			DServerConnection.instance.Post<GetNotificatonVO>("api/mail/getnotification.php", formFields, complteHandler_GetNotification);
		}
		else
		{
			DServerConnection.instance.Post<GetNotificatonVO>("gateway.php", formFields, complteHandler_GetNotification);
		}
	}
	
	/// <summary>
	/// Counts notifications with status 0 and caches that number, so unreadNotices reports it until
	/// the next write.
	/// </summary>
	private void complteHandler_GetNotification(GetNotificatonVO notis)
	{
		int num = 0;
		foreach(NotificationItemVO n in notis.notifiactions)
		{
			if(n.status==0)num++;
		}
		WriteUnreadNotices(unreadNoticePath, num);
		SendNotification("response_get_notification", notis);
	}
	
	/// <summary>
	/// Two local flags choose the branch; as set here, it posts attachmentList and handles the
	/// AttachmentsVO reply. setRW true builds 15 local attachments, the first 5 unread, each with 6
	/// rewards, and passes them straight to the handler. offlineLink false posts getAttachmentList
	/// with maxAttachmentId and uses the AttachMentVO format.
	/// </summary>
	public void GetAttachMent()
	{  
		bool offlineLink = true;
		if(offlineLink)
		{
			bool setRW = false;
			if(setRW==true){
				AttachmentsVO vo = new AttachmentsVO();
				int rewardNum = 15;
				vo.Attachments = new AttachmentData[rewardNum];
				for(int i=0; i<rewardNum; ++i)
				{
					vo.Attachments[i] = new AttachmentData();
					
					AttachmentData data = vo.Attachments[i];
					data.ID = i+1;
					data.Month=1;
					data.Title = "test title "+i;
					data.LifeTime = i*10;
					data.Status = i<5?0:1;
					data.Rewards = new QuestRewardNewVO[6];
					for(int x=0; x<6; ++x)
					{
						data.Rewards[x] = new QuestRewardNewVO();
						if(x<2)
						{
							GDSProxy deckProxy = ApplicationFacade.Instance.RetrieveProxy("gds_proxy") as GDSProxy;
							// x is below 6, so x/10 is 0 in integer division and the card id is (i
							// + 1) * 1000: 1000 for the first attachment, 2000 for the second.
							data.Rewards[x].card = deckProxy.gds_GetDeckItemVO((i+x/10+1)*1000);
						}
						else
						{
							data.Rewards[x].extra = new RewardItemVO();
							data.Rewards[x].extra.type = 1;
							data.Rewards[x].extra.subtype = x/10+i;
							data.Rewards[x].extra.count = 1;
						}
						
						data.Rewards[x].count=1;
					}
				}
				complteHandler_GetAttachments(vo);
			}
			else{
				Dictionary<string, string> formFields = new Dictionary<string, string>();
				
				formFields.Add("action", "MailService.attachmentList");

				DServerConnection.instance.Post<AttachmentsVO>("api/mail/attachmentlist.php", formFields, complteHandler_GetAttachments);
			}
		}
		else
		{
			Dictionary<string, string> formFields = new Dictionary<string, string>();
			
			formFields.Add("action", "MailService.getAttachmentList");
			formFields.Add("maxId", maxAttachmentId.ToString());
			if (MAIL_SERVICE_POST)
			{
				DServerConnection.instance.Post<AttachMentVO>("api/mail/getattachmentlist.php", formFields, complteHandler_GetAttachMent);
			}
			else
			{
				DServerConnection.instance.Post<AttachMentVO>("gateway.php", formFields, complteHandler_GetAttachMent);
			}
		}
	}

	/// <summary>
	/// Sets unreadAttachment from the status 0 count but leaves mAttachMentVO and its cache
	/// untouched.
	/// </summary>
	private void complteHandler_GetAttachments(AttachmentsVO vo)
	{
		int num = 0;
		foreach(AttachmentData n in vo.Attachments)
		{
			num += (n.Status == 0) ? 1 : 0;
		}
		
		unreadAttachment = num;
		SendNotification("response_get_attachment", vo);
	}

	/// <summary>
	/// Unlike the AttachmentsVO handler, this one also replaces mAttachMentVO, which
	/// _notifyUpdateSent later writes to the attachment cache.
	/// </summary>
	private void complteHandler_GetAttachMent(AttachMentVO notis)
	{
		int num = 0;
		foreach(MailItemVO n in notis.mails)
		{
			num += (n.status==0) ? 1 : 0;
		}

		unreadAttachment = num;
		mAttachMentVO = notis;
		SendNotification("response_get_attachment", notis);
	}

	/// <summary>
	/// Sends the cached inbox first so the view can show it at once. It then asks for mail with
	/// maxMailId as maxId, and complteHandler_GetInbox broadcasts the merged list again.
	/// </summary>
	public void GetInbox()
	{
		SendNotification("response_get_inbox", mInboxVO);
		Dictionary<string, string> formFields = new Dictionary<string, string>();

		formFields.Add("action", "MailService.getInbox");
		formFields.Add("maxId", maxMailId.ToString());

		if (MAIL_SERVICE_POST)
		{
			DServerConnection.instance.Post<GetInboxVO>("api/mail/getinbox.php", formFields, complteHandler_GetInbox);
		}
		else
		{
			DServerConnection.instance.Post<GetInboxVO>("gateway.php", formFields, complteHandler_GetInbox);
		}
	}

	/// <summary>
	/// Any cached mail that shares an id with an incoming one is removed before the new mails are
	/// appended, so a mail sent again replaces its old copy instead of doubling.
	/// </summary>
	private void complteHandler_GetInbox(GetInboxVO newMails)
	{
		mInboxVO.newNotice = newMails.newNotice;
		mInboxVO.newAttachment = newMails.newAttachment;
		if(newMails.mails.Count>0)
		{
			// remove duplicated mails
			foreach(MailItemVO a in newMails.mails)
			{
				MailItemVO item = a;
				mInboxVO.mails.RemoveAll( e => e.mailId==item.mailId);
			}
			
			mInboxVO.mails.AddRange(newMails.mails);
		}

		// The player's newMail count minus the number received is cached as unread notices only
		// when the result is positive. For example, newMail 5 with 3 received writes 2, while 3
		// with 3 writes nothing and keeps the old cached value.
		int newnumail = PlayerInfoProxy.Instance().data.newMail;
		
		if(newMails.mails.Count>0)
		{
			newnumail -= newMails.mails.Count;
		}

		if (newnumail > 0) 
		{
			WriteUnreadNotices(unreadNoticePath, newnumail);
		}

		_notifyUpdateInbox();
	}

	/// <summary>
	/// Sorts newest first, raises maxMailId to the top id, then drops every mail past the first
	/// 100, so the oldest ones go. Every kept mail is stamped with the current player's name and
	/// numeric uid as recipient and flagged isInbox, then the list is cached and broadcast.
	/// </summary>
	private void _notifyUpdateInbox()
	{
		int max = mInboxVO.mails.Count;
		if(max>0)
		{
			SortInbox();
			maxMailId = mInboxVO.mails[0].mailId;
			if(max>100)
			{
				// delete over 100 item
				mInboxVO.mails.RemoveRange(100,max-100);
			}
		}
		PlayerInfo info = PlayerInfoProxy.Instance().data;
		foreach(MailItemVO a in mInboxVO.mails)
		{
			a.sendToName = info.name;
			a.sendToUid = int.Parse(info.uid);
			a.isInbox = true;
		}
		WriteLocalMailList(inboxMailPath, mInboxVO);
		SendNotification("response_get_inbox", mInboxVO);
	}
	
	/// <summary>
	/// Inbox deletes go to the server and take effect locally only in its reply. Sent mail is
	/// deleted only locally and at once, through complteHandler_DelSent. Ids are joined into one
	/// field by Utils.IntArrayToStr.
	/// </summary>
	public void DelMail(List<int> mailIds, bool isInbox = true)
	{
		mDelMails = mailIds;
		if(isInbox)
		{
			Dictionary<string, string> formFields = new Dictionary<string, string>();
			formFields.Add("action", "MailService.delMail");
			formFields.Add("mailIds", Utils.IntArrayToStr(mailIds));				
			if (MAIL_SERVICE_POST)
			{
				DServerConnection.instance.Post<BaseVO>("api/mail/delmail.php", formFields, complteHandler_DelInbox);
			}
			else
			{
				DServerConnection.instance.Post<BaseVO>("gateway.php", formFields, complteHandler_DelInbox);
			}
		}
		else
		{
			complteHandler_DelSent(null);
		}
	}

	/// <summary>
	/// An empty list sends no request, so no notification follows.
	/// </summary>
	public void DelNotice(List<int> noticeIds)
	{
		if(noticeIds.Count>0)
		{
			Dictionary<string, string> formFields = new Dictionary<string, string>();
			formFields.Add("action", "MailService.delNotice");
			formFields.Add("noticeIds", Utils.IntArrayToStr(noticeIds));
			if (MAIL_SERVICE_POST)
			{
				DServerConnection.instance.Post<BaseVO>("api/mail/delnotice.php", formFields, complteHandler_DelNotice);
			}
			else
			{
				DServerConnection.instance.Post<BaseVO>("gateway.php", formFields, complteHandler_DelNotice);
			}
		}
	}

	/// <summary>
	/// Refetches notifications so the cached unread notice count is recomputed after the delete.
	/// </summary>
	private void complteHandler_DelNotice(BaseVO vo)
	{
		SendNotification("response_del_notification", vo);
		GetNotifications(0);
	}

	/// <summary>
	/// Removes the ids saved in mDelMails whatever vo contains, then re-sorts, caps, caches and
	/// broadcasts the inbox.
	/// </summary>
	private void complteHandler_DelInbox(BaseVO vo)
	{
		SendNotification("response_del_mail", vo);
		if(mDelMails!=null && mInboxVO.mails!=null)
		{
			foreach(int a in mDelMails)
			{
				int id = a;
				mInboxVO.mails.RemoveAll( e => e.mailId==id);
			}
		}
		_notifyUpdateInbox();
	}

	/// <summary>
	/// vo is not read here and is null when DelMail calls it directly; the sent list update that
	/// follows also rewrites the attachment cache.
	/// </summary>
	private void complteHandler_DelSent(BaseVO vo)
	{
		SendNotification("response_del_mail", null);
		if(mDelMails!=null && mSentVO.mails!=null)
		{
			foreach(int a in mDelMails)
			{
				int id = a;
				mSentVO.mails.RemoveAll( e => e.mailId==id);
			}
		}
		_notifyUpdateSent();
	}

	/// <summary>
	/// mailId is saved so the reply can mark that inbox entry read; month is passed through to the
	/// server as given.
	/// </summary>
	public void GetMail(int mailId, int month)
	{
		mLastReadMailId = mailId;
		Dictionary<string, string> formFields = new Dictionary<string, string>();
		formFields.Add("action", "MailService.getMail");
		formFields.Add("mailId", mailId.ToString());
		formFields.Add("month", month.ToString());

		if (MAIL_SERVICE_POST)
		{
			DServerConnection.instance.Post<GetMailVO>("api/mail/getmail.php", formFields, complteHandler_GetMail);
		}
		else
		{
			DServerConnection.instance.Post<GetMailVO>("gateway.php", formFields, complteHandler_GetMail);
		}
	}

	/// <summary>
	/// Marks the last requested mail status 1 and caches the inbox again, so unreadMessage drops by
	/// one if that mail was unread.
	/// </summary>
	private void complteHandler_GetMail(GetMailVO vo)
	{
		SendNotification("response_get_mail", vo);
		foreach(MailItemVO a in mInboxVO.mails)
		{
			if(a.mailId == mLastReadMailId)
			{
				a.status = 1;
			}
		}
		_notifyUpdateInbox();
	}

	public void GetAttach(int mailId, int month)
	{
		Dictionary<string, string> formFields = new Dictionary<string, string>();
		formFields.Add("action", "MailService.getAttachment");
		formFields.Add("mailId", mailId.ToString());
		formFields.Add("month", month.ToString());
		if (MAIL_SERVICE_POST)
		{
			DServerConnection.instance.Post<GetAttachmentVO>("api/mail/getattachment.php", formFields, complteHandler_GetAttach);
		}
		else
		{
			DServerConnection.instance.Post<GetAttachmentVO>("gateway.php", formFields, complteHandler_GetAttach);
		}
	}

	/// <summary>
	/// Rewrites and broadcasts the inbox again without changing its contents.
	/// </summary>
	private void complteHandler_GetAttach(GetAttachmentVO vo)
	{
		SendNotification("response_read_attachment", vo);
		_notifyUpdateInbox();
	}
	
	/// <summary>
	/// Only broadcasts the cached sent list; no request is made.
	/// </summary>
	public void GetSentMail()
	{
		SendNotification("response_get_sentmail", mSentVO);
	}

	/// <summary>
	/// data's ToString result is used as a guild id. A null or empty result sends a normal sendMail
	/// to name; otherwise guildGroupMail is sent with guildId. The partly filled mail item waits in
	/// mLastSentMail for the reply.
	/// </summary>
	public void SendMail(string name, string title, string body, object data = null)
	{
		mLastSentMail = new MailItemVO();
		mLastSentMail.sendToName = name;
		mLastSentMail.title = title;
		mLastSentMail.body = body;
		Dictionary<string, string> formFields = new Dictionary<string, string>();
		formFields.Add("name", name);
		formFields.Add("title", title);
		formFields.Add("body", body);
		string guildId = (data!= null) ? data.ToString() : null;
		bool isGuildMail = !string.IsNullOrEmpty (guildId);
		if (isGuildMail) formFields.Add("guildId", guildId);
		formFields.Add("action", isGuildMail ? "MailService.guildGroupMail" : "MailService.sendMail");

		if (MAIL_SERVICE_POST)
		{
			DServerConnection.instance.Post<SendMailVO>(isGuildMail ? "api/mail/guildgroupmail.php" : "api/mail/sendmail.php", formFields, complteHandler_SendMail);
		}
		else
		{
			DServerConnection.instance.Post<SendMailVO>("gateway.php", formFields, complteHandler_SendMail);
		}
	}

	private void PostMail(string action)
	{
	}

	/// <summary>
	/// Fills in the sender from PlayerInfo, a local display time, a Unix timestamp taken from UTC
	/// now, and the mailId, recipient uid and leader from the reply, then adds the mail to the sent
	/// list.
	/// </summary>
	private void complteHandler_SendMail(SendMailVO vo)
	{
		SendNotification("response_send_mail", vo);
		PlayerInfo info = PlayerInfoProxy.Instance().data;
		mLastSentMail.senderName = info.name;
		mLastSentMail.senderUid = int.Parse(info.uid);
		mLastSentMail.sendTime = System.DateTime.Now.ToLocalTime().ToString();
		mLastSentMail.sendTimestamp = Utils.ToUnixTime(System.DateTime.UtcNow);
		mLastSentMail.mailId = vo.mailId;
		mLastSentMail.sendToUid = vo.sendToUid;
		mLastSentMail.leader = vo.leader;
		mLastSentMail.isInbox = false;
		mSentVO.mails.Add(mLastSentMail);
		_notifyUpdateSent();
	}

	/// <summary>
	/// Applies the same 100-entry cap as the inbox after sorting newest first, and also writes
	/// mAttachMentVO to the attachment cache.
	/// </summary>
	private void _notifyUpdateSent()
	{
		SortSent();
		if(mSentVO.mails.Count>100)
		{
			mSentVO.mails.RemoveRange(100,mSentVO.mails.Count-100);
		}
		WriteLocalMailList(sentMailPath, mSentVO);
		// save attachment cahce
		WriteAttachment(attachmentPath, mAttachMentVO);
		SendNotification("response_get_sentmail", mSentVO);
	}

	public void GetBlackList()
	{
		Dictionary<string, string> formFields = new Dictionary<string, string>();
		formFields.Add("action", "MailService.getBlackList");
		if (MAIL_SERVICE_POST)
		{
			DServerConnection.instance.Post<GetBlackListVO>("api/mail/getblacklist.php", formFields, complteHandler_GetBlackList);
		}
		else
		{
			DServerConnection.instance.Post<GetBlackListVO>("gateway.php", formFields, complteHandler_GetBlackList);
		}
	}

	/// <summary>
	/// Stored so UnBlock can edit it and ContainBlockUID can search it.
	/// </summary>
	private void complteHandler_GetBlackList(GetBlackListVO vo)
	{
		mBListData = vo;
		SendNotification("response_get_blacklist", vo);
	}

	/// <summary>
	/// Posts the caller's action and param unchanged to gateway.php, whatever MAIL_SERVICE_POST is
	/// set to.
	/// </summary>
	public void postUserAction(ActionsVO act_param)
	{
		Dictionary<string, string> formFields = new Dictionary<string, string>();
		formFields.Add("param", act_param.param);
		formFields.Add("action", act_param.action);
		DServerConnection.instance.Post<GetBlackListVO>("gateway.php", formFields, complteHandler_UserAction);
	}
	private void complteHandler_UserAction(BaseVO vo){
		SendNotification("response_user_action", vo);
	}
	public void Block(List<int> uids)
	{
		Dictionary<string, string> formFields = new Dictionary<string, string>();
		formFields.Add("action", "MailService.block");
		formFields.Add("uids", Utils.IntArrayToStr(uids));
		if (MAIL_SERVICE_POST)
		{
			DServerConnection.instance.Post<BaseVO>("api/mail/block.php", formFields, complteHandler_Block);
		}
		else
		{
			DServerConnection.instance.Post<BaseVO>("gateway.php", formFields, complteHandler_Block);
		}
	}
	
	private void complteHandler_Block(BaseVO vo)
	{
		SendNotification("response_block_mail", vo);
	}

	/// <summary>
	/// uids are kept so the reply handler can drop them from the cached block list.
	/// </summary>
	public void UnBlock(List<int> uids)
	{
		mLastUnBlockList = uids;
		Dictionary<string, string> formFields = new Dictionary<string, string>();
		formFields.Add("action", "MailService.unblock");
		formFields.Add("uids", Utils.IntArrayToStr(uids));
		if (MAIL_SERVICE_POST)
		{
			DServerConnection.instance.Post<BaseVO>("api/mail/unblock.php", formFields, complteHandler_UnBlock);
		}
		else
		{
			DServerConnection.instance.Post<BaseVO>("gateway.php", formFields, complteHandler_UnBlock);
		}
	}

	/// <summary>
	/// Edits mBListData locally instead of refetching, then broadcasts it as if freshly fetched; a
	/// null mBListData is broadcast as null.
	/// </summary>
	private void complteHandler_UnBlock(BaseVO vo)
	{
		SendNotification("response_unblock_mail", vo);
		if(mBListData!=null)
		{
			foreach(int a in mLastUnBlockList)
			{
				int id = a;
				mBListData.blackList.RemoveAll( e => e.uid==id);
			}
		}
		SendNotification("response_get_blacklist", mBListData);
	}

	/// <summary>
	/// Linear search of the cached block list; returns false until a GetBlackList reply has arrived
	/// or while its list is null.
	/// </summary>
	public bool ContainBlockUID(int uid)
	{
		if(mBListData==null || mBListData.blackList==null)
		{
			return false;
		}
		else
		{
			foreach(BlackListItemVO b in mBListData.blackList)
			{
				if(b.uid==uid)
				{
					return true;
				}
			}
		}
		return false;
	}

	//领取附件
	public void LootAttachment(int mailId, int month)
	{
		// localDebug is set true here, so this posts attachmentReceive. The other branch posts
		// LootAttachment, and its reply closes the attachment module and refetches the list.
		bool localDebug = true;
		Dictionary<string, string> formFields = new Dictionary<string, string>();
		if (localDebug)
		{
			formFields.Add("action", "MailService.attachmentReceive");
			formFields.Add("mailId", mailId.ToString());
			formFields.Add("month", month.ToString());
			DServerConnection.instance.Post<BaseVO>("api/mail/attachmentreceive.php", formFields, completeHandler_ReceiveAttachment);
		}
		else
		{
			formFields.Add("action", "MailService.LootAttachment");
			formFields.Add("mailId", mailId.ToString());
			formFields.Add("month", month.ToString());

			if (MAIL_SERVICE_POST)
			{
				DServerConnection.instance.Post<GetMailVO>("api/mail/lootattachment.php", formFields, complteHandler_GetLoot);
			}
			else
			{
				DServerConnection.instance.Post<GetMailVO>("gateway.php", formFields, complteHandler_GetLoot);
			}
		}
	}

	private void complteHandler_GetLoot(GetMailVO vo)
	{
		SendNotification("module_close_attachment");
		GetAttachMent();
	}
	
	/// <summary>
	/// Broadcasts only when success is set; a failed reply sends no notification.
	/// </summary>
	private void completeHandler_ReceiveAttachment(BaseVO vo)
	{
		if (vo.success)
		{
			SendNotification("response_attachment_received");
		}
	}
	
	/// <summary>
	/// Posts only inside the localDebug branch, which this local value enables.
	/// </summary>
	public void ReceiveAllAttachments()
	{
		bool localDebug = true;
		Dictionary<string, string> formFields = new Dictionary<string, string>();
		if (localDebug)
		{
			formFields.Add("action", "MailService.attachmentReceiveAll");
			DServerConnection.instance.Post<BaseVO>("api/mail/attachmentreceiveall.php", formFields, completeHandler_ReceiveAllAttachments);
		}
	}
	
	private void completeHandler_ReceiveAllAttachments(BaseVO vo)
	{
		if (vo.success)
		{
			SendNotification("response_all_attachments_received");
		}
	}
	
	/// <summary>
	/// The reply goes to completeHandler_SpecialRewardList, which broadcasts it only on success.
	/// </summary>
	public void GetSpecialRewardList()
	{
		Dictionary<string, string> formFields = new Dictionary<string, string>();
		
		formFields.Add("action", "MailService.getSpecialRewards");
		if (MAIL_SERVICE_POST)
		{
			DServerConnection.instance.Post<SpcialRewardListVo>("api/mail/getspecialrewards.php", formFields, completeHandler_SpecialRewardList);
		}
		else
		{
			DServerConnection.instance.Post<SpcialRewardListVo>("gateway.php", formFields, completeHandler_SpecialRewardList);
		}

	}

	public void completeHandler_SpecialRewardList(SpcialRewardListVo rewardListVo){
		if(rewardListVo.success){
			SendNotification("get_special_reward_list",rewardListVo);
		}
	}

	/// <summary>
	/// Passes no completion handler, so the claim produces no notification from this proxy.
	/// </summary>
	public void SendSpecialRewardCollect(int rewardId)
	{
		Dictionary<string, string> formFields = new Dictionary<string, string>();
		
		formFields.Add("action", "MailService.claimSpecialRewards");
		formFields.Add("rewardId", rewardId.ToString());
		if (MAIL_SERVICE_POST)
		{
			DServerConnection.instance.Post<BaseVO>("api/mail/claimspecialrewards.php", formFields, null);
		}
		else
		{
			DServerConnection.instance.Post<BaseVO>("gateway.php", formFields, null);
		}
	}
}
