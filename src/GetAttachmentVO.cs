/**
 * The answer to MailService.getAttachment: the mail's text and the rewards attached to it.
 */
public class GetAttachmentVO : BaseVO
{
	public string body;
	public RewardVO[] rewards;
}
