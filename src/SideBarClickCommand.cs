using PureMVC.Patterns;
using PureMVC.Interfaces;

/// <summary>
/// switches to the module named by the body: "module_pop_stack" goes back one module,
/// any other name clears the module stack and opens that module.
/// </summary>
public class SideBarClickCommand : SimpleCommand
{
	public override void Execute(INotification notification)
	{
		string moduleName = notification.Body as string;
		if (string.IsNullOrEmpty(moduleName))
		{
			return;
		}
		if (moduleName == "module_pop_stack")
		{
			SendNotification("popModuleStack", true);
			return;
		}
		SendNotification("clearModuleStack", true);
		SendNotification(moduleName);
	}
}
