/*
 * Shows a dialog for challenging one opponent with a gem and gold stake. SetChallengeCountClamp
 * sets the allowed range for both adjusters and prints it. SetContent stores the opponent, opens
 * the dialog, shows the opponent's knight level and zeroes both stakes. Each adjuster change
 * re-checks whether confirm is clickable. Confirm builds a PlayerBattleBatVo aimed at the
 * opponent, passes it through the optional OnCheckBettingLegal and then to OnChallengeAction.
 */
using UnityEngine;
using System;


public class PlayerBattleChallengeView:MonoBehaviour {
	public GameObject go_confirm;
	public GameObject go_CloseButton;
	//對手的等級
	public UILabel lab_knightLevel;
	//赌注限制
	public UILabel lab_GemClamp;
	public UILabel lab_GoldClamp;
	
	//赌注數量調節條
	public NumberAdjustmentController numberBatGem;
	public NumberAdjustmentController numberBatGold;
	
	UITweener showInTween;
	
	PlayerBattleSiglePlayerInfoVo opponentInfo;
	
	BoxCollider confirmButtonBoxCollider;
	UIImageButton confirmImageButton;
	
	public Action<PlayerBattleBatVo> OnChallengeAction;

	public Func<PlayerBattleBatVo, bool> OnCheckBettingLegal;
	
	void Awake(){
		UIEventListener.Get(go_confirm).onClick = OnConfirmClick;
		UIEventListener.Get(go_CloseButton).onClick = OnCloseClick;
		showInTween = GetComponent<UITweener>();
		confirmButtonBoxCollider = go_confirm.GetComponent<BoxCollider>();
		confirmImageButton = go_confirm.GetComponent<UIImageButton>();
		// Sets the button's first state before any stake is entered; with both stakes at zero it
		// starts disabled.
		CheckConfirmButtonEnable();
		numberBatGem.OnValueChanged = CheckConfirmButtonEnable;
		numberBatGold.OnValueChanged = CheckConfirmButtonEnable;
	}
	
	public void SetContent(PlayerBattleSiglePlayerInfoVo opponentInfo){
		if(opponentInfo == null){
			ShowIn(false);
			return;
		}
		
		this.opponentInfo = opponentInfo;
		ShowIn(true);
		lab_knightLevel.text = GetKnightLavelString(PlayerBattleUtil.GetKnightLevel(opponentInfo));
		numberBatGem.SetCurrent(0);
		numberBatGold.SetCurrent(0);
		
		CheckConfirmButtonEnable();
	}
	
	/// <summary>
	/// x is the minimum and y the maximum; a gem range of (10, 500) is shown as "10 ~ 500".
	/// </summary>
	public void SetChallengeCountClamp(Vector2 gemClamp,Vector2 goldClamp){
		numberBatGem.MinClamp = (int)gemClamp.x;
		numberBatGem.Max = (int)gemClamp.y;
		lab_GemClamp.text = gemClamp.x.ToString() + " ~ " + gemClamp.y.ToString();
		
		numberBatGold.MinClamp = (int)goldClamp.x;
		numberBatGold.Max = (int)goldClamp.y;
		lab_GoldClamp.text = goldClamp.x.ToString() + " ~ " + goldClamp.y.ToString();
	}
	
	void OnConfirmClick(GameObject go){
		// Rejected only when both stakes are below their minimums.
		if(numberBatGem.CurrentValue < numberBatGem.MinClamp && numberBatGold.CurrentValue < numberBatGold.MinClamp){
			ConfirmationVO vo = new ConfirmationVO(DataStr.getString("player_battle_betting_wrong"),string.Empty,1,null,true);
			ApplicationFacade.Instance.SendNotification("showConfirmation", vo);
			return;
		}
		if(OnChallengeAction!=null){
			PlayerBattleBatVo playerBattleBatVo = new PlayerBattleBatVo();
			playerBattleBatVo.batGemCount = numberBatGem.CurrentValue;
			playerBattleBatVo.batGoldCount = numberBatGold.CurrentValue;
			// The target is the opponent's uid, and no match id is set.
			playerBattleBatVo.batPlayerId = opponentInfo.uid;
			
			// The dialog stays open after a challenge passes the check.
			if(OnCheckBettingLegal==null || OnCheckBettingLegal(playerBattleBatVo)){
				OnChallengeAction(playerBattleBatVo);
			}
		}
	}
	
	void OnCloseClick(GameObject go){
		ShowIn(false);
	}
	
	public void ShowIn(bool show){
		if(show){
			gameObject.SetActive(true);
			showInTween.ResetToBegin();
			showInTween.Play(true);
		}else{
			// Hiding deactivates the object right after starting the reverse tween.
			showInTween.Play(false);
			gameObject.SetActive(false);
		}
		ApplicationFacade.Instance.SendNotification("module_player_battle_mask", show);
	}
	
	/// <summary>
	/// Any level other than gold, silver or bronze gives an empty string.
	/// </summary>
	string GetKnightLavelString(KnightLevel level){
		string levelString = string.Empty;
		switch(level){
		case KnightLevel.Gold:
			levelString = DataStr.getString("Duel.gold.10");
			break;
		case KnightLevel.Silver:
			levelString = DataStr.getString("Duel.silver.11");
			break;
		case KnightLevel.Broze:
			levelString = DataStr.getString("Duel.bronze.12");
			break;
		}
		return levelString;
	}
	
	void CheckConfirmButtonEnable(int value = 0){
		// Enabled when either stake is nonzero and meets its minimum; && binds tighter than ||.
		confirmButtonBoxCollider.enabled = numberBatGem.CurrentValue != 0 && numberBatGem.CurrentValue >= numberBatGem.MinClamp 
			|| numberBatGold.CurrentValue != 0 && numberBatGold.CurrentValue >= numberBatGold.MinClamp;
		confirmImageButton.UpdateImage();
	}
}
