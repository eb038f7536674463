/// <summary>
/// Integer codes for chat message types. The values are not contiguous: 0 to 3, then 10, 18 and 20.
/// </summary>
public class ChatMessageType
{
	public const int SYSTEM = 0;
	public const int TYPE_LOGIN = 1;
	public const int TYPE_CHAT_MESSAGE = 2;
	public const int TYPE_CHAT_PRIVATE = 3;
	public const int TYPE_CHAT_VOTE = 10;
	//chat history request
	public const int TYPE_HISTORY_REQUEST = 18;
	//login success
	public const int TYPE_LOGIN_SUCESS = 20;
}
