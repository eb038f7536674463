using PureMVC.Patterns;
using PureMVC.Interfaces;

/// <summary>
/// keeps PlayerInfoProxy and the tutorial stages (FTEProxy) up to date with the player info the server sent.
/// </summary>
public class UserInfoUpdateCommand : SimpleCommand
{
	public override void Execute(INotification notification)
	{
		PlayerInfo info = notification.Body as PlayerInfo;
		if (info == null)
		{
			return;
		}
		PlayerInfoProxy proxy = Facade.RetrieveProxy("PlayerInfoProxy") as PlayerInfoProxy;
		proxy.data = info;
		FTEProxy fteProxy = Facade.RetrieveProxy("FTEProxy") as FTEProxy;
		fteProxy.UpdateActive(info.fte, info.fteEx);
	}
}
