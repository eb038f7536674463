/**
 * The answer to MailService.getMail and MailService.LootAttachment.
 */
public class GetMailVO : BaseVO
{
}
