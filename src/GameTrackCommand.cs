/*
 * Reacts to tracking data attached to a server response by prompting an upgrade or restarting the
 * game, but only while the FTE screen is not showing. An upgrade value of 1 shows a one-button
 * forced upgrade. A value of 2 offers an optional upgrade at most once per process, guarded by a
 * static flag. A restart flag sends restart_game instead. Confirming either prompt opens the app
 * URL and quits.
 */
using UnityEngine;
using PureMVC.Patterns;
using PureMVC.Interfaces;

/// <summary>
/// Game track command.
/// </summary>
public class GameTrackCommand : SimpleCommand {

    public static bool optionalUpgraded = false;
    /// <summary>
    /// Kept from Execute so the dialog callback can read the response's action and release logs
    /// later.
    /// </summary>
    private BaseVO tvo;
    public override void Execute(INotification notification) {
        tvo = notification.Body as BaseVO;
        if (tvo.track.upgrade == 1 && !FTEMediator.bIsInFTEScreen) {
            upgradeGame(true);
            return;
        } else if (tvo.track.upgrade == 2 && !FTEMediator.bIsInFTEScreen) {
            upgradeGame(false);
            return;
        } else if (tvo.track.restart && !FTEMediator.bIsInFTEScreen) {
            SendNotification("restart_game", DataStr.getString("game.restart.ConfigChange"));
            return;
        }
    }

    protected void upgradeGame(bool force) {
        if (!force) {
            // The static flag is set before the dialog appears, so declining still suppresses
            // later optional prompts.
            if (optionalUpgraded) {
                return;
            }
            
            optionalUpgraded = true;
        }
        
        string message = DataStr.getLocalString("game.restart.Upgrade");
        int buttons = 3;
        if (force) {
            buttons = 1;
            message = DataStr.getLocalString("game.restart.ForceUpgrade");
        }
        message = message + "\n\n" + tvo.track.releaseLogs;
        
        ConfirmationVO confVO = new ConfirmationVO(message, string.Empty, buttons, confirmUpgradeGame, false);
        confVO.frameType = TransformStore.FrameTag.Single;
        SendNotification("showConfirmation", confVO);
    }

    protected void confirmUpgradeGame(bool yes) {
        if (yes) {
            Application.OpenURL(ApplicationVO.appUrl);
            Application.Quit();
        }
        else {
            // Declining during sign-in lets the flow continue to pre_sign_up; other actions simply
            // close the prompt.
            if (tvo.action == "UserService.signin") {
                SendNotification("pre_sign_up");
            }
        }
    }
}
