/*
 * Controls the PvE result module. showPvEResult stores the battle info, pushes the module, fills
 * the view and sends follow-up notifications for a loss, one quest's boss card drop, the new-card
 * screen and the battle result. OK runs a chain of detours, each returning early: city event
 * reward, level-up event, an item 3 drop before stage 4, or the enhance guide after a loss. Only
 * when none applies is the boss removed and the module popped.
 */
using System.Collections.Generic;

public class PvEResultMediator : ModuleMediator {
	public const string NAME = "PvEResultMediator";
	private PVEInfoVO data;
	/// <summary>
	/// Set only for a won raid and cleared once the rating notification is sent, so it shows at
	/// most once per win.
	/// </summary>
	private bool bShowAppIRater = false;
	
	public PvEResultMediator(PvEResult view) : base(NAME, view) {}
	
	public override void OnRegister() {
		base.OnRegister();
	}
	
	public override IList<string> ListNotificationInterests() {
		IList<string> ret = base.ListNotificationInterests();
		ret.Add("showPvEResult");
		ret.Add("menu_option_pve_result_ok");
		return ret;
	}
	
	public override string GetModuleName() {
		return "MODULE_PVE_RESULT";
	}
	
	public override void OnModuleSwitchedIn() {
		MainContainer.SetBackground("Bg/bg_deck");
		this.ShowAppIRater();
		this.innerView.OnBecomeForeground();
	}

	public override void OnModuleSwitchedOut() {}
	
	public override void HandleNotification(PureMVC.Interfaces.INotification notification) {
		base.HandleNotification(notification);
		switch(notification.Name) {
		case "showPvEResult":
			this.data = notification.Body as PVEInfoVO;
			Push(false);
			this.innerView.SetContent(this.data);

			bool bWinBattle = (this.data.battle.winner == "self");
			bool bCardDrop = (this.data.rewards != null && 
			                  this.data.rewards.drop != null && 
			                  this.data.rewards.drop.cardList != null &&
			                  this.data.rewards.drop.cardList.Length > 0);

			this.bShowAppIRater = (this.data.battle.boss.type == "raid") && bWinBattle;
			if(!bWinBattle)
			{
				SendNotification("fte_command_msg", "fte_command_boss_lose");
			}

			if(bWinBattle && bCardDrop && this.data.battle.boss.quest == "0_1_2" && this.data.battle.boss.bossId == 24) 
			{
				SendNotification("fte_command_msg", "fte_command_battle_result_for_vault");
			}
			// With a card drop, the new-card module opens first and the rating prompt waits for
			// OnModuleSwitchedIn; without one it shows now.
			if(bCardDrop)
			{
				SendNotification("module_get_new_card", data.rewards.drop.cardList, GetModuleName());
			}
			else
			{
				ShowAppIRater();
			}
			SendNotification("fte_command_msg", "fte_command_battle_result");
			break;
		case "menu_option_pve_result_ok":
			this.OkeyButtonClicked();
			break;
		}
	}
	
	private void ShowAppIRater()
	{
		if(bShowAppIRater)
		{
			bShowAppIRater = false;
			SendNotification("module_app_irater");
		}
	}
	
	private void OnCityEventRewardClosed() {
		// Clearing extraCityEvent lets the retried OkeyButtonClicked skip the score reward and
		// move on.
		this.data.rewards.extraCityEvent = null;
		OkeyButtonClicked();
	}
	
	private void OkeyButtonClicked() {
		if (this.data.rewards != null && this.data.rewards.extraCityEvent != null && this.data.rewards.extraCityEvent.rewards != null) {
			MainContainer.ShowCityEventScoreReward(this.data.rewards.extraCityEvent.rewards, 
			                                       this.data.rewards.extraCityEvent.score, 
			                                       this.data.rewards.extraCityEvent.id, 
			                                       this.innerView.gameObject.transform, 
			                                       this.OnCityEventRewardClosed);
			return;
		}
		if ((Facade.RetrieveProxy("PlayerInfoProxy") as PlayerInfoProxy).LevelUpEventProcess()) {
			return;
		}
		// When drops exist the enhance guide is never offered; only a result without drops can
		// reach _showGuideOnLost.
		if (this.data.rewards != null && this.data.rewards.drop != null) {
			if (FTEProxy.IsStageComplete(4) == false && this.data.rewards.drop.itemList != null) {	
				// A positive count for item key "3" before FTEProxy stage 4 is complete pops the
				// module without removing the boss.
				if (this.data.rewards.drop.itemList.ContainsKey(3.ToString())) {
					if (this.data.rewards.drop.itemList[3.ToString()] > 0) {
						Pop(true);
						return;
					}
				}
			}
		} else if (this._showGuideOnLost()) {
			return;
		}
		(Facade.RetrieveProxy("BossProxy") as BossProxy).RemoveBoss(this.data.battle.boss);
		Pop(true);
	}
	
	private bool _showGuideOnLost()
	{
		// Offered only after stage 0 is complete and the battle was lost. Yes pops with false and
		// switches the side bar to card enhance; no pops with true.
		if(FTEProxy.IsStageComplete(0) && data.battle.winner != "self") {
			ConfirmationVO vo = new ConfirmationVO(DataStr.getString("common.tip.enhance"), 
			                                       string.Empty, 
			                                       3, 
			                                       (bool yes) => {
				if (yes) {
					Pop(false);
					MainContainer.HideSideBar(true, null);
					SendNotification("sideBarClick", "module_card_enhance");
				} else {
					Pop(true);	
				}
			}, false);
			ApplicationFacade.Instance.SendNotification("showConfirmation", vo);
			return true;
		} 
		return false;
	}
	
	public PvEResult innerView
	{
		get { return this.ViewComponent as PvEResult; }
	}
}
