/*
 * Shows a betting panel for one match between a challenger (left) and a challenged player (right).
 * SetBatContent loads a match, fills both players' info and picks one of three modes: placing a
 * new bet, viewing an existing bet, or viewing a match where the player has no bet. The left
 * checkbox decides which side is chosen, and the gem and gold adjusters decide whether the confirm
 * button is clickable. On confirm, the side and amounts go into a PlayerBattleBatVo, pass the
 * optional OnCheckBettingLegal, reach OnConfirmClickEvent, and the panel closes. Awake must run
 * before SetBatContent because it caches the tween and confirm-button components.
 */
using UnityEngine;
using System;

public class PlayerBattleBatView:MonoBehaviour {
	public GameObject go_ConfirmButton;
	public GameObject go_CloseButton;
	
	//已經有下注信息時的面板
	public GameObject go_hasBatInfo;
	//尚未下注信息時的面板
	public GameObject go_BatCount;
	
	//左右玩家基本信息
	public SiglePlayerInfo leftPlayerInfo;
	public SiglePlayerInfo rightPlayerInfo;
	
	//下注數量條
	public NumberAdjustmentController batGemNumAdjust;
	public NumberAdjustmentController batGoldNumAdjust;
	
	//選定的勾勾
	public UICheckbox leftPlayerCheckBox;
	public UICheckbox rightPlayerCheckBox;
	//選定的外圍
	public OTA_UITexture leftPlayerChoose;
	public OTA_UITexture rightPlayerChoose;
	//背景圖
	public OTA_UITexture ota_bg;
	public OTA_UITexture ota_leftPlayerHeadPic;
	public OTA_UITexture ota_rightPlayerHeadPic;
	
	//左右玩家下注數量標簽
	public UILabel lab_leftPlayerGem;
	public UILabel lab_leftPlayerGold;
	public UILabel lab_rightPlayerGem;
	public UILabel lab_rightPlayerGold;
	
	//已經有下注信息時的面板
	public UILabel lab_hasBatGemCount;
	public UILabel lab_hasBatGoldCount;
	
	UITweener tween_ShowIn;
	BoxCollider confirmButtonBoxCollider;
	UIImageButton confirmImageButton;
	
	PlayerBattleSigleMatchInfoVo matchInfoVo;
	
	/// <summary>
	/// True once the player already holds a bet on this match; it needs matchInfoVo to be set
	/// first.
	/// </summary>
	bool hasBat {
		get{
			return matchInfoVo.mineBatInfo != null;
		}
	}
	
	/// <summary>
	/// Last direction given to PlayShowInTween; HideGameObject uses it as the target active state
	/// when the tween ends.
	/// </summary>
	bool isShow;
	
	public Action<PlayerBattleBatVo> OnConfirmClickEvent;
	
	/// <summary>
	/// Optional veto: returning false keeps the panel open and skips OnConfirmClickEvent, and null
	/// lets every bet through.
	/// </summary>
	public Func<PlayerBattleBatVo,bool> OnCheckBettingLegal;
		
	/// <summary>
	/// A null match hides the panel. When checkMyBettingInfo is true, the panel opens read-only and
	/// shows the player's existing bet if there is one.
	/// </summary>
	public void SetBatContent(PlayerBattleSigleMatchInfoVo matchInfoVo,bool checkMyBettingInfo = false){
		if(matchInfoVo==null){
			ShowIn(false);
			return;
		}
		
		this.matchInfoVo = matchInfoVo;
		SetOta();
		SetPlayerHeadPic();
		leftPlayerInfo.SetContent(matchInfoVo.challenger);
		rightPlayerInfo.SetContent(matchInfoVo.beChallenger);
		
		
		// The amount adjusters and confirm button appear only when placing a new bet. The
		// existing-bet summary appears whenever a bet exists, even outside view mode.
		go_BatCount.SetActive(!hasBat && !checkMyBettingInfo);
		go_ConfirmButton.SetActive(!hasBat && !checkMyBettingInfo);
		go_hasBatInfo.SetActive(hasBat);
		
		// An existing bet locks the side choice.
		leftPlayerCheckBox.enabled = !hasBat;
		rightPlayerCheckBox.enabled = !hasBat;
		
		lab_leftPlayerGem.text = matchInfoVo.challenger.gem.ToString();
		lab_leftPlayerGold.text = matchInfoVo.challenger.gold.ToString();
		lab_rightPlayerGem.text = matchInfoVo.beChallenger.gem.ToString();
		lab_rightPlayerGold.text = matchInfoVo.beChallenger.gold.ToString();
		
		if(checkMyBettingInfo){
			if(hasBat){
				lab_hasBatGemCount.text = matchInfoVo.mineBatInfo.batGemCount.ToString();
				lab_hasBatGoldCount.text = matchInfoVo.mineBatInfo.batGoldCount.ToString();
				// The bet's side is found by uid: a match with the challenger means left, anything
				// else means right.
				bool left = matchInfoVo.mineBatInfo.batPlayerId == matchInfoVo.challenger.uid;
				SetCheckBox(left);
				OnChoose(left);
			}else{
				// With no bet to show, both sides are cleared and locked.
				SetCheckBox(false,true);
				leftPlayerCheckBox.enabled = false;
				rightPlayerCheckBox.enabled = false;
			}
		}else{
			// A fresh bet defaults to the left player with zero amounts.
			SetCheckBox(true);
			batGemNumAdjust.SetCurrent(0);
			batGoldNumAdjust.SetCurrent(0);
		}
		
		ShowIn(true);
		// Runs after the confirm button's active state has been set above, so the early return
		// inside sees the current mode.
		CheckCofirmButtonEnable();
	}
	
