/**
 * A failed request: the server's answer to a client error report, or a network failure made up by
 * DServerBinaryConnection (code 1: no answer, 2: could not decode, 3: could not parse; message: the network error).
 */
public class ErrorVO : BaseVO
{
	public string message;
}
