using PureMVC.Patterns;
using PureMVC.Interfaces;

/// <summary>
/// the deck editor's sort option; DeckEditPanelMediator opens its sort selector on the same notification.
/// </summary>
public class SortCardsCommand : SimpleCommand
{
	public override void Execute(INotification notification)
	{
	}
}
