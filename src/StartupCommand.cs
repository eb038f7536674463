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
		new InitViewCommand().Execute(notification);

		// no login screen is among the game's views: a new player signs in by the device's id
		Facade.RegisterCommand("module_new_login", typeof(SignInCommand));

		Facade.RegisterMediator(new MainMediator(notification.Body as MainContainer));
	}
}
