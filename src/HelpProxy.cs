using PureMVC.Patterns;
using PureMVC.Interfaces;

public class HelpProxy : Proxy
{
	// Cannot be `readonly`d
	///The name of the Proxy instance
	public new const string NAME = "HelpProxy";
	
	public HelpProxy() :
		base(NAME)
	{
	}
	
	/// <summary>
	/// Static relay so callers without a proxy reference can send through the application facade.
	/// </summary>
	public static void callSendNotification(string notificationName, object body)
	{
		ApplicationFacade.Instance.SendNotification(notificationName, body);
	}
}
