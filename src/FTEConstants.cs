/**
 * Notification names and hint tags of the tutorial (FTE) hint handshake.
 */
public static class FTEConstants
{
	/** asks the current module for the object a hint points at; body is the hint tag */
	public const string PING_REPLY_HINT_OBJECT = "fte_ping_hint_object";
	/** answers with the hinted GameObject */
	public const string PONG_REPLY_HINT_OBJECT = "fte_pong_hint_object";

	public const string Hint_Tournament_Button = "fte_tag_tournament_button";
	public const string Hint_Arena_Button = "fte_tag_arena_button";
}
