/*
 * Maps notification names to the command types the facade creates and runs when those
 * notifications are sent. It must run before any of these names are raised, because a notification
 * with no registered command is not handled by any command. The registrations cover module
 * navigation and the module stack, sign-in and loading, error and warning responses, tracking,
 * payments, pause, menu options and the hotfix download.
 */
using UnityEngine;
using PureMVC.Patterns;
using PureMVC.Interfaces;

public class InitControllerCommand : SimpleCommand {
	public override void Execute(INotification notification) {
		base.Execute(notification);
		
		Facade.RegisterCommand("sideBarClick", typeof(SideBarClickCommand));
		// Two notification names share ModuleSwitchedCommad, so both trigger the same handling.
		Facade.RegisterCommand("moduleSwitched", typeof(ModuleSwitchedCommad));
		Facade.RegisterCommand("module_Toolbar_change", typeof(ModuleSwitchedCommad));
		
		Facade.RegisterCommand("signIn", typeof(SignInCommand));
		Facade.RegisterCommand("signInOk", typeof(SignInOkCommand));
		Facade.RegisterCommand("loadInfoOk", typeof(LoadInfoOkCommand));
		
		Facade.RegisterCommand("pushModuleStack", typeof(PushModuleStackCommand));
		Facade.RegisterCommand("popModuleStackIgnore", typeof(PopModuleIgnoreCommand));
		Facade.RegisterCommand("popModuleStack", typeof(PopModuleStackCommand));
		
		Facade.RegisterCommand("notification_update_bottom_module_state", typeof(UpdateBottomModuleStateCommand));
		
		// The body of clearModuleStack may be null or a bool saying whether to keep the current
		// module.
		Facade.RegisterCommand("clearModuleStack", typeof(ClearModuleStackCommand));
		
		Facade.RegisterCommand("userInfoUpdate", typeof(UserInfoUpdateCommand));
		
		Facade.RegisterCommand("paymentInit", typeof(PaymentInitCommand));
		
		Facade.RegisterCommand("game_will_restart", typeof(RestartCommand));
		Facade.RegisterCommand("SIGNIN_RESPONSE", typeof(SigninErrorCommand));
		
		// Fatal errors and dialog errors go to separate commands; both read the body as a BaseVO
		// and dereference it.
		Facade.RegisterCommand("result_error", typeof(ErrorCommand));
		Facade.RegisterCommand("result_error_pop", typeof(ErrorPopCommand));
		Facade.RegisterCommand("result_warning", typeof(WarningCommand));
		Facade.RegisterCommand("game_track", typeof(GameTrackCommand));
		Facade.RegisterCommand("module_buy_gems", typeof(BuyGemsCommand));
		
		Facade.RegisterCommand("app_pause", typeof(AppPauseCommand));
		
		Facade.RegisterCommand("menu_option_upgrade_back", typeof(UpgradeBackCommand));
		Facade.RegisterCommand("menu_option_deck_editor_sort", typeof(SortCardsCommand));
		
		Facade.RegisterCommand("open_moduld_with_parameter", typeof(OpenModuldWithParameterCommand));
		Facade.RegisterCommand("boss_fight_command", typeof(BossFightCommand));
		
		// An entry notification for one module is handled by the generic InitModuleCommand.
		Facade.RegisterCommand("guesscardsmediatorenter", typeof(InitModuleCommand));
        Facade.RegisterCommand("hotfix_download_config", typeof(Fenverix.HotFix.HotFixDownlaodCommand));

    }
}
