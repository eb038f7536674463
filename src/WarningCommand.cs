using PureMVC.Patterns;
using PureMVC.Interfaces;

/// <summary>
/// shows each warning the server attached to an answer; a warning the player confirmed is reported back.
/// </summary>
public class WarningCommand : SimpleCommand
{
	public override void Execute(INotification notification)
	{
		BaseVO vo = notification.Body as BaseVO;
		if (vo == null || vo.warnings == null)
		{
			return;
		}
		foreach (WarningVO warning in vo.warnings)
		{
			if (warning == null)
			{
				continue;
			}
			// Reported whatever the answer. Each warning is reported alone, when its own dialog is
			// closed.
			ConfirmationVO confVO = new ConfirmationVO(warning.msg, "Tip", ConfirmationVO.BUTTON_OK, delegate(bool yes)
			{
				ServerProxy.ReportClientWarning(new WarningVO[] { warning });
			}, false);
			SendNotification("showConfirmation", confVO);
		}
	}
}
