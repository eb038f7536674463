/** Notification names of the equipment screens (module switches, FTE hints, dialogs). */
public static class NotiConst
{
	/// <summary>
	/// Same string as MessageConst.SHOW_CONFIRMATION, so both constants raise one notification.
	/// </summary>
	public const string SHOW_CONFIRMATION = "showConfirmation";
	public const string MODULE_SHOW_HELP = "module_feature_help";

	/// <summary>
	/// ModuleID reuses this and the sacrify and cleanup values as module names, so changing them
	/// here also renames those modules.
	/// </summary>
	public const string MODULE_EQUIPMENT = "module_equipment";
	public const string MODULE_EQUIPMENT_FIT = "module_equipment_fit";
	public const string MODULE_EQUIPMENT_SACRIFY = "module_equipment_sacrify";
	public const string MODULE_EQUPMENT_CLEANUP = "module_equpment_cleanup";
	public const string MODULE_EQUPMENT_CLEANUP_SHOW = "module_equpment_cleanup_show";
	public const string MODULE_EQUPMENT_CLEANUP_CLOSE = "module_equpment_cleanup_close";
	public const string OPTION_SORT_EQUIPMENT = "option_sort_equipment";
	public const string OPTION_HELP_EQUIP = "option_help_equip";

	// asked from the fit screen: fetch the fitted equipment first, then switch (sideBarClick) to the module
	public const string MODULE_EQUPMENT_UPGRADE_FROM_FIT = "module_equpment_upgrade_from_fit";
	public const string MODULE_EQUPMENT_RESOLVE_FROM_FIT = "module_equpment_resolve_from_fit";
	public const string MODULE_CLASS_FROM_EQUIPMENT_FIT = "module_class_from_equipment_fit";
	/// <summary>
	/// ModuleID.HOME_FROM_EQUIPMENT_FIT is this same value.
	/// </summary>
	public const string MODULE_HOME_FROM_EQUIPMENT_FIT = "module_home_from_equipment_fit";
	public const string MODULE_GACHA_IN_EQUIP = "module_gacha_in_equip";

	// modules switched to after the fetch
	public const string MODULE_REPLY_EQUIPMENT_UPGRADE = "module_equipment_upgrade";
	public const string MODULE_REPLY_EQUIPMENT_RESOLVE = "module_equipment_resolve";
	/// <summary>
	/// The value is "module_class_view", which equals ModuleID.CLASS_VIEW and not
	/// ModuleID.SWITCH_CLASS, despite this constant's name.
	/// </summary>
	public const string MODULE_SWITCH_CLASS_CMD = "module_class_view";
	/// <summary>
	/// Same string as ModuleID.GACHA, which is written as a separate literal, so a change to one
	/// must be made to the other.
	/// </summary>
	public const string MODULE_GACHA = "module_gacha";
	/// <summary>
	/// The value is "module_home", so a cancel sends the home module's notification.
	/// </summary>
	public const string SIDEBAR_CANCEL = "module_home";

	// FTE (first time experience) guide
	public const string FTE_COMMAND_MSG = "fte_command_msg";
	public const string FTE_COMMAND_EQUIPMENT = "fte_command_equipment";
	public const string FTE_PING_HINT_OBJECT = "fte_ping_hint_object";
	public const string FTE_PING_DRAG_OBJECT = "fte_ping_drag_object";
	public const string FTE_PONG_HINT_OBJECT = "fte_pong_hint_object";
	public const string FTE_PONG_HINT_OBJECT_DRAG = "fte_pong_hint_object_drag";
	public const string FTE_FINISH_DRAGING = "fte_finish_draging";
	public const string FTE_EQUIPMENT_ITEM = "fte_hint_equipment_item";
	public const string FTE_FIT_PREVIEW = "fte_hint_fit_preview";
	public const string FTE_EQ_CLOSE_PREVIEW = "fte_eq_close_preview";
}
