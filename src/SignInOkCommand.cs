using PureMVC.Patterns;
using PureMVC.Interfaces;

/// <summary>
/// called when signing in and preloading are done: a player past the first tutorial stage goes home,
/// a new player starts with the story board that leads into the tutorial.
/// </summary>
public class SignInOkCommand : SimpleCommand
{
	public override void Execute(INotification notification)
	{
		if (!FTEProxy.enableFTE || FTEProxy.IsStageComplete(0))
		{
			SendNotification("fte_complete_fte", false);
		}
		else
		{
			// the stages are made after the sign-in's player info (FTEProxy.FTE_350): start them with its flags
			(Facade.RetrieveProxy(FTEProxy.NAME) as FTEProxy).UpdateActive(FTEProxy.currFteFlag, FTEProxy.curFteEx);
			SendNotification("module_story_board", 0);
		}
	}
}
