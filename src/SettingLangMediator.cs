/*
 * Language settings flow. module_setting_lang copies the player's current language into mSelected,
 * pushes the module and checks the matching option. Each choose action from the view replaces
 * mSelected. menu_option_save_lang then either closes the module or stores the new language and
 * requests a restart.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using PureMVC.Interfaces;

public class SettingConstants{
	public const string AC_CHOOSE_LANG = "ac_choose_lang";
}

public class SettingLangMediator:GameModuleMediator
{
	new public const string NAME = "SettingLangMediator";
	
	public SettingLangView innerView;
	private string mSelected;
	
	public SettingLangMediator (SettingLangView view):base(NAME,view)
	{
		innerView = view;
	}
	
	/// <summary>
	/// The handler is set on register so choose actions from the view reach this mediator.
	/// </summary>
	public override void OnRegister() {
		base.OnRegister();
		innerView.actionHandler = this;
	}

	public override string GetModuleName ()
	{
		return "module_setting_lang";
	}
	
	public override IList<string> ListNotificationInterests(){
		var ret = base.ListNotificationInterests();
		
		ret.Add("module_setting_lang");
		ret.Add("menu_option_save_lang");
		
		return ret;
	}
	
	public override void HandleNotification (INotification notification)
	{
		base.HandleNotification (notification);
		switch(notification.Name){
		case "module_setting_lang":
			mSelected = playerProxy.Lang;
			Push();
			innerView.SetContent(mSelected);
			break;
		case "menu_option_save_lang":
			OnSaveLang();
			break;
		}
	}
	
	private void OnSaveLang(){
		// Saving an unchanged language only pops. Otherwise the switch flag is set before Lang
		// changes, and the restart notification carries the localized save tip.
		if (mSelected==playerProxy.Lang){
			Pop(true);
		}else{
			playerProxy.switchAppLang = true;
			playerProxy.Lang = mSelected;
		SendNotification("restart_game",DataStr.getLocalString("setting.tip.saveLanguage"));
		}
	}
	
	public override void handleAction(string action, object data,object sender){
		switch(action){
		case SettingConstants.AC_CHOOSE_LANG:
			mSelected = (string)data;
			break;
		}
	}
}
