/*
 * Holds one page of list rows for the player-battle screens in three pools: match rows, knight
 * rows and challenge rows, all built once by Init and stacked vertically. ResetView makes one pool
 * visible at a time. Callers fill rows through SetContent, which routes by the runtime type of the
 * data, and push later updates through the UpdateChangedContent overloads. Row click events are
 * passed on through this object's public Action fields, and AttachGameTick hooks match and
 * challenge rows into a caller's per-tick delegate. Init must run before any other method, since
 * it creates all arrays.
 */
using UnityEngine;
using System;

public class PlayerBattleCollect : MonoBehaviour {
	public SigleMatchInfo matchInfoPrefab;
	public SiglePlayerInfo playerInfoPrefab;
	public SigleChallengeInfo challengePrefab;
	
	SigleMatchInfo[] arr_matchInfo;
	SiglePlayerInfo[] arr_knightInfo;
	SigleChallengeInfo[] arr_challengeInfo;
	
	Transform mTrans;
	/// <summary>
	/// Local y of the first match and challenge row; knight rows start at knightItemStartPos.
	/// </summary>
	readonly int matchItemStartPos = 150;
	readonly int knightItemStartPos = 180;
	
	/// <summary>
	/// Row pitch, measured from the first row of each pool while it is built.
	/// </summary>
	int offset;
	int perMatchItemCount;
	int perKnightItemCount;
	int perChallengeItemCount;
	/// <summary>
	/// Largest of the three pool sizes, so one loop in ResetView covers every pool.
	/// </summary>
	int mostItemCount;
	
	/// <summary>
	/// Kept so knight rows filled later also hide their challenge button.
	/// </summary>
	bool showKnightChallengeButton = false;
	
	public Action<PlayerBattleSigleMatchInfoVo,bool> OnBatButttonClickAction;
	public Action<PlayerBattleSiglePlayerInfoVo> OnChallengeAction;
	public Action<PlayerBattleSigleChallengeInfoVo> OnBattleAction;
	public Action<PlayerBattleSiglePlayerInfoVo> OnCheckHistroyAction;
	public Action<int> OnReocordAction;
	
	public PlayerBattleSiglePlayerInfoVo MyPlayerInfo{get;set;}
		
	/// <summary>
	/// A null info matches none of the type tests, so it clears row index in every pool long enough
	/// to have that index.
	/// </summary>
	public void SetContent<T>(int index,T info) where T:class{
		if(info is PlayerBattleSigleMatchInfoVo){
			arr_matchInfo[index].SetContent(info as PlayerBattleSigleMatchInfoVo);
		}else if(info is PlayerBattleSiglePlayerInfoVo){
			PlayerBattleSiglePlayerInfoVo temp = info as PlayerBattleSiglePlayerInfoVo;
			// IsSameGrade is set before SetContent so the row has it while filling; this needs
			// MyPlayerInfo.
			arr_knightInfo[index].IsSameGrade = PlayerBattleUtil.GetKnightLevel(temp) == PlayerBattleUtil.GetKnightLevel(MyPlayerInfo);
			arr_knightInfo[index].SetContent(temp);
			// Only hiding is forced here; when the flag is true, the row's own SetContent decides.
			if(!showKnightChallengeButton){
				arr_knightInfo[index].ShowChallengeButton(showKnightChallengeButton);
			}
		}else if(info is PlayerBattleSigleChallengeInfoVo){
			arr_challengeInfo[index].SetContent(info as PlayerBattleSigleChallengeInfoVo);
		}else{
			if(index < perMatchItemCount){
				arr_matchInfo[index].SetContent(null);
			}
			if(index < perKnightItemCount){
				arr_knightInfo[index].SetContent(null);
			}
			if(index < perChallengeItemCount){
				arr_challengeInfo[index].SetContent(null);
			}
		}
	}
	
