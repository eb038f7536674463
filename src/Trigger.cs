/**
 * Notification names used by the arena screens.
 */
public static class Trigger
{
	/// <summary>
	/// Each value is a PureMVC notification name. A sender and its listener only meet when the
	/// strings match exactly, so any change here must be made wherever the literal is used.
	/// </summary>
	public const string ShowConfirmation = "showConfirmation";
	public const string SIDE_BAR_CLICK = "sideBarClick";
	/// <summary>
	/// UpgradeBackCommand sends this same string as a literal, so the two must stay equal.
	/// </summary>
	public const string PopMenuOptionGoHome = "menu_option_go_home";

	public const string MODULE_PVP = "module_pvp";
	public const string MODULE_BIG_ARENA = "module_big_arena";
	public const string MODULE_SELECT_PVP_MODE = "module_select_pvp_mode";
	public const string MODULE_USE_ITEM_PROMPT = "module_use_item_prompt";
	public const string GoToModuleRanking = "go_to_module_ranking";

	public const string PVP_BIG_ARENA_LOADED = "pvp_big_arena_loaded";
	public const string PVP_ARENA_RESULT_LOADED = "pvp_arena_result_loaded";
	public const string PVP_SMALL_ARENA_PRELOAD = "pvp_small_arena_preload";
	public const string PVP_LADDERLIST_LOADED = "pvp_arena_ranklist_loaded";

	public const string PopMenuOptionDummyRanklist = "menu_option_dummy_ranklist";
	public const string ResponseGetDummyRanklist = "response_get_dummy_ranklist";
	public const string ResponseGetBlacklist = "response_get_blacklist";
}
