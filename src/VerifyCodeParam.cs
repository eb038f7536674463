/**
 * What the verification code dialog shows: the server's verification request and the card the
 * player must pick out.
 */
public class VerifyCodeParam
{
	public VerifyVO verifyVo;
	public DeckItemVO deckItemVo;
}
