/*
 * Drives the PvE boss battle screen. It takes battle data from notifications and hands it to the
 * view. It turns the view's save, replay, end and skip events into proxy calls or follow-up
 * notifications. fightingData, set by "getBattleInfoOk", is the state every later handler reads,
 * so that notification must come before the view raises end or replay events and before
 * "submitPointsReturn" arrives. When a battle ends, the route taken depends on the action string,
 * the click flag, the tower map info and the dragon info.
 */
using System.Collections;
using System.Collections.Generic;
using PrivetorLab.Core;
using PureMVC.Interfaces;

public class BossFightingPanelMediator : ModuleMediator {

  public new const string NAME = "BossFightingPanelMediator";
  public BossFightingPanelMediator (BossFightingPanelView view) : base (NAME, view) {

  }

  public override void OnRegister () {
    base.OnRegister ();
    // The handlers are wired on registration, and innerView is read from ViewComponent, so the
    // view must already be set.
    innerView.pkSaveHandler += OnPkSave;
    innerView.pkReplayHandler += OnPkReplay;
    innerView.pkEndHandler += OnPkEnd;
    innerView.pkSkipHandler += OnPkSkip;
  }

  public override string GetModuleName () {
    return "module_boss_fighting";
  }

  public override IList<string> ListNotificationInterests () {
    var arr = base.ListNotificationInterests ();
    arr.Add ("getBattleInfoOk");
    arr.Add ("restart_game");
    arr.Add ("submitPointsReturn");
    return arr;
  }

  public PVEInfoVO fightingData;
  public override void HandleNotification (INotification notification) {
    base.HandleNotification (notification);
    switch (notification.Name) {
    case "getBattleInfoOk":{
        // Kept for every later handler; the cast yields null when the body is not a PVEInfoVO.
        fightingData = notification.Body as PVEInfoVO;
        if (!this.isActive) {
          // 如果是首次创建界面,不plays stack map.  
          // 在页面关闭之前,地图不会再次切换,如果播放stackmap会导致战斗回来后地图黑掉
          this.Push (false);
        }
        innerView.SetContent (fightingData);
        // Saving is offered for every battle except dragon nest battles and loaded replays.
        innerView.canSave = fightingData.action != "DragonService.battle" && fightingData.action != "ReplayService.load";
        break;
      }
    case "restart_game":{
        innerView.OnFatalError();
        break;
      }
    case "submitPointsReturn":
      // Attaches the server's points result to the battle data from the last getBattleInfoOk, so
      // the result screen receives both.
      fightingData.submitPointsRet = notification.Body as SubmitPointsRetVO;
      SendNotification("showPvEResult", fightingData);
      break;
    }
  }

  public override void OnModuleSwitchedIn () {
    MainContainer.HideSideBar (true);
    MainContainer.SetBackground ("Bg/bg_boss");
    // The default boss background is set first, and SetBackground may then layer an OTA background
    // over it.
    SetBackground ();
  }

  public override void OnModuleSwitchedOut () {
    SoundHelper.PlayDefaultBG ();
  }

  void SetBackground () {
    MainContainer.SetBackground ("Bg/bg_boss");
    // A tower map's own battle background wins; the nightmare background is used only when no map
    // background is given.
    if (fightingData != null && fightingData.bossTowerMapInfo != null && !string.IsNullOrEmpty (fightingData.bossTowerMapInfo.battleBg)) {
      MainContainer.SetOTABackground (fightingData.bossTowerMapInfo.battleBg);
    } else if (PlayerPrefsProxy.crtQuestMode == QuestMode.EQM_Nightmare) {
      MainContainer.SetOTABackground ("bg_boss_nightmare");
    }
  }

  public void OnPkSave (object sender, SimpleEventArgs args) {
    BattleReplayProxy battleProx = Facade.RetrieveProxy ("BattleReplayProxy") as BattleReplayProxy;
    battleProx.GetAll (BattleReplayEditMode.Save);
  }

  public void OnPkReplay (object sender, SimpleEventArgs args) {
    // showClick is cleared only for the synchronous PureMVC dispatch, so the replayed battle,
    // including this mediator's own handler, sets up without tap mode; the stored value is then
    // restored.
    bool storeValue = fightingData.showClick;
    fightingData.showClick =false;
    SendNotification("getBattleInfoOk", fightingData);
    fightingData.showClick = storeValue;
  }

  public void OnPkEnd (object sender, SimpleEventArgs args) {
    // Loaded replays and world boss battles pop with true and show no result screen.
    if (fightingData.action == "ReplayService.load" || fightingData.action == "WorldBossService.battle") {
      Pop (true);
      return;
    }
    Pop (false);
    // Tap battles submit DotsController.points first, and the result screen follows when
    // submitPointsReturn comes back.
    if (fightingData.showClick) {
      BossProxy bossProx = Facade.RetrieveProxy ("BossProxy") as BossProxy;
      bossProx.SubmitPoints (fightingData.battle.boss.battleId, DotsController.points);
    } else if (fightingData.bossTowerMapInfo != null && fightingData.battle.winner == "self") {
      this.SendNotification ("show_boss_tower_reward", fightingData.bossTowerMapInfo);
    } else if (fightingData.battle.dragonInfo != null) {
      this.SendNotification ("module_dragon_nest_result", fightingData);
    } else {
      this.SendNotification ("showPvEResult", fightingData);
    }
  }

  public void OnPkSkip (object sender, SimpleEventArgs args) {
    ApplicationProxy applicationProxy = Facade.RetrieveProxy ("ApplicationProxy") as ApplicationProxy;
    applicationProxy.SendCommonBILog ("Skip_fighting_PVE");
  }

  public BossFightingPanelView innerView {
    get { return ViewComponent as BossFightingPanelView; }
  }
}
