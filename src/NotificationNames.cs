/**
 * Names of the notifications sent through the facade (each value is the notification's name string).
 */
public static class NotificationNames
{
	/// <summary>
	/// Each constant's name equals its value, so a sender may use either the constant or the
	/// literal string.
	/// </summary>
	public const string fte_command_msg = "fte_command_msg";
	public const string fte_ping_hint_object = "fte_ping_hint_object";
	/// <summary>
	/// Same value as NotificationConstants.GAME_TICK; both constants name one notification.
	/// </summary>
	public const string game_tick = "game_tick";
	public const string showSideToolBar = "showSideToolBar";
	public const string module_feature_help = "module_feature_help";
	public const string module_gvgBase = "module_gvgBase";
	public const string module_gvgBaseUpgrade = "module_gvgBaseUpgrade";
	public const string module_gvgBuildingInfo = "module_gvgBuildingInfo";
	public const string module_gvgDonate = "module_gvgDonate";
	/// <summary>
	/// The module_ and notification_ names of the same feature are different strings, so a listener
	/// of one does not receive the other.
	/// </summary>
	public const string notification_gvgDonate = "notification_gvgDonate";
	public const string module_gvgSelectTime = "module_gvgSelectTime";
	public const string notification_gvgSelectTime = "notification_gvgSelectTime";
	public const string module_gvg_buildadjust = "module_gvg_buildadjust";
	public const string module_gvg_editmembers = "module_gvg_editmembers";
	public const string module_gvg_base_move = "module_gvg_base_move";
	public const string module_gvg_base_savemove = "module_gvg_base_savemove";
	public const string module_gvg_base_cancelmove = "module_gvg_base_cancelmove";
	/// <summary>
	/// Show and hide are two separate names, so a listener must list both.
	/// </summary>
	public const string module_gvg_base_show_indicator = "module_gvg_base_show_indicator";
	public const string module_gvg_base_hide_indicator = "module_gvg_base_hide_indicator";
}
