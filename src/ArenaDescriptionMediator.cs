using PureMVC.Patterns;

/**
 * Popup with the rules of an arena mode (data: ArenaDescriptionVO), opened through MediatorManager.SHOW_POPUP.
 */
public class ArenaDescriptionMediator : Mediator
{
	public ArenaDescriptionMediator(object view) : base("ArenaDescriptionMediator", view)
	{
	}
}
