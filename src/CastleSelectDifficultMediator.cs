/*
 * Mediator for the difficulty selection module. It registers itself as its view's action handler,
 * fills the view from the select notification, and turns an "ac_difficulty" action into a
 * CastleSiegeProxy.getVSInfoNpc request. The request uses the castle id and defense item type held
 * by the view. The back notification asks the proxy for the castle status and passes
 * popAndEnterCastle as the callback.
 */
using UnityEngine;
using System.Collections.Generic;
using PureMVC.Interfaces;
using PrivetorLab.Core;

public class CastleSelectDifficultMediator : GameModuleMediator
{
    public new const string NAME = "CastleSelectDifficultMediator";

    static private Dictionary<string,int> fightWallCD = new Dictionary<string,int>();
    static private Dictionary<string,int> fightGateCD = new Dictionary<string,int>();

	public CastleSelectDifficultMediator (CastleSelectDifficultView view) : base (NAME, view)
    {
    }

    public override void OnRegister ()
    {
		base.OnRegister();
		// Makes the view's actions, such as "ac_difficulty", arrive at handleAction below.
		innerView.actionHandler = this;
	}

	public override string GetModuleName ()
	{
		return "module_castle_enter_select_difficulty";
	}
	public override void OnModuleSwitchedIn()
	{
        SoundHelper.PlayBG("MUS/Siege/CastleView/Combat", true, 1);
		MainContainer.SetOTABackground("bg_castle_enter_battle_npc", true);
		MainContainer._instance.background.gameObject.SetActive (true);
	}

	public  override void OnModuleSwitchedOut()
	{
		
	}

	public override IList<string> ListNotificationInterests()
    {
		IList<string> notifications = base.ListNotificationInterests();
		notifications.Add("module_castle_enter_select_difficulty");
		notifications.Add("module_castle_enter_select_difficulty_back");
		return notifications;
	}

	public override void HandleNotification (INotification notification)
	{
		base.HandleNotification(notification);
		switch (notification.Name) {
		case "module_castle_enter_select_difficulty":
			// The module is pushed only when its view is not already active, so a repeated
			// notification just refills the view.
			if (!innerView.gameObject.activeInHierarchy)
			{
				Push(false);
			}
			
			CastleInfoVO vo = notification.Body as CastleInfoVO;
            // The defense type arrives in the notification's Type string rather than in its body.
            string defenseType = (string)notification.Type;
			innerView.SetContent(vo,defenseType);
			break;
		case "module_castle_enter_select_difficulty_back":
			innerProxy.getEnterCastleStatus(GetCastleId(), innerProxy.popAndEnterCastle);
			break;
		default:
			break;
		}
	}
	public override void handleAction (string action, object data, object sender)
	{
		switch (action)
		{
		case "ac_difficulty":
			string difficult = (string)data;
			// The difficulty comes in as the action data string, and the defense type is sent as
			// its integer value in text.
			innerProxy.getVSInfoNpc(GetCastleId(),((int)GetDefenseItemType()).ToString(), difficult);
			break;
		default:
			break;
		}
	}
    public CastleSiegeProxy innerProxy
	{
		get{return (ApplicationFacade.Instance.RetrieveProxy("CastleSiegeProxy")) as CastleSiegeProxy;}
	}

	public CastleSelectDifficultView innerView
	{
		get{return ViewComponent as CastleSelectDifficultView;}
	}

	/// <summary>
	/// Without a view, the getters fall back to WALL, difficulty 0 and an empty castle id.
	/// </summary>
	public CastleDefenseItemView.DefenseItemType GetDefenseItemType()
	{
		if (innerView != null)
		{
			return innerView.GetDefenseItemType();
		}
		return CastleDefenseItemView.DefenseItemType.WALL;
	}

	public void SetDefenseItemType(CastleDefenseItemView.DefenseItemType type)
	{
		if (innerView != null)
		{
			innerView.SetDefenseItemType(type);
		}
	}
	public int GetDefenseItemTypeDifficulty()
	{    
		if (innerView != null)
		{
			return innerView.GetDefenseItemDifficulty();
		}
		return 0;
	}
    
	public string GetCastleId()
	{
		if (innerView != null)
		{
			return innerView.GetCastleId();
		}
		return string.Empty;
	}
}
