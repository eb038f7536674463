/**
 * Base of the castle siege answers: the castle's status code, CASTLE_OK when the request could be done,
 * else the code of the message "castle.error.<code>".
 */
public class CastleBaseVO : BaseVO
{
	public int baseStatus;

	public enum StatusCode
	{
		CASTLE_OK = 0
	}
}
