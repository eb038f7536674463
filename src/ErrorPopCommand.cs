/*
 * Shows a tip dialog for a server error response, except for two codes that jump straight to
 * another notification. The tip is looked up under "error." plus the code. Two codes format it
 * from proxy data instead of the response parameters. A callback decides where to go once the
 * dialog closes: home for listed battle actions, listed codes or BackHome-level errors, the
 * leaderboard for one code, and otherwise a result_error_pop_finished notification carrying the
 * response.
 */
using UnityEngine;
using PureMVC.Patterns;
using PureMVC.Interfaces;

public class ErrorPopCommand : SimpleCommand
{
	public override void Execute (INotification notification)
	{
		BaseVO vo = notification.Body as BaseVO;
		
		if (vo.code == 10006 && vo.action == "GuildBaseService.getWarGuildBaseInfo") {
			SendNotification("gvg_battle_use_potion");
			return;
		}
		if (vo.code == 10047) {
			SendNotification("sideBarClick", "module_home");
			return;
		}
		
		// The ok flag is never read, so the same branch runs whichever button closes the dialog.
		ConfirmationVO.ConfirmCallback cb = delegate(bool ok) {
			if (vo.action == "PVEService.battle" || vo.action == "GuildService.memberPK" 
					|| vo.action == "ArenaService.battle" || vo.action == "GuildService.viewBoss" 
					|| vo.action == "GuildService.battle"|| vo.action == "DragonService.battle"
					|| vo.code == 10093 || vo.code == 10006 
					|| vo.code == 10104 || vo.code == 10199 
					|| vo.code == 10878
					|| ServerErrorCode.GetErrorLevel (vo.code) == ErrorLevel.BackHome) {
				SendNotification("sideBarClick", "module_home");
			}
			else if (vo.code == 10331) {
				ModuleStackProxy ms = ApplicationFacade.Instance.RetrieveProxy("ModuleStackProxy") as ModuleStackProxy;
				string topModule = ms.PeekModule();
				
				HomePanelMediator homeMciHD = ApplicationFacade.Instance.RetrieveMediator(
					"HomePanelMediator") as HomePanelMediator;
				// Code 10331 returns home only when some module other than the home panel is on
				// top of the stack.
				if(topModule!=homeMciHD.GetModuleName()) {
					SendNotification ("sideBarClick", "module_home");
				}				
			}
			else if (vo.code == 10328) {
				SendNotification("module_general_leaderboard");
			} else {
				
				SendNotification ("result_error_pop_finished", vo);
			}
		};
		
		
		// The tip stays empty when the proxy data needed for codes 10333 or 10323 is null.
		string tip=string.Empty;
		if (vo.code == 10333) {
			HomeProxy homeProxy = ApplicationFacade.Instance.RetrieveProxy("HomeProxy") as HomeProxy;
			if (homeProxy.loadInfoVO!=null) {
				tip =DataStr.getString("error."+vo.code, homeProxy.loadInfoVO.LeaderboardLimitedLV);
			}
		}
		else if (vo.code == 10323 && vo.action == "TowerService.getTower") {
			if (GDSProxy.Instance.gdsVO != null) {
				tip =DataStr.getString("error."+vo.code, GDSProxy.Instance.gdsVO.towerMapUnlockLimit);
			}
		}
		else {
			tip =DataStr.getString("error."+vo.code, vo.exParams);
		}
		
		ConfirmationVO confVO=new ConfirmationVO(tip, "Tip", 1, cb, false);
		// Guild management actions, codes 10083, 10088 and 10554, and codes 10040 through 10066
		// set IngoreMask on the dialog; for example, 10066 matches and 10067 does not.
		if (vo.action == "GuildService.invite" || vo.action == "GuildService.promote"
				|| vo.action == "GuildService.demote" || vo.action == "GuildService.kick"
				|| vo.code == 10083 
				|| vo.code == 10083
				|| vo.code == 10088
				|| vo.code == 10554
				|| (vo.code >= 10040 && vo.code < 10067)) {
			
			confVO.IngoreMask = true;
		}
		
		SendNotification ("showConfirmation", confVO);
	}
}
