/**
 * A user action sent to the server through InboxProxy.postUserAction.
 */
public class ActionsVO
{
	/** the server action, e.g. "MailService.xxx" */
	public string action;
	/** its parameter */
	public string param;
}