	/// <summary>
	/// Taken by ref so the handlers are added to the caller's delegate rather than to a copy;
	/// knight rows get no tick.
	/// </summary>
	public void AttachGameTick(ref Action GameTick){
		int length = arr_matchInfo.Length;
		for(int i = 0;i<length;i++){
			GameTick += arr_matchInfo[i].UpdateTimeCountDown;
		}
		
		int length2 = arr_challengeInfo.Length;
		for(int i = 0;i<length2;i++){
			GameTick += arr_challengeInfo[i].OnGameTick;
		}
		
	}
	
	/// <summary>
	/// Offers the change to each knight row in turn and stops at the first row that accepts it or
	/// at the first empty slot. Returns whether any row accepted it.
	/// </summary>
	public bool UpdateChangedContent(PlayerBattleSiglePlayerInfoVo change){
		bool changed = false;
		int length = arr_knightInfo.Length;
		for(int i = 0;i<length;i++){	
			if(arr_knightInfo[i] == null){break;}
			if(arr_knightInfo[i].ChangedContent(change)){
				changed = true;
				break;
			}
		}
		return changed;
	}
	
	/// <summary>
	/// Same search over the match rows.
	/// </summary>
	public bool UpdateChangedContent(PlayerBattleSigleMatchInfoVo change){
		bool changed = false;
		int length = arr_matchInfo.Length;
		for(int i = 0;i<length;i++){	
			if(arr_matchInfo[i] == null){break;}
			if(arr_matchInfo[i].ChangedContent(change)){
				changed = true;
				break;
			}
		}
		return changed;
	}
	
	/// <summary>
	/// Same search over the challenge rows.
	/// </summary>
	public bool UpdateChangedContent(PlayerBattleSigleChallengeInfoVo change){
		bool changed = false;
		int length = arr_challengeInfo.Length;
		for(int i = 0;i<length;i++){	
			if(arr_challengeInfo[i] == null){break;}
			if(arr_challengeInfo[i].ChangedContent(change)){
				changed = true;
				break;
			}
		}
		return changed;
	}
	
	/// <summary>
	/// The flag is also stored for rows filled afterwards.
	/// </summary>
	public void ShowKnightItemChallengeButton(bool show = true){
		showKnightChallengeButton = show;
		for(int i = 0;i<perKnightItemCount;i++){
			arr_knightInfo[i].ShowChallengeButton(show);
		}
	}
	
	public void Init(int perMatchCount,int perKnightCount,int perChallengeCount){
		mTrans = transform;
		arr_matchInfo = new SigleMatchInfo[perMatchCount];
		arr_knightInfo = new SiglePlayerInfo[perKnightCount];
		arr_challengeInfo = new SigleChallengeInfo[perChallengeCount];
		
		perMatchItemCount = perMatchCount;
		perKnightItemCount = perKnightCount;
		perChallengeItemCount = perChallengeCount;
		
		mostItemCount = Mathf.Max(new int[]{perMatchItemCount,perKnightItemCount,perChallengeItemCount});
		Vector3 pos = Vector3.zero;
		for(int i = 0;i<perMatchCount;i++){
			// The first row sits at the start position because i is 0; its measured height then
			// sets the pitch for the rows after it.
			pos.y = matchItemStartPos - offset*i;
			arr_matchInfo[i] = CreateChilde<SigleMatchInfo>(matchInfoPrefab,mTrans);
			arr_matchInfo[i].OnBatClickEvent = OnBatButtonClick;
			arr_matchInfo[i].OnBattleRecordClickEvent = OnRecordClick;
			arr_matchInfo[i].OnCheckHistroyAction = OnCheckHistory;
			arr_matchInfo[i].transform.localPosition = pos;
			if(i == 0){
				// Match rows are spaced by their exact height.
				offset = (int)NGUIMath.CalculateAbsoluteWidgetBounds(arr_matchInfo[i].transform).size.y;
			}
		}
		
		for(int i = 0;i<perKnightCount;i++){
			pos.y = knightItemStartPos - offset*i;
			arr_knightInfo[i] = CreateChilde<SiglePlayerInfo>(playerInfoPrefab,mTrans);
			arr_knightInfo[i].transform.localPosition = pos;
			arr_knightInfo[i].OnChallengeAction = OnChallengeClick;
			arr_knightInfo[i].OnCheckHistroyAction = OnCheckHistory;
			if(i == 0){
				// Knight and challenge rows get 5 extra units of gap. For example, a height of 100
				// gives a pitch of 105 and places knight rows at 180, 75, -30.
				offset = (int)NGUIMath.CalculateAbsoluteWidgetBounds(arr_knightInfo[i].transform).size.y + 5;
			}
		}
		
		for(int i = 0;i<perChallengeCount;i++){
			pos.y = matchItemStartPos - offset*i;
			arr_challengeInfo[i] = CreateChilde<SigleChallengeInfo>(challengePrefab,mTrans);
			arr_challengeInfo[i].transform.localPosition = pos;
			arr_challengeInfo[i].OnBattleAction = OnBattleClick;
			arr_challengeInfo[i].OnHeadPicAction = OnCheckHistory;
			if(i == 0){
				offset = (int)NGUIMath.CalculateAbsoluteWidgetBounds(arr_challengeInfo[i].transform).size.y + 5;
			}
		}
		
		// Any UIPanel on this object is destroyed at once rather than at the end of the frame.
		UIPanel panel = gameObject.GetComponent<UIPanel>();
		if(panel != null){
			DestroyImmediate(panel);
		}
		// Starts with the match rows visible.
		ResetView(PlayerBattleViewState.Match);
	}
	
