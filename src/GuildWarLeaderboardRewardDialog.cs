/*
 * Shows the guild league reward dialog. SetContent clears the scroll panel and fills the detail
 * text, then instantiates one reward item per season, sorted by descending id, and stacks them
 * vertically. A screen mask is shown while the dialog is enabled and removed when it is disabled.
 */
using UnityEngine;
using System;

public class GuildWarLeaderboardRewardDialog : MonoBehaviour {
	
	public GuildWarLeaderboardRewardItem itemPrefab;
	
	public UIDraggablePanel dragPanel;
	
	public UILabel lblTitle;
	public UILabel lblDetailTitle;

	public NoticeItem detailDesc;
	public Transform detail;

	public UILabel lblCurrentLeague;
	
	void OnEnable(){
		
		MainContainer.ShowScreenMask(true, false, false, null, null, 0.6f);
	}
	
	void OnDisable() {
		MainContainer.ShowScreenMask(false, false, false, null, null, 0.6f);
	}

	private float mOffsetY;
	
	/// <summary>
	/// Keeps the detail transform and destroys every other child; Unity defers Destroy to the end
	/// of the frame, so childCount stays stable during the loop.
	/// </summary>
	private void ResetList(){
		dragPanel.ResetPosition();
		for(int i = 0, cnt = dragPanel.transform.childCount; i < cnt; i++){
			Transform tm = dragPanel.transform.GetChild(i);
			if(tm == detail){
				continue;
			}
			GameObject.Destroy(tm.gameObject);
		}
	}
	
	public void SetContent(GuildWarRewardVO vo){
		show(true);
		ResetList();
		
		
		lblTitle.text = DataStr.getString("guild.leagueReward.title.reward");
		lblDetailTitle.text = DataStr.getString("guild.leagueReward.title.detail");
		detailDesc.SetContent(string.Empty, DataStr.getString("guild.leagueReward.text.detail"), true);

		// The first item starts below the detail background and the current league label, plus 20
		// units.
		mOffsetY = detailDesc.sp_bg.transform.localScale.y + lblCurrentLeague.transform.localScale.y + 20;
		// Sorts in place with the highest season id first.
		Array.Sort<GuildWarRewardSeasonVO>(vo.rewards, delegate(GuildWarRewardSeasonVO a, GuildWarRewardSeasonVO b) { return b.id.CompareTo( a.id ); });
		for(int i = 0, cnt = vo.rewards.Length; i < cnt; i++){
			GuildWarLeaderboardRewardItem item = (GameObject.Instantiate(itemPrefab) as GuildWarLeaderboardRewardItem);
			item.updateContents(vo.id, vo.rewards[i]);
			item.card_Prefab.TouchToOpenCardProfile = true;
			AddItem(item.transform);
		}

		lblCurrentLeague.text = DataStr.getString("guild.leagueReward.text.currentLeague") + " : " + DataStr.getString("guild.leaguepreseason.leaguename" + vo.id);
	}
	
	private void AddItem(Transform t){
		
		t.transform.parent = dragPanel.transform;
		t.transform.localScale = Vector3.one;
		t.localPosition = new Vector3(0, -mOffsetY, 0);
		
		
		Bounds bound = NGUIMath.CalculateRelativeWidgetBounds(t);
		float h = bound.size.y;
		
		// Each item sits at the running offset, which then grows by the item's measured height
		// plus 10; e.g. offset 150 and a 200-unit item put the next one at -360.
		mOffsetY += h + 10;
	}
	
	public void onCloseClick() {
		show(false);
	}
	
	public void show(bool show = true){
		this.gameObject.SetActive(show);
	}
}
