/*
 * Shows one player's match history as pages of match rows that the user drags through. A
 * UIDraggablePages control recycles a fixed pool of three PlayerBattleCollect views, each built
 * with three match rows. Whenever a view is created or a page comes into view, its rows are
 * refilled from the stored games array by page index. Reset does one-time setup and leaves the
 * view hidden; SetContent then opens it for a player and rewinds to the first page.
 */
using System;
using UnityEngine;

public class PlayerBattleHistoryView:MonoBehaviour
{
	public SiglePlayerInfo playerInfo;
	public SigleMatchInfo sigleMatchViewPrefab;
	public PlayerBattleCollect collectPrefab;
	public UIDraggablePages dragPage;
	public GameObject go_closeButton;
	
	UITweener showInTween;
	public Action<int> OnRecordAction;
	
	readonly int collectCount = 3;
	readonly int perCollectItemCount = 3;
	
	/// <summary>
	/// Guards Init so Reset can be called more than once.
	/// </summary>
	bool alreadInit = false;
	
	PlayerBattleSigleMatchInfoVo[] gamesInfoVo;
	PlayerBattleCollect[] arr_collect;
	PlayerBattleCollect curCollect;
	
	public void SetContent(PlayerBattleSiglePlayerInfoVo playerInfoVo,PlayerBattleSigleMatchInfoVo[] games){
		if(playerInfoVo == null){
			ShowIn(false);
			return;	
		}
		
		ShowIn();
		gamesInfoVo = games;
		CalDragPageMaxCount(games == null ? 0 : games.Length);
		playerInfo.SetContent(playerInfoVo);
	}
	
	public void Reset(){
		Init();
		SetContent(null,null);
	}
	
	void Init(){	
		if(alreadInit){return;}
		alreadInit = true;
		showInTween = GetComponent<UITweener>();
		// When the tween ends, the object stays active only if its scale is exactly Vector3.one.
		showInTween.onFinished = delegate(UITweener b) {   
			bool activeState = showInTween.transform.localScale == Vector3.one ? true : false;
			if (showInTween.gameObject.activeSelf != activeState) {
				showInTween.gameObject.SetActive(activeState);
			}
        };
		UIEventListener.Get(go_closeButton).onClick = OnCloseButtonClick;
		
		arr_collect = new PlayerBattleCollect[collectCount];
		dragPage.InitPage(collectCount,Vector2.up*450,collectCount,CreatePageView,SetCollectContent,PageSwitched,13,false);
		dragPage.SetCurrentPage(0);
		ShowIn(false);
	}
	
	/// <summary>
	/// Stores the new view in the first empty pool slot, or in slot 0 when every slot is taken.
	/// </summary>
	bool CreatePageView(int pageIdx, ref GameObject pageViewObj){
		int index = 0;
		for(int i = 0;i<collectCount;i++){
			if(arr_collect[i]==null){
				index = i;
				break;	
			}
		}
		
		PlayerBattleCollect collect = Instantiate(collectPrefab) as PlayerBattleCollect;
		pageViewObj = collect.gameObject;
		collect.OnReocordAction = OnRecordBattleClick;
		// Three match rows and no knight or challenge rows.
		collect.Init(collectCount,0,0);
		collect.ResetView(PlayerBattleViewState.Match);
		arr_collect[index] = collect;
		return true;
	}
	
	void SetCollectContent(int pageIdx, ref GameObject pageViewObj, bool isCrtPage){
		curCollect = pageViewObj.GetComponent<PlayerBattleCollect>();
		SetCollectContent(curCollect,pageIdx,gamesInfoVo);
	}
	
	void PageSwitched(int pageIdx,GameObject pageView){
		curCollect = pageView.GetComponent<PlayerBattleCollect>();
		SetCollectContent(curCollect,pageIdx,gamesInfoVo);
	}
	
	void CalDragPageMaxCount(int count){
		// For example, 7 games give ceil(7/3) = 3 pages, and 0 games still give one page.
		int max = Mathf.CeilToInt((float)count/(float)collectCount);
		max = Mathf.Max(max,1);
		dragPage.SetMaxPageNum(max);
		dragPage.SetCurrentPage(0);
	}
	
	/// <summary>
	/// Fills pool slot i with page page+i; empty slots are skipped but still move the page forward.
	/// </summary>
	void SetCollectContent(int page, PlayerBattleSigleMatchInfoVo[] games){
		for(int i = 0;i<collectCount;i++){
			if(arr_collect[i]!=null){
				SetCollectContent(arr_collect[i], page, games);
			}
			page++;
		}
	}
	
	/// <summary>
	/// Page p shows games p*3 to p*3+2. For example, page 2 of 7 games shows game 6 and clears the
	/// last two rows.
	/// </summary>
	void SetCollectContent(PlayerBattleCollect curCollect, int curPage, PlayerBattleSigleMatchInfoVo[] games){
		int length =  games == null ? 0 :games.Length;
		
		int gameIdStart = curPage * perCollectItemCount;//每個頁面item起始的id
		for(int i = 0;i<perCollectItemCount;i++){
			if(gameIdStart < length){
				curCollect.SetContent<PlayerBattleSigleMatchInfoVo>(i,games[gameIdStart]);
			}else{
				curCollect.SetContent<PlayerBattleSigleMatchInfoVo>(i,null);
			}	
			gameIdStart++;
		}
	}
	
	void ShowIn(bool showIn = true){
		if(showIn){
			gameObject.SetActive(true);
			showInTween.ResetToBegin();
		}
		showInTween.Play(showIn);
		ApplicationFacade.Instance.SendNotification("module_player_battle_mask", showIn);
		// Ends with the active state equal to showIn, so hiding also deactivates at once.
		gameObject.SetActive(showIn);
	}
	
	void OnCloseButtonClick(GameObject go){
		ShowIn(false);
		// Dropping the games and clearing every pooled row keeps old history from showing when the
		// view next opens.
		gamesInfoVo = null;
		SetCollectContent(0,null);
	}
	
	void OnRecordBattleClick(int id){
		if(OnRecordAction!=null){
			OnRecordAction(id);
		}
	}
}
