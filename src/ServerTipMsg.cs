/**
 * A message the server wants shown to the player (BaseVO.tip): MainMediator hands each one to
 * MainContainer.ShowHintMsg.
 */
public class ServerTipMsg
{
	/** the DataStr key of the message */
	public string msg;
	/** the values for the message's placeholders */
	public string[] param;
}
