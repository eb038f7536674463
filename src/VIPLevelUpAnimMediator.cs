/*
 * Shows the VIP level-up animation as a pushed module. "notification_vip_level_up_stat" stores
 * whether showing is allowed. A later "module_vip_level_up_anim" pushes the module only when that
 * flag is set, FTE stage 0 is complete and no FTE stage is running. The view's wing textures are
 * loaded on switch-in and released on switch-out. A click on the view pops the module.
 */
using UnityEngine;
using System.Collections;
using PureMVC.Interfaces;
using System.Collections.Generic;

public class VIPLevelUpAnimMediator : ModuleMediator
{
	public new const string NAME = "VIPLevelUpAnimMediator";
	
	private bool canShow = false;
	
	public VIPLevelUpAnimMediator(VIPLevelUpAnimView view) : base (NAME, view)
	{
		view.onClickHandler = onClose;
	}
	
	public override void OnRegister()
	{
		base.OnRegister();
	}
	
	public override IList<string> ListNotificationInterests()
	{
		IList<string> ret = base.ListNotificationInterests ();
		ret.Add("module_vip_level_up_anim");
		ret.Add("notification_vip_level_up_stat");
		return ret;
	}
	
	public override string GetModuleName ()
	{
		return "module_vip_level_up_anim";
	}
	
	public override void OnModuleSwitchedIn()
	{
		TextureHelper.SetTexture(vipLevelUpAnimView.LeftWing, TextureManager.Instance.GetLevelUpWing());
		TextureHelper.SetTexture(vipLevelUpAnimView.RightWing, TextureManager.Instance.GetLevelUpWing());
		vipLevelUpAnimView.SetContent();
	}

	public override void OnModuleSwitchedOut()
	{
		TextureHelper.UnloadTexture(vipLevelUpAnimView.LeftWing);
		TextureHelper.UnloadTexture(vipLevelUpAnimView.RightWing);
	}
	
	public override void HandleNotification(INotification notification)
	{
		base.HandleNotification (notification);
		switch(notification.Name)
		{
			case "module_vip_level_up_anim":{
				if(canShow && FTEProxy.IsStageComplete(0) 
				   && !FTEProxy.IsInFTEStage())
				{
					// If the VIP module is on top of the stack, it is flagged to refresh. The
					// player proxy is then told the level-up was handled, and
					// "notification_vip_level_up" is sent with false.
					ModuleStackProxy msp = ApplicationFacade.Instance.RetrieveProxy("ModuleStackProxy") as ModuleStackProxy;
					string moduleName = msp.PeekModule();
					if(moduleName == "module_vip")
					{
						VIPMediator.needRefresh = true;
					}
					Push(true);
					SoundHelper.PlaySFX("SFX/LevelUp");
	            	PlayerInfoProxy.Instance().VIPLevelUpOK();
					SendNotification("notification_vip_level_up", false);
				}
				break;
			}
			case "notification_vip_level_up_stat":{
				// The body must be a bool; the cast throws otherwise.
				canShow = (bool) notification.Body;
				break;
			}
		}
	}
	
	public VIPLevelUpAnimView vipLevelUpAnimView {
		get
		{
			return ViewComponent as VIPLevelUpAnimView;
		}
	}
	
	public void onClose(GameObject obj)
	{
		Pop ();
		MainContainer.DisableTouchForAWhile(0.5f);
	}
}
