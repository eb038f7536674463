using PureMVC.Patterns;

/**
 * The chat connection: MainMediator registers it once the tutorial is over, and closes it when the game quits.
 * It opens no socket of its own: the chat messages come with the server's answers (BaseVO.chatInfo).
 */
public class KBChatProxy : Proxy
{
	public new const string NAME = "KBChatProxy";

	public KBChatProxy() : base(NAME)
	{
	}

	public void closeConnect()
	{
	}
}
