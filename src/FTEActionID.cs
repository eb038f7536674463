/**
 * FTE actions sent as the body of FTEEventID.FTE_COMMAND_MSG.
 */
public static class FTEActionID
{
	public const string SHOW_CARD_DETAIL = "fte_command_show_card_detail";
	public const string GET_CARD_CLOSE = "fte_command_get_card_close";
}
