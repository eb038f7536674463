/** Module names (ModuleMediator.GetModuleName) used by the equipment screens. */
public static class ModuleID
{
	public const string EQUIP_MAIN = NotiConst.MODULE_EQUIPMENT;
	/// <summary>
	/// EQUIPMENTCLEANUP and EQUIPMENT_CLEANUP hold the same string, so either name matches the same
	/// module.
	/// </summary>
	public const string EQUIPMENTCLEANUP = NotiConst.MODULE_EQUPMENT_CLEANUP;
	public const string EQUIPMENT_CLEANUP = NotiConst.MODULE_EQUPMENT_CLEANUP;
	public const string EQUIPMENT_SACRIFY = NotiConst.MODULE_EQUIPMENT_SACRIFY;
	/// <summary>
	/// Literals here: CLASS_VIEW equals NotiConst.MODULE_SWITCH_CLASS_CMD's string, and GACHA
	/// equals NotiConst.MODULE_GACHA's.
	/// </summary>
	public const string CLASS_VIEW = "module_class_view";
	public const string SWITCH_CLASS = "module_switch_class";
	public const string GACHA = "module_gacha";
	public const string HOME_FROM_EQUIPMENT_FIT = NotiConst.MODULE_HOME_FROM_EQUIPMENT_FIT;
}
