/*
 * PureMVC mediator for the login reward module. Notifications carrying reward data fill the
 * LoginRewardView and push the module onto the module stack. The constructor makes this mediator
 * the view's action handler, so close and collect clicks come back through handleAction. Close
 * releases a pooled card asset, pops the module and requests an interstitial ad. Collect asks
 * ApplicationProxy to send the collect request.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LoginRewardMediator : GameModuleMediator
{
	public const string NAME = "LoginRewardMediator";
	public const string SHOW_REWARD_DETAIL = "show_reward_detail";

	private LoginRewardView loginRewardView =null;

	/// <summary>
	/// Picks the close path in handleAction; switching the module out resets it to false.
	/// </summary>
	private bool isDailyShow = false;

	public LoginRewardMediator(LoginRewardView view):base(NAME,view)
	{
		view.actionHandler = this;
		this.loginRewardView = view;
	}

	override public string GetModuleName()
	{
		return "module_login_reward";
	}

	override public IList<string> ListNotificationInterests(){

		IList<string> noteList = base.ListNotificationInterests ();
		noteList.Add ("login_reward_loaded");
		noteList.Add ("show_login_rewards");
		noteList.Add ("manul_show_login_reward");
		noteList.Add (SHOW_REWARD_DETAIL);
		return noteList;


	}

	public override void HandleNotification (PureMVC.Interfaces.INotification notification)
	{
		base.HandleNotification (notification);

		switch (notification.Name) {

		case "show_login_rewards":
			RewardInterVO vo = notification.Body as RewardInterVO;
			// Reward data is shown only when HasCollectReward is true; otherwise the notification
			// is ignored.
			if(vo != null && vo.HasCollectReward())
			{
				loginRewardView.SetContent(vo);
				Push(false);
			}

			break;
		// The manual path shows the reward without the HasCollectReward check.
		case "manul_show_login_reward":
			NewLoginRewardVO newVO = notification.Body as NewLoginRewardVO;
			if(newVO != null)
			{
				loginRewardView.SetContent(newVO.newLoginReward);
				Push(false);
			}
			break;


		case SHOW_REWARD_DETAIL:
			// Forwards only the secretReward part of the body to the detail panel.
			loginRewardView.ShowRewardDetial((notification.Body as LoginRewardDetialVO).secretReward);
			break;
			
		}

	}


	

	override public void OnModuleSwitchedIn()
	{
		loginRewardView.ShowView (true);
		MainContainer.HideSideBar (true, null);
		MainContainer.SetBackground("Bg/bg_deck");
	}

	override public void OnModuleSwitchedOut()
	{
		base.OnModuleSwitchedOut ();
		loginRewardView.ShowView (false);
		isDailyShow = false;
	}
	
	
	public override void handleAction(string action, object data, object sender)
	{
		switch(action)
		{
		case LoginRewardView.AC_CLOSE:
			AssetPool.Instance.Release(AssetPoolId.CARD_126);
			// When set, close pops without the flag passed to the other branch and sends the view
			// home.
			if (isDailyShow)
			{
				Pop(false);
				SendNotification("menu_option_go_home");
			}
			else
			{
				Pop(true);
			}
			// Both ad notifications are sent on every close, whichever branch ran.
			SendNotification("notification_interstitial_ads_type", INTERSTITIALADS_TRIGGERTYPE.First_Load);
			SendNotification("notification_get_interstitial_ads");
			break;
		case LoginRewardView.AC_COLLECT_REWARD:
			var proxy		= Facade.RetrieveProxy("ApplicationProxy") as ApplicationProxy;
			proxy.SendCollectLoginReward();
			break;
		default:
			break;
		} 	
	}
}
