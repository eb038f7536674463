using System.Collections.Generic;
using PureMVC.Patterns;
using PureMVC.Interfaces;

/// <summary>
/// the game is about to reload its loading scene and sign in again (maybe as another player):
/// drops the module stack, the login and what is kept of the player between modules.
/// </summary>
public class RestartCommand : SimpleCommand
{
	public override void Execute(INotification notification)
	{
		ModuleStackProxy moduleStackProxy = Facade.RetrieveProxy("ModuleStackProxy") as ModuleStackProxy;
		moduleStackProxy.ClearModule(true);

		ApplicationVO.loginToken = string.Empty;

		FTEProxy.currFteFlag = 0;
		FTEProxy.curFteEx = string.Empty;

		DeckProxy.cardSlots = new List<DeckItemVO>();
		DeckProxy.cardMap.Clear();
		DeckProxy.PlayerAllCardBaseIdCount.Clear();
		VersusAnimMediator.RequestAction = null;
		VersusAnimMediator.args = null;

		MainContainer.DisableTouch(false);
	}
}
