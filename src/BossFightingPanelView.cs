/*
 * Runs the PvE fight display on top of BaseFighting and adds a tap-to-score mode and the dragon
 * nest challenge extras. SetContent starts playback in one of three ways: at once, after a
 * first-battle tip, or after a skill description confirmation. In each case it arms tap mode only
 * when the data asks for it. In dragon nest battles a victory does not end the flow: the guest is
 * shown defeated and another battle is requested from the dragon nest proxy, carrying whether
 * multiple skip was chosen.
 */
using System;
using System.Collections;

using PrivetorLab.Core;

using UnityEngine;

public class BossFightingPanelView : BaseFighting {

	public DotsController dotsController;
	public CombatTip tip;

	[Header ("Dragon Nest Challenge")]
	public GameObject dragonChallengeInfo;
	public UILabel labelMaxDragonKill;
	public UILabel labelCurDragonKill;
  public GameObject btnMutipleSkip;

  bool showClick;

  public event EventHandler<SimpleEventArgs> willShowSkillHandler;

	public override void Awake ()
	{
		base.Awake ();
		eventHandler = OnBattleEvent;
	}

	public void SetContent (PVEInfoVO vo) {
		// Nothing is shown or played when the battle data reports failure.
		if(vo.success){
      showClick = vo.showClick;
			SetBattleData (vo.battle);

			if(vo.showTip){
				//如果是第一次的pk
				tip.show();
				tip.okayCallback=()=>{
					Play ();
          // In tap mode the dots are reset for this battle and the host calls onSkillShow when a
          // skill appears; otherwise the host's callback is cleared so no tap handling runs.
          if (showClick) {
            dotsController.initForOneBattle();
						host.showSkillinBossFightingHandler = onSkillShow;
					}
					else{
						host.showSkillinBossFightingHandler = null;
					}
				};
			}else if(vo.showSkillDesc){
				ConfirmationVO confirmationVO = new ConfirmationVO(DataStr.getString("fte.skilldec"),string.Empty,1,delegate(bool yes){
					Play ();
          if (showClick) {
            dotsController.initForOneBattle();
						host.showSkillinBossFightingHandler = onSkillShow;
					}
					else{
						host.showSkillinBossFightingHandler = null;
					}
				});
				ApplicationFacade.Instance.SendNotification("showConfirmation", confirmationVO);
			}else{
				Play();
        if (showClick) {
          dotsController.initForOneBattle();
					host.showSkillinBossFightingHandler=onSkillShow;
				}
				else{
					host.showSkillinBossFightingHandler=null;
				}
			}
		}
	}

  public void onSkillShow() {
    if (showClick) {
      dotsController.initForOnClick();
    }
  }

  public override String GetFightingType() {
    return "PVE";
  }

  public override void SetBattleData(BattleInfoVO vo) {
    base.SetBattleData(vo);

		bool isDragonNest = vo.dragonInfo != null;
		dragonChallengeInfo.SetActive(isDragonNest);
		// Labels read as "caption:count", so a record of 12 gives "<caption>:12"; outside dragon
		// nest both are emptied.
		labelMaxDragonKill.text = isDragonNest ? string.Format("{0}:{1}", DataStr.getString("dragonnest.window.05"), vo.dragonInfo.highCnt) : string.Empty;
    labelCurDragonKill.text = isDragonNest ? string.Format("{0}:{1}", DataStr.getString("dragonnest.window.08"), vo.dragonInfo.vsCnt) : string.Empty;

    btnMutipleSkip.SetActive(isDragonNest);

		ScreenAdapter sa = btnSkip.GetComponent< ScreenAdapter >();
		Vector3 adpOffset = sa.adp_offset;
		// Raises the single skip button by 50 units when the multiple skip button is shown, then
		// asks the adapter to reposition it.
		adpOffset.y = isDragonNest ? 50 : 0;
		sa.adp_offset = adpOffset;
		sa.repositionNow = true;
	}

  public override void OnSkip() {
    base.OnSkip();
    btnMutipleSkip.SetActive(false);
  }

  void OnClickMutipleSkip(GameObject sender) {
    btnSkip.SetActive(false);
    btnMutipleSkip.SetActive(false);
    // Hides both skip buttons; RebornDragon reads this flag after a victory.
    mSkipFlag = SkipType.Muti;
  }

	public override IEnumerator _OnVictory() {
		// The chosen routine runs as its own coroutine, so this one ends at once without waiting
		// for it.
		var process = data.dragonInfo == null ? base._OnVictory() : RebornDragon();
		StartCoroutine(process);
		yield break;
	}
	
	private IEnumerator RebornDragon() {
		guest.OnDefeated();
		yield return new WaitForSeconds(1f);
		
		var proxy = ApplicationFacade.Instance.RetrieveProxy("DragonNestProxy") as DragonNestProxy;
		// The last argument tells the proxy whether multiple skip is on.
		proxy.Battle(data.boss, -1, mSkipFlag == SkipType.Muti);
	}

	private void OnBattleEvent(string msg) {
		switch (msg) {
		case "OnDefeated":
			// Once the player is defeated, the multiple skip option is withdrawn.
			btnMutipleSkip.SetActive(false);
			break;
		}
	}
}
