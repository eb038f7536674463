/*
 * Mediates the equipment resolve screen through PureMVC notifications. Entering the module asks
 * EquipmentProxy for the player's equipment, passing a reply name. The reply shows the view, fills
 * it and pushes the module if it is not already on top. Resolve requests go to the proxy, and
 * resolve replies go to the view. While the module is active, tutorial ping notifications are
 * answered with view objects. innerView creates the view from its prefab on first access.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using PureMVC.Interfaces;
using UnityEngine;

public class EquipmentResolveMediator : GameModuleMediator
{
	public const string NAME = "equipment_resolve_mediator";
	
	UnityEngine.Object ViewPrefab;

	public EquipmentResolveMediator(EquipmentResolveView view) : base(NAME, view) 
	{
	}
	
	public override string GetModuleName()
	{
		return "module_equipment_resolve";
	}
	
	public override IList<string> ListNotificationInterests ()
	{
		IList<string> list = base.ListNotificationInterests ();
		// Each name registered here must match a case in HandleNotification.
		list.Add ("module_equipment_resolve");
		list.Add ("notification_equipment_resolve");
		list.Add ("notification_equipment_resolve_reply");
		list.Add ("menu_option_equipment_sort");
		list.Add ("fte_ping_drag_object");
		list.Add ("fte_ping_hint_object");
		list.Add("notification_fte_equipment_close_resolve_result");
		list.Add ("notification_enter_equipment_resolve_reply");
		return list;
	}
	
	public override void HandleNotification (INotification notification)
	{
		base.HandleNotification (notification);
		switch(notification.Name)
		{
			case "module_equipment_resolve":
				EquipmentProxy equipment_pr1 = ApplicationFacade.Instance.RetrieveProxy("EquipmentProxy") as EquipmentProxy;
				// Passes the reply name that the case below handles.
				equipment_pr1.RequestPlayersEquipments("notification_enter_equipment_resolve_reply");
				break;
			case "notification_enter_equipment_resolve_reply":
	        {
				if (innerView != null)
				{
					EquipmentProxy ep = ApplicationFacade.Instance.RetrieveProxy("EquipmentProxy") as EquipmentProxy;
					innerView.gameObject.SetActive(true);
					innerView.SetContent(ep.PlayersEquipments);
					// tracker to mark the first boot module is equipment resolve!
					ModuleStackProxy stackProxy = ApplicationFacade.Instance.RetrieveProxy("ModuleStackProxy") as ModuleStackProxy;
					string topModule = stackProxy.PeekModule();
					// Pushes only when this module is not already on top, so repeated replies do
					// not stack it twice.
					if (topModule != GetModuleName())
					{
						Push(false);
					}
				}
	            break;
	        }
			case "notification_equipment_resolve":
			{
				// 重铸
				int[] cards = notification.Body as int[];
				EquipmentProxy equip_prxoy = ApplicationFacade.Instance.RetrieveProxy("EquipmentProxy") as EquipmentProxy;
				equip_prxoy.RequestResolve(cards);
				break;
			}
			case "notification_equipment_resolve_reply":
			{
				// 重铸返回
				PlayersEquipmentsVO vo = notification.Body as PlayersEquipmentsVO;
				innerView.OnResolved(vo);
				break;
			}
			case "menu_option_equipment_sort":
			{
				if (isActive)
				{
					innerView.ToggleSort();
				}
				break;
			}
			case "fte_ping_hint_object":
			{
				if (isActive)
				{
					PingHintObject(notification.Body as string);	
				}
				break;
			}
			case "fte_ping_drag_object":
			{
				if (isActive)
				{
					if ((notification.Body as string) == "fte_hint_equipment_item")
					{
						// Points the tutorial at slot 0 of the first candidate page. That page
						// must already have been created by the pager.
						SendNotification("fte_pong_hint_object_drag", innerView.CandidatesPages.pageList[0].GetSlot(0).gameObject);
					}              
				}
				break;
			}   
			case "notification_fte_equipment_close_resolve_result":
				if(isActive)
				{
					innerView.OnResultPageClicked();
				}
				break;
		}
	}
	
	private void PingHintObject(string hintStr)
	{
		// Any other hint string sends no reply.
		if (hintStr == "fte_hint_materialA")
		{
			SendNotification("fte_pong_hint_object", innerView.RawMaterialA);
		}
		else if (hintStr == "fte_hint_materialB")
		{
			SendNotification("fte_pong_hint_object", innerView.RawMaterialB);
		}
		else if (hintStr == "fte_hint_resolveButton")
		{
			SendNotification("fte_pong_hint_object", innerView.bt_resolve.gameObject);		
		}
	}
	
	public override void OnModuleSwitchedIn()
	{
	    // With no view yet, the module notification loads the data, and innerView creates the view
	    // once the reply arrives.
	    if(ViewComponent == null)
	    {
	    	ApplicationFacade.Instance.SendNotification ("module_equipment_resolve");
	    }else
	    {
	        base.OnModuleSwitchedIn();
	    }
	}
	
	public override void OnModuleSwitchedOut()
	{
		OnClose();
	}
	
	public override void handleAction(string action, object data, object sender)
	{
		switch (action)
		{
			default:
				break;
		}
	}
	
	/// <summary>
	/// Any read, including from the notification cases, creates the view if it is missing. Each
	/// creation also shows the screen mask.
	/// </summary>
	public EquipmentResolveView innerView
	{
		get 
		{
	        if(ViewComponent == null)
	        {
	            if(ViewPrefab == null)
	                ViewPrefab = Resources.Load("Prefabs/Equipment/EquipResolve");
	            GameObject g = UnityEngine.Object.Instantiate(ViewPrefab) as GameObject;
	            // Keeps the prefab's depth while x and y are reset to the panel centre.
	            float orgZPos = g.transform.localPosition.z;
	            g.transform.parent = MainContainer._instance.RootPanel.gameObject.transform;
	            g.transform.localPosition = new Vector3(0,0,orgZPos); // 保证底框在中间
	            g.transform.localScale = new Vector3(1,1,1);
		        EquipmentResolveView view = g.GetComponent<EquipmentResolveView>();
				ViewComponent = view;
				
				// 设置遮罩不可点击
				MainContainer.ShowScreenMask(false, false, false, null, null, 0.6f);
	        }
	        
	        return ViewComponent as EquipmentResolveView;
	    }
	}
	
	public void OnClose()
	{
	}
}
