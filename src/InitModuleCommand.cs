using PureMVC.Patterns;
using PureMVC.Interfaces;

/// <summary>
/// the guess-cards module's start ("guesscardsmediatorenter" sent bare, as an event's link does): registers
/// GuessCardsMediator with the module MainContainer holds (the mediator brings GuessCardsProxy) and asks the
/// server to enter; the answer, sent again as a server response, is the mediator's to show.
/// </summary>
public class InitModuleCommand : SimpleCommand
{
	public override void Execute(INotification notification)
	{
		if (NotificationType.IsServerResponse(notification))
		{
			return;
		}
		if (Facade.RetrieveMediator(GuessCards.GuessCardsMediator.NAME) == null)
		{
			Facade.RegisterMediator(new GuessCards.GuessCardsMediator(MainContainer._instance.guessCardsModule));
		}
		(Facade.RetrieveProxy(GuessCards.GuessCardsProxy.NAME) as GuessCards.GuessCardsProxy).Enter();
	}
}
