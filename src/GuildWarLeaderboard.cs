/*
 * Renders a guild war leaderboard using a fixed pool of ten GeneralLeaderboardItem rows created
 * once in Awake. Both SetList overloads end in the LeaderboardUserVO version. That version fills
 * the first rows from TopList, hides the remaining rows and resets the scroll panel.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class GuildWarLeaderboard : MonoBehaviour {
	public GameObject ItemsRoot;

	public UIDraggablePanel dragPanel;
	public GeneralLeaderboardItem itemPrefab;

		
	public UILabel SortScoreName;

	List<GeneralLeaderboardItem> itemList = new List<GeneralLeaderboardItem>();
	int nMax = 10;

	void Awake() {
		for (int i = 0; i < nMax; i++) {
			GeneralLeaderboardItem item = GameObject.Instantiate( itemPrefab) as GeneralLeaderboardItem;
			item.transform.parent = ItemsRoot.transform;
			item.transform.localScale = Vector3.one;
			// Rows step 63 units downwards; every second row gets a transparent background, giving
			// alternating stripes.
			item.transform.localPosition = new Vector3(0, -i*63, -1);

			itemList.Add(item);
			if ((i+1) % 2 == 0) {
				item.bg.alpha = 0f;
			}
		}
	}



	void Start() {
	}

	void OnEnable() {
	}

	void OnDisable() {
	}

	public void SetList(ArenaRankingListVO vo)
	{
		if (vo == null) {
			return;
		}
		// Converts arena ranking entries into LeaderboardUserInfo, turning points into a string
		// score.
		LeaderboardUserVO tmpvo = new LeaderboardUserVO();
		tmpvo.TopList = new List<LeaderboardUserInfo>();
		for(int i=0;i<vo.result.Count;i++)
		{
			LeaderboardUserInfo info = new LeaderboardUserInfo();
			info.name = vo.result[i].name;
			info.rank = vo.result[i].rank;
			info.score = vo.result[i].points.ToString();
			info.uid = vo.result[i].uid;
			tmpvo.TopList.Add(info);
		}
		
		SetList(tmpvo);
	}

	public void SetDefaultContent(DefaultLeaderboardVO vo)
	{
		SetList(vo);
	}

	private int GetLeaderboardType(LeaderboardUserVO avo)
	{
		// Integer division drops the last four digits, e.g. Type 40012 gives 4.
		return avo.Type / 10000;
	}

	public void SetList(LeaderboardUserVO avo)
	{
		base.gameObject.SetActive(true);
		if (SortScoreName != null) {
			SortScoreName.text = DataStr.getString(avo.SortNameKey);
		}
		
		int cnt = avo.TopList.Count;
		// At most nMax rows are filled; e.g. 4 entries fill rows 0 to 3 and hide rows 4 to 9.
		int Top = Mathf.Min(cnt, nMax);
		string SortIconName = avo.SortIconName;
		int UidPointsSeasonSeasonId= avo.Myself.rank;
		int type = GetLeaderboardType(avo);
		
		for (int i = 0; i < nMax; i++) {
			bool notRank;
			if (i < Top) {
				// A row whose rank matches the player's own rank shows the player's name and gets
				// notRank from ShowMyDetails == 0; other rows get notRank when the name is empty
				// or at most two characters.
				if (UidPointsSeasonSeasonId == avo.TopList[i].rank) {
					notRank = avo.ShowMyDetails == 0;
					avo.TopList[i].name = avo.Myself.name;
				} else {
					notRank = string.IsNullOrEmpty(avo.TopList[i].name) || avo.TopList[i].name.Length <= 2;
				}
				itemList[i].SetContent(avo.TopList[i], SortIconName, null, notRank, avo.TopList.Count, type);
			}
			
			if ((i+1) % 2 == 0) {
				itemList[i].bg.alpha = 0f;
			}
			itemList[i].gameObject.SetActive(i < Top);
		}
		
		dragPanel.ResetPosition();
	}

	public void onCloseClick(){
		base.gameObject.SetActive(false);
	}
}
