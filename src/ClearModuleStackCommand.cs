/*
 * Empties the module stack through ModuleStackProxy: a boolean notification body chooses whether
 * the current module is kept, and a null body clears everything.
 */
using UnityEngine;
using PureMVC.Patterns;
using PureMVC.Interfaces;
using PrideRo;

public class ClearModuleStackCommand : SimpleCommand
{
	public override void Execute (INotification notification)
	{
		ModuleStackProxy moduleStackProxy = Facade.RetrieveProxy("ModuleStackProxy") as ModuleStackProxy;
		if (notification.Body != null) {
			bool keepCurrentModule = (bool)notification.Body;
			moduleStackProxy.ClearModule (keepCurrentModule);
		} else {
			moduleStackProxy.ClearModule(false);
		}
		
	}
}
