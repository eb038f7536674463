/*
 * Connects the VipSummonDial view to notifications. The module notification pushes the module and
 * calls ShowIn, the stop-roll notification passes the summon result to SetContent, and the retry
 * update goes to setRetryContent. The view's roll event asks VIPProxy for the summon. The view's
 * return event pops the module and blocks touches for half a second.
 */
using System;

using System.Collections.Generic;

 public class VipSummonDialMediator:ModuleMediator
{
	public const string NAME="VipSummonDialMediator";
	public const string STOP_ROLL = "vipsummondial_mediator_stop_roll";

	public VipSummonDialMediator (VipSummonDial view) : base (NAME, view)
	{
		// Subscribed once when the mediator is built; the handlers stay attached to this view.
		view.onClick += OnClick;
		view.OnRollEvent += SummonRoll;
	}

	public VipSummonDial getSummonDialView {
		get{ return ViewComponent as VipSummonDial;}
	}

	public override IList<string> ListNotificationInterests ()
	{
		IList<string> notifications = base.ListNotificationInterests ();
		notifications.Add ("module_vip_summon_dial");
		notifications.Add ("notification_vip_gacha_retry_update");
		notifications.Add (STOP_ROLL);
		return notifications;
	}

	public override string GetModuleName ()
	{
		return "module_vip_summon_dial";
	}

	public override void OnModuleSwitchedIn(){
		MainContainer.HideSideBar (true);
		// The glow loop restarts only if no roll is in progress (see CanReturnBack).
		getSummonDialView.restartCardGlowLoop();
	}
	public override void OnModuleSwitchedOut(){		

	}

	public void OnClick ()
	{
		Pop(true);
		MainContainer.DisableTouchForAWhile (0.5f);
	}

	public override void HandleNotification (PureMVC.Interfaces.INotification notification)
	{
		base.HandleNotification (notification);
		switch (notification.Name) {
		case "module_vip_summon_dial":
			Push (false);
			getSummonDialView.ShowIn (notification.Body as VipSummonDialVO);
			break;
		case "notification_vip_gacha_retry_update":
			VIPGachaResultVO vo = notification.Body as VIPGachaResultVO;
			getSummonDialView.setRetryContent (vo);
			break;

		case STOP_ROLL:
			// The body is cast to VIPGachaResultVO inside SetContent.
			getSummonDialView.SetContent (notification.Body);
			break;
		}
	}

	private void SummonRoll (object sender, EventArgs args)
	{
		(ProxyManager.GetProxy<VIPProxy> ("VIPProxy")).VipSummon ();
	}

}
