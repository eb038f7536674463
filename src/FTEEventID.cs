/**
 * Names of the notifications the first-time experience listens to.
 */
public static class FTEEventID
{
	/** body: the FTE action that just happened (see FTEActionID) */
	public const string FTE_COMMAND_MSG = "fte_command_msg";
}
