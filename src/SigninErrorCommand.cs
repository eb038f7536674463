using PureMVC.Patterns;
using PureMVC.Interfaces;

/// <summary>
/// handles the sign-in answer (SIGNIN_RESPONSE). ServerProxy lets a failed sign-in through (fatal errors are
/// handled by ErrorCommand): the error is shown and the sign-in tried again. After a successful one an
/// upgrade/restart track goes to GameTrackCommand, otherwise the loading goes on ("pre_sign_up").
/// </summary>
public class SigninErrorCommand : SimpleCommand
{
	public override void Execute(INotification notification)
	{
		UserVO vo = notification.Body as UserVO;
		if (vo == null)
		{
			return;
		}
		if (!vo.success)
		{
			if (ServerErrorCode.GetErrorLevel(vo.code) == ErrorLevel.Fatal)
			{
				return;
			}
			string tip = DataStr.getString("error." + vo.code, vo.exParams);
			if (string.IsNullOrEmpty(tip) || tip.StartsWith("@"))
			{
				tip = DataStr.getLocalString("common.network.retry");
			}
			ConfirmationVO confVO = new ConfirmationVO(tip, "Error", ConfirmationVO.BUTTON_OK, delegate(bool yes)
			{
				ApplicationProxy appProxy = Facade.RetrieveProxy("ApplicationProxy") as ApplicationProxy;
				appProxy.signIn();
			}, false);
			SendNotification("showConfirmation", confVO);
			return;
		}
		if (vo.track != null && (vo.track.upgrade == 1 || vo.track.upgrade == 2 || vo.track.restart)
			&& !FTEMediator.bIsInFTEScreen)
		{
			SendNotification("game_track", vo);
			return;
		}
		SendNotification("pre_sign_up");
	}
}
