/*
 * Handles server responses that carry a fatal error level. Successful responses and non-fatal
 * codes return at once. Known codes lead to a kick-off restart with the stored access token
 * cleared, a maintenance notice, or a ban notification. Any other code restarts the app with a
 * localized message. Ban and suspend send the same notification.
 */
using UnityEngine;
using PureMVC.Patterns;
using PureMVC.Interfaces;

public class ErrorCommand : SimpleCommand
{
	public override void Execute (INotification notification)
	{
		var vo = notification.Body as BaseVO;
		if (vo.success ||
			ServerErrorCode.GetErrorLevel(vo.code) != ErrorLevel.Fatal)
		{
			return;
		}
		switch (vo.code) {
			case 15:
			break;
			case 2001:
				PlayerPrefsProxy prefsProxy=Facade.RetrieveProxy("PlayerPrefsProxy") as PlayerPrefsProxy;
				// The token is emptied before the restart notification is sent, so the restarted
				// session does not reuse it.
				prefsProxy.AccessToken=string.Empty;
				RestartAppWithTip(DataStr.getString("game.restart.KickOff"));
				break;
			case 2002:
				OnMaintain(vo);
				break;
			case 3001:
				OnUserBan(vo);
				break;
			case 3002:
				OnUserSuspend(vo);
				break;
			default:
				string tip=DataStr.getString("error.fatal."+vo.code,vo.code);
				// A looked-up text that starts with "@" is replaced by the generic fatal text,
				// still formatted with the code.
				if(tip.StartsWith("@")) {
					tip=DataStr.getString("error.fatal.default", vo.code);
				}
				RestartAppWithTip(tip);
				break;
		}
		
		// Every fatal code reaches this call, including 15, which does nothing else; the early
		// return above skips it.
		MainContainer.DisableTouch( false);
	}
	
	private void OnMaintain(BaseVO vo)
	{
		string tip=DataStr.getString("game.maintainance", PrideRo.Utils.ts2HMS(vo.extra.maintainanceRemain));
		ConfirmationVO confVO=new ConfirmationVO(tip, null, 0, null, false);
		SendNotification ("showConfirmation", confVO);
	}
	
	private void RestartAppWithTip(string tip)
	{
		SendNotification("restart_game", tip);
	}
	
	private void OnRequestTip(string tip, ConfirmationVO.ConfirmCallback cb = null)
	{
		ConfirmationVO confVO=new ConfirmationVO(tip, "Tip", 1, cb, false);
		SendNotification ("showConfirmation", confVO);
	}
	
	private void OnUserBan(BaseVO vo)
	{
		SendNotification("module_user_ban", vo);
	}
	
	private void OnUserSuspend(BaseVO vo)
	{
		SendNotification("module_user_ban", vo);
	}
}
