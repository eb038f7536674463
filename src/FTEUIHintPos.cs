/**
 * Names of the UI objects that an FTE step asks for with "fte_ping_hint_object".
 */
public static class FTEUIHintPos
{
	public const string guildBase_building = "guildBase_building";
	public const string guildBase_menu_upgrade = "guildBase_menu_upgrade";
	public const string guildBase_menu_infor = "guildBase_menu_infor";
	public const string guildBase_menu_donate = "guildBase_menu_donate";
	public const string guildBase_donate_close = "guildBase_donate_close";
	public const string guildBase_upgrade_close = "guildBase_upgrade_close";
}
