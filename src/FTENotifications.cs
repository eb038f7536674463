/**
 * Bodies of the "fte_command_msg" notification (first-time-experience steps) and the FTE answer notifications.
 */
public static class FTENotifications
{
	public const string fte_pong_hint_object = "fte_pong_hint_object";
	public const string fte_pong_hint_no_change_pos = "fte_pong_hint_no_change_pos";
	public const string fte_command_gvgBase = "fte_command_gvgBase";
	public const string fte_command_gvgBaseInfo_leader = "fte_command_gvgBaseInfo_leader";
	public const string fte_command_gvgBaseUpgrade = "fte_command_gvgBaseUpgrade";
	public const string fte_gvg_base_move = "fte_gvg_base_move";
}