	/// <summary>
	/// x is the minimum and y the maximum, and the int cast truncates fractions, e.g. (10.7, 500)
	/// gives 10..500.
	/// </summary>
	public void SetBatCountClamp(Vector2 gemClamp,Vector2 goldClamp){
		batGemNumAdjust.MinClamp = (int)gemClamp.x;
		batGemNumAdjust.Max = (int)gemClamp.y;

		batGoldNumAdjust.MinClamp = (int)goldClamp.x;
		batGoldNumAdjust.Max = (int)goldClamp.y;
	}
	
	public void ShowIn(bool show){
		gameObject.SetActive(show);
		PlayShowInTween(show);
		ApplicationFacade.Instance.SendNotification("module_player_battle_mask", show);
	}
	
	void SetOta(){
		ota_bg.SetMiscRes("PlayerBattle_NoStart", false, AssetPoolId.DEFAULT, true, null);
		leftPlayerChoose.SetMiscRes("PlayerBattle_Choose", true, AssetPoolId.DEFAULT, true, null);
		rightPlayerChoose.SetMiscRes("PlayerBattle_Choose", true, AssetPoolId.DEFAULT, true, null);
	}
	
	void Awake(){
		UIEventListener.Get(go_CloseButton).onClick = OnCloseClick;
		UIEventListener.Get(go_ConfirmButton).onClick = OnConfirmClick;
		tween_ShowIn = GetComponent<UITweener>();
		tween_ShowIn.onFinished = HideGameObject;
		leftPlayerCheckBox.onStateChange = OnChoose;
		
		confirmButtonBoxCollider = go_ConfirmButton.GetComponent<BoxCollider>();
		confirmImageButton = go_ConfirmButton.GetComponent<UIImageButton>();
		
		batGemNumAdjust.OnValueChanged = CheckCofirmButtonEnable;
		batGoldNumAdjust.OnValueChanged = CheckCofirmButtonEnable;
	}
	
	///left 為true選左邊 false選右邊 allFalse為true就全都不選
	void SetCheckBox(bool left,bool allFalse = false){
		bool showRightCheckBox = !allFalse && left;
		bool showLeftCheckBox = !allFalse && !left;
		
		leftPlayerCheckBox.isChecked = showRightCheckBox;
		rightPlayerCheckBox.isChecked = showLeftCheckBox;
		
		leftPlayerCheckBox.checkSprite.alpha = showRightCheckBox ? 1 : 0;
		rightPlayerCheckBox.checkSprite.alpha = showLeftCheckBox ? 1 : 0;
		
		leftPlayerChoose.gameObject.SetActive(showRightCheckBox);
		rightPlayerChoose.gameObject.SetActive(showLeftCheckBox);
	}
	
