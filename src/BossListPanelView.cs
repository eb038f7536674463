/*
 * Builds the boss list. SetContent clears the scroll list, adds one item per boss and refreshes
 * the top info. It keeps the data so OnEnable can replay the slide-in tween and rebuild the list.
 * FightBoss raises bossFightHandler for the mediator.
 */
using System;
using UnityEngine;

public class BossListPanelView : MonoBehaviour {
	private BossListVO data;
	public BossListItemView bossListItemPrefab;
	public UITexture bgUt;
	private DScrollList scrollList;
	private TweenPosition aniPosition;
	
	public event EventHandler<SimpleEventArgs> bossFightHandler;
	public ArenaTopInfo topInfo;
	void Awake() {
		this.scrollList = GetComponentInChildren<DScrollList>();
		this.scrollList.itemSpace = 5.0f;
		this.aniPosition = GetComponentInChildren<TweenPosition>();
	}
	void OnEnable() {
		this.aniPosition.ResetToBegin();
		this.aniPosition.Play(true);
		if (this.data != null) {
			this.SetContent(this.data);
		}
	}
	
	public void SetContent(BossListVO vo) {
		this.data = vo;
		this.scrollList.RemoveAll();
		// A null boss array gives zero rows, so the list is only cleared.
		int i = vo.bossList !=null ? vo.bossList.Length : 0;
		for (int j = 0; j < i; j++) {
			BossListItemView cell = GameObject.Instantiate(this.bossListItemPrefab) as BossListItemView;
			this.scrollList.AddItem(cell.gameObject);
			cell.SetContent(vo.bossList[j]);
		}
		this.UpdateTop();
	}
	
	private void UpdateTop() {
		this.topInfo.SetContent(false, true);
	}
	
	public void FightBoss(BossItemVO data) {
		if (this.bossFightHandler != null) {
			bossFightHandler(this, new SimpleEventArgs(data));
		}
	}
}
