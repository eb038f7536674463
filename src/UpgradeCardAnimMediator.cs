/*
 * Runs the card-upgrade animation module. A module notification passes the card array to the view
 * and pushes the module; switching in hides the side bar, clears the background, pauses background
 * music and plays the evolve sound. Clicking the view pops the module, stops that sound and sends
 * the FTE close message, and switching out resumes the music.
 */
using System.Collections.Generic;
using UnityEngine;

public class UpgradeCardAnimMediator : ModuleMediator
{

	public const string NAME = "UpgradeCardAnimMediator";
    
	public UpgradeCardAnimMediator (UpgradeCardAnimView view) : base (NAME, view)
	{
		// Every click on the view is routed to onClose.
		view.clickHandler = onClose;  
	}

	public override void OnRegister ()
	{
		base.OnRegister ();
	}

	//  预留用来做消息交互
	public override IList<string> ListNotificationInterests ()
	{
		IList<string> interestList = base.ListNotificationInterests ();
		interestList.Add ("module_upgrade_card_anim");
		return interestList;
	}

	public override string GetModuleName ()
	{
		 	 // Matches the notification name added in ListNotificationInterests.
		 	 return "module_upgrade_card_anim";
	}

	public override void OnModuleSwitchedIn ()
	{	
		MainContainer.HideSideBar (true, null);
		MainContainer.SetBackground (string.Empty);
		
		SoundHelper.PauseBG ();
		SoundHelper.PlaySFX ("SFX/EvolveAnim",1);
	}

	public override void OnModuleSwitchedOut ()
	{

		SoundHelper.ContineBG ();
		
	}

	public override void HandleNotification ( PureMVC.Interfaces.INotification notification )
	{	  
		base.HandleNotification(notification);
		switch(notification.Name)
		{
			case "module_upgrade_card_anim" :
			{
				// The body is expected to be a DeckItemVO array with at least three entries, which
				// the view reads by index.
				DeckItemVO [] cardVO = notification.Body as DeckItemVO[];
				upgradeCardAnimView.SetContent(cardVO);
				Push(false);
			}
			break;
			
			default :
			break;
		}
	}
	
	public UpgradeCardAnimView upgradeCardAnimView 
	{
		get 
		{
            
			return ViewComponent as UpgradeCardAnimView;
		}
	}
	 
	public void onClose(GameObject obj)
	{
		// The evolve sound is stopped only here, so it plays until the view is clicked.
		Pop( true );
		SoundHelper.StopSFX ("SFX/EvolveAnim");
		
		SendNotification("fte_command_msg","fte_upgrade_anim_close");
	}
}
