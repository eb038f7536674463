/**
 * The answer to MailService.getMail and MailService.LootAttachment.
 */
public class GetMailVO : BaseVO
{
	public string body;
	/** the action the mail's link asks of the server (InboxProxy.postUserAction), if any */
	public ActionsVO actions;
}
