/**
 * The answer to ThirdPartService.getQuestToken: the token that signs Google quest claims.
 */
public class GoogleQuestTokenVO : BaseVO
{
	public string token;
}
