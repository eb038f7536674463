/*
 * Mediator for the gacha animation module. A notification carrying a card id string pushes the
 * module and shows that card, and the view's click event pops it again. Switching the module in
 * hides the side bar.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using PureMVC.Interfaces;
using PrideRo;
using DG.Tweening;

public class GachaAniMediator : ModuleMediator 
{
	public new const string NAME = "GachaAniMediator";
	
	public GachaAniMediator( GachaAniView view )
		: base( NAME, view )
    {
		// Subscribing in the constructor ties onClose to the view before any notification arrives.
		view.clickHandler += onClose;
    }
	
	
	public override void OnRegister()
	{
		base.OnRegister();
	}
	
	
	public override IList<string> ListNotificationInterests()
	{
		IList<string> interests = base.ListNotificationInterests();
		
		interests.Add(Notifications.MODULE_GACHA_ANI);
		
		return interests;
	}

	
	public override string GetModuleName()
	{
		return "module_gacha_ani";
	}
	
	public override void OnModuleSwitchedIn()
	{
		MainContainer.HideSideBar();
	}
	
	public override void OnModuleSwitchedOut()
	{
	}
	
	public override void HandleNotification(INotification notification)
	{
		base.HandleNotification(notification);	

		switch(notification.Name)
		{
			case Notifications.MODULE_GACHA_ANI:{

				string cardId = notification.Body as string;
				Push(false);
				gachaAniView.SetContent(cardId);			
			}break;
		}
	}
	
	public GachaAniView gachaAniView
	{
		get
		{
			return ViewComponent as GachaAniView;
		}
	}
	
	public void onClose(object target, System.EventArgs args)
	{		
		Pop(true);	
	}
}
