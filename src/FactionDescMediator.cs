/*
 * Shows the recruit card and faction explanation in FTE stage "0" and switches the side toolbar
 * between the "stage1" and "stage2" tag groups. "module_faction_desc" pushes the module, fills the
 * view and shows stage1. The view calls nextStageClick when its card slide ends, and that sends
 * "menu_option_faction_details" to swap to stage2. "menu_option_faction_confirm" grays stage2 and
 * sends FTE command messages. It then either leaves FTE stage "0" or reloads home info, depending
 * on the stored FTEStatus, and always requests the item manifest.
 */
using System.Collections;
using System.Collections.Generic;
using PureMVC.Interfaces;
using UnityEngine;

public class FactionDescMediator : GameModuleMediator
{

	public new const string NAME = "FactionDescMediator";
	private DeckItemVO data_;

    /// <summary>
    /// Static flag, true when the last confirm saw a nonzero FTEStatus and false otherwise.
    /// </summary>
    public static bool bfinishefte = false;

	public FactionDescMediator( FactionDescView view )
		: base( NAME, view )
	{
        // The view calls this when its card finishes sliding right, which moves the toolbar to
        // stage2.
        view.nextStageClick = NextStage;
	}
		
	override public void OnRegister()
	{
		base.OnRegister();
	}

	override public IList<string> ListNotificationInterests()
	{
		var list = base.ListNotificationInterests();
		list.Add( "module_faction_desc" );
        list.Add("menu_option_faction_confirm");
        list.Add("menu_option_faction_details");
		return list;
	}

	override public string GetModuleName()
	{
		return "module_faction_desc";
	}


	override public void OnModuleSwitchedIn()
	{
        MainContainer.SetBackground("Bg/bg_deck");
	}


	override public void OnModuleSwitchedOut()
	{
	}


	override public void HandleNotification( INotification notification )
	{
		base.HandleNotification( notification );

		switch (notification.Name)
		{
			case "module_faction_desc":
                
				data_ = notification.Body as DeckItemVO;	 
				Push();

                factionDescView.SetContentRecuit(data_);

                SendNotification("showSideToolBarByTag", "stage1");
                SendNotification("hideSideToolBarByTag", "stage2");

                FTEProxy fte = Facade.RetrieveProxy("FTEProxy") as FTEProxy;
                // Logs step "50" of stage "0", following the "40" that FactionMediator logs.
                fte.SendBiStepLog("0", "50");                

				break;
            case "menu_option_faction_details":
                SendNotification("showSideToolBarByTag", "stage2");
                SendNotification("hideSideToolBarByTag", "stage1");
                break;
            case "menu_option_faction_confirm":
                SideButtonGrayVO vo = new SideButtonGrayVO("stage2", true);
                ApplicationFacade applicationFacade = ApplicationFacade.Instance;
                applicationFacade.SendNotification("set_side_bar_gray", vo);
                SendNotification("fte_command_msg", "fte_command_signin_ok");
                SendNotification("fte_command_msg", "fte_command_finish_stage0");

                PlayerPrefsProxy playerprefs = ApplicationFacade.Instance.RetrieveProxy("PlayerPrefsProxy") as PlayerPrefsProxy;
                // A nonzero FTEStatus leaves FTE stage "0". A zero status instead reloads home
                // info.
                if (playerprefs.FTEStatus != 0)
                {
                    FTEProxy fte_1 = Facade.RetrieveProxy("FTEProxy") as FTEProxy;
                    fte_1.LeaveFTEStage("0");

                    bfinishefte = true;
                }
                else
                {
                    HomeProxy proxy = Facade.RetrieveProxy("HomeProxy") as HomeProxy;
                    proxy.loadInfo(false);

                    bfinishefte = false;
                }
                
                ItemProxy itemdata = Facade.RetrieveProxy("ItemProxy") as ItemProxy;
                // Requested in both branches, after the flag is set.
                itemdata.GetItemsManifest(ApplicationVO.uid, ApplicationVO.world);
            
                break;
		}
	}

    /// <summary>
    /// The clicked object is ignored; it only triggers the details notification.
    /// </summary>
    public void NextStage(GameObject obj)
    {
        SendNotification("menu_option_faction_details");
    }

	public FactionDescView factionDescView { get { return (ViewComponent as FactionDescView); } }
}
