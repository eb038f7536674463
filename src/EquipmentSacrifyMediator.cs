/*
 * Mediator for the sacrify module. The open notification pushes the module if it is not active,
 * then fills EquipmentSacrifyView with the current and next sacrify data held by EquipmentProxy.
 * The close notification pops the module, and its body decides whether the pop returns home. Both
 * names are added to the base interests, and the base handler runs before each switch.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using PureMVC.Interfaces;

public class EquipmentSacrifyMediator : GameModuleMediator {
    public new const string NAME = "EquipmentSacrify";
        

    public EquipmentSacrifyMediator(EquipmentSacrifyView view) : 
        base(NAME, view) { }    

    public override string GetModuleName() {
        return "module_equipment_sacrify";
    }

    // Called when the Mediator becomes actived (displayed).
    public override void OnModuleSwitchedIn()
    {
    	base.OnModuleSwitchedIn();
    }

    public override void OnModuleSwitchedOut()
    {
    	base.OnModuleSwitchedOut();
    }
    //interest in outer system notification
    public override IList<string> ListNotificationInterests()
    {
    	IList<string> notifications = base.ListNotificationInterests();
    	notifications.Add("module_equipment_sacrify");
    	notifications.Add("module_equipment_sacrify_close");
    	return notifications;
    }
    //handle outer system notification
    public override void HandleNotification(INotification notification)
    {
    	base.HandleNotification(notification);
    	switch (notification.Name)
    	{
	        case "module_equipment_sacrify":
	        {
	            if (!isActive)
	            {
	                Push(true);
	            }
                EquipmentSacrifyView view = ViewComponent as EquipmentSacrifyView;
                EquipmentProxy proxy = (EquipmentProxy)ApplicationFacade.Instance.RetrieveProxy("EquipmentProxy") as EquipmentProxy;
                view.SetContent(proxy.EquipSacrifydata,proxy.EquipNextSacrifydata);
	        }
	        break;

            case "module_equipment_sacrify_close":
	        {
                // The body must be a boxed bool; a null or non-bool body throws on this cast.
                // EquipmentSacrifyView always sends false.
                bool toHome = (bool)(notification.Body as object);
	            Pop(toHome);
            }
            break;
	        default:
	        break;
        }
    }
}
