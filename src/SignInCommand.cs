/*
 * Starts sign-in by calling signIn on the registered ApplicationProxy; the notification's body is
 * not used.
 */
using PureMVC.Patterns;
using PureMVC.Interfaces;

/// <summary>
/// sends the sign-in request.
/// </summary>
public class SignInCommand : SimpleCommand
{
	public override void Execute(INotification notification)
	{
		ApplicationProxy appProxy = Facade.RetrieveProxy("ApplicationProxy") as ApplicationProxy;
		appProxy.signIn();
	}
}
