using PureMVC.Patterns;
using PureMVC.Interfaces;

/**
 * The start-up: registers the commands, the proxies and the views with the MainContainer as the body, then starts the loading.
 */
public class StartupCommand : SimpleCommand
{
	public override void Execute(INotification notification)
	{
		base.Execute(notification);

		new InitControllerCommand().Execute(notification);
		new InitModelCommand().Execute(notification);

		Facade.RegisterMediator(new MainMediator(notification.Body as MainContainer));
	}
}
