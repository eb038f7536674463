/**
 * The answer to MailService's send (InboxProxy.SendMail): the id the server gave the sent mail, its
 * receiver and the sender's leader card, which InboxProxy keeps in the local sent-mail list.
 */
public class SendMailVO : BaseVO
{
	public int mailId;
	public int sendToUid;
	public string leader;
}
