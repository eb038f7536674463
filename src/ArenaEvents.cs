/**
 * Actions the arena views pass to their IActionHandler.
 */
public static class ArenaEvents
{
	public const string AC_ENTER = PVPConstants.AC_ENTER;
	public const string AC_GET_RANK = PVPConstants.AC_GET_RANK;
}
