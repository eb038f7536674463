using PureMVC.Patterns;
using PureMVC.Interfaces;

/// <summary>
/// the back option of the upgrade screen: goes back to the previous module, home when none is left.
/// </summary>
public class UpgradeBackCommand : SimpleCommand
{
	public override void Execute(INotification notification)
	{
		SendNotification("popModuleStack", true);
		ModuleStackProxy stack = Facade.RetrieveProxy(ModuleStackProxy.NAME) as ModuleStackProxy;
		if (stack.StackModuleCount == 0)
		{
			SendNotification("menu_option_go_home");
		}
	}
}