	void OnConfirmClick(GameObject go){
		// Rejected only when both amounts are below their minimums; one valid amount is enough to
		// go on.
		if(batGemNumAdjust.CurrentValue < batGemNumAdjust.MinClamp && batGoldNumAdjust.CurrentValue < batGoldNumAdjust.MinClamp){
			ConfirmationVO vo = new ConfirmationVO(DataStr.getString("player_battle_betting_wrong"),string.Empty,1,null,true);
			ApplicationFacade.Instance.SendNotification("showConfirmation", vo);			
			return;
		}
		
		int myUid;
		// If the uid does not parse, myUid stays 0.
		int.TryParse(PlayerInfoProxy.Instance().data.uid, out myUid);
		// A player who is one of the match's two fighters may only bet on themselves.
		if (PlayerBattleUtil.HasTargetPlayerInMatch(matchInfoVo, myUid)
		    && GetChoosePlayerId() != myUid) {
			ConfirmationVO vo2 = new ConfirmationVO(DataStr.getString("error.10869"),string.Empty,1,null,false);
			ApplicationFacade.Instance.SendNotification("showConfirmation", vo2);
			return;
		}
		
		if(OnConfirmClickEvent!=null){
			
			PlayerBattleBatVo tempPlayerBattleBatVo = new PlayerBattleBatVo();
			tempPlayerBattleBatVo.matchId = matchInfoVo.matchId;
			tempPlayerBattleBatVo.batPlayerId = GetChoosePlayerId();
			// Amounts are floored before they are sent.
			tempPlayerBattleBatVo.batGemCount = (int)Mathf.Floor(batGemNumAdjust.CurrentValue);
			tempPlayerBattleBatVo.batGoldCount = (int)Mathf.Floor(batGoldNumAdjust.CurrentValue);
			
			if(OnCheckBettingLegal==null || OnCheckBettingLegal(tempPlayerBattleBatVo)){
				OnConfirmClickEvent(tempPlayerBattleBatVo);
				// The panel closes only after a bet passes the check and is dispatched.
				OnCloseClick(gameObject);
			}
		}
	}
	
	void OnCloseClick(GameObject go){
		ShowIn(false);
	}
	
	void PlayShowInTween(bool forward) {
		if (tween_ShowIn == null) {
			return;
		}
		isShow = forward;
		if(forward){
			// Rewinding first makes every show replay from the start instead of resuming
			// mid-tween.
			tween_ShowIn.ResetToBegin();
		}
		tween_ShowIn.Play(forward);
	}
	
	void HideGameObject(UITweener tween) {
		// Changes state only on a mismatch, so a finished show tween leaves an active panel alone.
		if (gameObject.activeSelf != isShow) {
			gameObject.SetActive(isShow);
		}
	}
	
	void SetPlayerHeadPic(){
		if (matchInfoVo!=null) {        
            GDS_CardVO card2 = null;       
            // Each head picture is set only when the avatar maps to a card; otherwise the previous
            // image stays.
            card2 = GDSProxy.Instance.gds_GetCard(matchInfoVo.challenger.avatar);    
            if (card2 != null) {  
				ota_leftPlayerHeadPic.SetLatestCardRes(card2.imgID.ToString(), Card.CardSizeT.SIZE_126_126, AssetPoolId.CARD_126, false);
            } 
			card2 = GDSProxy.Instance.gds_GetCard(matchInfoVo.beChallenger.avatar);    
			if (card2 != null) {  
				ota_rightPlayerHeadPic.SetLatestCardRes(card2.imgID.ToString(), Card.CardSizeT.SIZE_126_126, AssetPoolId.CARD_126, false);
			}
        }
	}
	
	/// <summary>
	/// Fed only by the left checkbox: true highlights the left player, false highlights the right.
	/// </summary>
	void OnChoose(bool state){
		leftPlayerChoose.gameObject.SetActive(state);
		rightPlayerChoose.gameObject.SetActive(!state);
	}
	
	void CheckCofirmButtonEnable(int valur = 0){
		// Skipped while the confirm button is hidden, as in view mode or when a bet already
		// exists.
		if(!confirmButtonBoxCollider.gameObject.activeSelf){return;}
		
		// Clickable when either amount is nonzero and at least its minimum. For example, gem 0
		// with minimum 10 but gold 150 with minimum 100 enables it.
		confirmButtonBoxCollider.enabled = batGemNumAdjust.CurrentValue != 0 && batGemNumAdjust.CurrentValue >= batGemNumAdjust.MinClamp 
			|| batGoldNumAdjust.CurrentValue != 0 && batGoldNumAdjust.CurrentValue >= batGoldNumAdjust.MinClamp;
		confirmImageButton.UpdateImage();
	}
	
	int GetChoosePlayerId(){
		int playerId = 0;
		if(matchInfoVo != null && matchInfoVo.challenger != null && matchInfoVo.beChallenger != null){
			// The left checkbox alone decides: checked means the challenger, unchecked means the
			// challenged player.
			playerId = leftPlayerCheckBox.isChecked ? matchInfoVo.challenger.uid : matchInfoVo.beChallenger.uid;
			return playerId;
		}
		
		// Without both players, the panel hides and an ArgumentNullException propagates to the
		// caller.
		ShowIn(false);
		throw new ArgumentNullException();
	}
}
