using System.Collections.Generic;
using PureMVC.Interfaces;

/**
 * The castle siege story (MainContainer.ShowCastleStory: the faction icon of the PvP info, or the world map opened for
 * the first time). Once read, it goes back to the castle it was opened in, else on to the world map
 * (CastleSiegeProxy.popAndGetCastle).
 */
public class CastleStoryMediator : GameModuleMediator
{
	public const string NAME = "CastleStoryMediator";

	/** the module the story was opened over */
	private string lastModule;

	public CastleStoryMediator(CastleStoryView view) : base(NAME, view)
	{
		view.actionHandler = this;
	}

	public CastleStoryView innerView
	{
		get { return ViewComponent as CastleStoryView; }
	}

	public override string GetModuleName()
	{
		return NameHelper.module_castle_story;
	}

	public override IList<string> ListNotificationInterests()
	{
		IList<string> list = base.ListNotificationInterests();
		list.Add(NameHelper.module_castle_story);
		return list;
	}

	public override void HandleNotification(INotification notification)
	{
		base.HandleNotification(notification);
		switch (notification.Name)
		{
			case NameHelper.module_castle_story:
				if (!isActive)
				{
					lastModule = moduleStackProxy.PeekModule();
					Push(false);
				}
				innerView.SetContent(PlayerInfoProxy.Instance().data.kingdom);
				break;
		}
	}

	public override void handleAction(string action, object data, object sender)
	{
		switch (action)
		{
			case CastleStoryView.AC_CLOSE:
				playerProxy.CastleStoryRead = true;
				if (lastModule == NameHelper.module_castle_enter_state)
				{
					Pop(true);
				}
				else
				{
					CastleSiegeProxy proxy = Facade.RetrieveProxy(CastleSiegeProxy.NAME) as CastleSiegeProxy;
					proxy.getCastles(proxy.popAndGetCastle);
				}
				break;
		}
	}
}
