/*
 * Shows the faction choice and turns a choice into a starting card for the description screen.
 * FactionView tags its two buttons with faction numbers 1 and 2. FactionSelect reads the number,
 * stores it on FTEProxy and the player info, looks up that faction's card through GDSProxy, and
 * sends the card as a DeckItemVO with "module_faction_desc".
 */
using System.Collections.Generic;
using PureMVC.Interfaces;
using UnityEngine;
using System.Collections;

public class FactionMediator : ModuleMediator
{
	public new const string NAME = "FactionMediator";
    /// <summary>
    /// Faction number, as a string, to card id; for example, faction 2 looks up card "63". A
    /// faction outside these keys makes the lookup throw.
    /// </summary>
    Dictionary<string, string> factionCardID = new Dictionary<string, string>() { { "1", "85" }, { "2", "63" } };

	public FactionMediator( FactionView view )
		: base( NAME, view )
	{
        view.factionClickHandler = FactionSelect;
	}
		
	override public void OnRegister()
	{
		base.OnRegister();
	}

	override public IList<string> ListNotificationInterests()
	{
		var list = base.ListNotificationInterests();
		list.Add( "module_faction" );
		return list;
	}

	override public string GetModuleName()
	{
		return "module_faction";
	}


	override public void OnModuleSwitchedIn()
	{
        MainContainer.SetBackground("Bg/bg_deck");
        MainContainer.HideSideBar(true);
	}


	override public void OnModuleSwitchedOut()
	{
	}


	override public void HandleNotification( INotification notification )
	{
		base.HandleNotification( notification );

		switch (notification.Name)
		{
			case "module_faction":
				Push();
                factionView.SetContent();

                FTEProxy fte = Facade.RetrieveProxy("FTEProxy") as FTEProxy;
                // Logs step "40" of stage "0", ahead of the "50" the description screen logs.
                fte.SendBiStepLog("0", "40");                
                break;
		}
	}

	public FactionView factionView{ get { return (ViewComponent as FactionView); } }

    private void FactionSelect(GameObject obj)
    {
        // Unboxes the int parameter that FactionView.Awake set on the button.
        int faction = (int)obj.GetComponent<UIEventListener>().parameter;

        FTEProxy.factionID = faction;
        MainContainer.GetPlayerInfo().clan = faction;


        GDSProxy gds_proxy = Facade.RetrieveProxy("gds_proxy") as GDSProxy;
        GDS_CardVO gds_card = gds_proxy.gds_GetCard(factionCardID[faction.ToString()]);
       
        DeckItemVO vo = new DeckItemVO();

        vo.ATK = gds_card.ATK;
        vo.baseId = gds_card.baseId;
        vo.clan = gds_card.Clan;
        vo.cost = gds_card.BPCOST;
        // Progress fields start fixed: 0 of 100 experience and no gold or gid. Level and evolve
        // level start at 1, with an evolve cap of 4.
        vo.EXP = 100;
        vo.exp = 0;
        vo.gid = 0;
        vo.gold = 0;
        vo.imgID = gds_card.imgID;
        vo.id = gds_card.ID;
        vo.skillId = gds_card.SkillID;
        vo.star = gds_card.Star;
        vo.name = gds_card.Name;
        vo.HP = gds_card.HP;
        vo.maxLevel = gds_card.MaxLevel;

        vo.level = 1;
        vo.evolveLevel = 1;
        vo.maxEvolveLevel = 4;

        SendNotification("module_faction_desc", vo);
    }
}
