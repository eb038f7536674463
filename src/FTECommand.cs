/** Names of first-time-experience commands ("fte_command_msg" bodies) and hint objects ("fte_ping_hint_object" bodies). */
public static class FTECommand
{
	/// <summary>
	/// The first is a command body; the second is a hint object name.
	/// </summary>
	public const string FTE_COMMAND_VIP_START = "fte_command_vip_start";
	public const string FTE_VIP_INTRO = "fte_vip_intro";
}
