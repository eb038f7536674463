using PureMVC.Patterns;
using PureMVC.Interfaces;

/// <summary>
/// registered for the guess-cards enter answer ("guesscardsmediatorenter"); GuessCardsMediator, which
/// creates GuessCardsProxy and so exists before the request, pushes and fills the module itself.
/// </summary>
public class InitModuleCommand : SimpleCommand
{
	public override void Execute(INotification notification)
	{
	}
}
