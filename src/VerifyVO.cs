/**
 * The server's request for a verification before it goes on with an operation (BaseVO.limitOpInfo):
 * VerifyCodeView lets the player tap the circle on a card, with canTry attempts, and sends
 * checkOp and parameter back with the result through VerifyCodeProxy.
 */
public class VerifyVO
{
	/** how many misses the player has */
	public int canTry;
	/** the operation that waits for the check */
	public string checkOp;
	/** the server's value for that operation, sent back unchanged */
	public string parameter;
	/** what a passed check gives */
	public QuestRewardVO rwd;
}
