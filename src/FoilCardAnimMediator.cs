/*
 * Runs the foil-card animation module. A module notification passes the card array to the view and
 * pushes the module; switching in hides the side bar, clears the background, pauses background
 * music and plays the awakening sound. Clicking the view pops the module, stops that sound and
 * sends an FTE close message, and switching out resumes the music.
 */
using System.Collections.Generic;
using UnityEngine;

public class FoilCardAnimMediator : ModuleMediator
{

	public const string NAME = "FoilCardAnimMediator";
    
	public FoilCardAnimMediator (FoilCardAnimView view) : base (NAME, view)
	{
		// Wires the view's click to onClose, so any click on the view closes the module.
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
		interestList.Add ("module_foil_card_anim");
		return interestList;
	}

	public override string GetModuleName ()
	{
		 	 // Same string as the notification it listens to.
		 	 return "module_foil_card_anim";
	}

	public override void OnModuleSwitchedIn ()
	{	
		MainContainer.HideSideBar (true, null);
		MainContainer.SetBackground (string.Empty);
		
		SoundHelper.PauseBG ();
		SoundHelper.PlaySFX ("SFX/CardAwakening",1);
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
			case "module_foil_card_anim" :
			{
				// The body is expected to be a DeckItemVO array; the view reads entries 0 to 2 of
				// it.
				DeckItemVO [] cardVO = notification.Body as DeckItemVO[];
				upgradeCardAnimView.SetContent(cardVO);
				Push(false);
			}
			break;
			
			default :
			break;
		}
	}
	
	public FoilCardAnimView upgradeCardAnimView 
	{
		get 
		{
            
			return ViewComponent as FoilCardAnimView;
		}
	}
	 
	public void onClose(GameObject obj)
	{
		// Pops before stopping the sound and sending the FTE message; the message is the one
		// UpgradeCardAnimMediator also sends.
		Pop( true );
		SoundHelper.StopSFX ("SFX/CardAwakening");
		
		SendNotification("fte_command_msg","fte_upgrade_anim_close");
	}
}
