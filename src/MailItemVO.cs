/**
 * A mail of the inbox, of the sent list or of the attachment list: who sent it to whom and when, its
 * title and body, and whether it was read (status 0: not yet). The lists are kept in local JSON files.
 */
public class MailItemVO
{
	public int mailId;
	/** 0: not read */
	public int status;
	public string title;
	public string body;

	/** 0: a system mail */
	public int senderUid;
	public string senderName;
	/// <summary>
	/// The recipient.
	/// </summary>
	public int sendToUid;
	public string sendToName;
	/** the sender's leader card */
	public string leader;
	/// <summary>
	/// The send time as text; sendTimestamp holds it as a number.
	/// </summary>
	public string sendTime;
	/** unix seconds it was sent */
	public long sendTimestamp;
	/** client side: true in the inbox, false in the sent list */
	public bool isInbox;
}
