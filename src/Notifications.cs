/// <summary>
/// Names of facade notifications, the same strings their listeners and the other senders use.
/// </summary>
public static class Notifications
{
	// commands
	public const string COMMAND_SHOW_CARD_BROWSER = "showCardBrowser";
	public const string COMMAND_SIGN_IN_COMPLETE = "signInOk";
	public const string GAME_WILL_RESTART = "game_will_restart";

	// modules
	public const string MODULE_GACHA_ANI = "module_gacha_ani";
	public const string MODULE_LEVEL_UP_ANIM = "module_level_up_anim";
	public const string MODULE_SETTING_KAIAM_LOGIN_COMPLETE = "Setting_PrivetorID_Login_Complete";
	public const string MODULE_SETTING_KAIAM_SIGNUP_COMPLETE = "Setting_PrivetorID_SignUp_Complete";

	// notifications
	public const string NOTIFY_POP_MODULE_STACK = "popModuleStack";
	public const string NOTIFY_PRIVETOR_ID_RELOGIN = "notify_privetor_id_relogin";
	public const string NOTIFY_SET_SIDE_BAR_RING = "set_side_bar_ring";
	public const string NOTIFY_SHOW_CONFIRMATION = "showConfirmation";

	// box gacha
	public const string SHOW_BOXGACHA_DIALOG = "show_boxgacha_dialog";
	/** also the tag of the box gacha's side bar button */
	public const string RESET_BOXGACHA = "resetBoxGacha";
}
