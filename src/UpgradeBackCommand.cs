using PureMVC.Patterns;
using PureMVC.Interfaces;

/// <summary>
/// the back option of the upgrade screen: goes back to the previous module.
/// </summary>
public class UpgradeBackCommand : SimpleCommand
{
	public override void Execute(INotification notification)
	{
		SendNotification("popModuleStack", true);
	}
}