	public void ResetView(PlayerBattleViewState viewState){
		bool isMatch = viewState == PlayerBattleViewState.Match;
		bool isKnight = viewState == PlayerBattleViewState.KnightLevel;
		bool isChallenge = viewState == PlayerBattleViewState.Challenge;
		
		for(int i = 0;i<mostItemCount;i++){	
			if(i < perMatchItemCount){
				arr_matchInfo[i].gameObject.SetActive(isMatch);
			}
			if(i < perKnightItemCount){
				arr_knightInfo[i].gameObject.SetActive(isKnight);
			}
			if(i < perChallengeItemCount){
				arr_challengeInfo[i].gameObject.SetActive(isChallenge);
			}
		}
	}
	
	/// <summary>
	/// The clone's local position, rotation and scale are reset after parenting, so the transform
	/// saved in the prefab does not carry over.
	/// </summary>
	T CreateChilde<T>(T prefab,Transform parent) where T:MonoBehaviour{
		T tChild = Instantiate(prefab) as T;
		tChild.transform.parent = parent;
		tChild.transform.localPosition = Vector3.zero;
		tChild.transform.localRotation = Quaternion.identity;
		tChild.transform.localScale = Vector3.one;
		return tChild;
	}
	
	/// <summary>
	/// Each relay ignores the event when no listener is set.
	/// </summary>
	void OnBatButtonClick(PlayerBattleSigleMatchInfoVo matchInfo,bool checkMyBettingInfo){
		if(OnBatButttonClickAction!=null){
			OnBatButttonClickAction(matchInfo,checkMyBettingInfo);
		}
	}
	
	void OnChallengeClick(PlayerBattleSiglePlayerInfoVo opponentInfo){
		if(OnChallengeAction!=null){
			OnChallengeAction(opponentInfo);
		}
	}
	
	void OnRecordClick(int matchId){
		if(OnReocordAction!=null){
			OnReocordAction(matchId);
		}
	}
	
	void OnBattleClick(PlayerBattleSigleChallengeInfoVo vo){
		if(OnBattleAction!=null){
			OnBattleAction(vo);
		}
	}
	
	void OnCheckHistory(PlayerBattleSiglePlayerInfoVo playerInfo){
		if(OnCheckHistroyAction!=null){
			OnCheckHistroyAction(playerInfo);
		}
	}
}
