using UnityEngine;
using System.Collections;
using PureMVC.Patterns;
using PureMVC.Interfaces;
using System.Collections.Generic;

public class InboxButtonMediator : Mediator
{
	public const string NAME = "InboxButtonMediator";

	public InboxButtonMediator(InboxButtonResponsor view) : base(NAME, view)
	{
    }
	
	public override void OnRegister()
	{		
		base.OnRegister();
	}
	
	public override IList<string> ListNotificationInterests()
	{
		IList<string> list = base.ListNotificationInterests();
		
		list.Add("command_update_inbox_unread");
        list.Add("userInfoUpdate");
		return list;
	}

	public override void HandleNotification (PureMVC.Interfaces.INotification notification)
	{
		base.HandleNotification(notification);
		
		switch (notification.Name) 
		{

        case "userInfoUpdate":
               PlayerInfo pInfo = notification.Body as PlayerInfo;
               InboxButtonView.TipsView.SetContent(pInfo);
            break;
			
		case "command_update_inbox_unread":
			int unread = (int)notification.Body;
			InboxButtonView.TipsView.updateNumber(unread);
			break;
		}
	}

	public InboxButtonResponsor InboxButtonView{
		get{
			return ViewComponent as InboxButtonResponsor;
		}
	}
}
