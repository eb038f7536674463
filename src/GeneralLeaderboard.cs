/*
 * Fills a board from a LeaderboardUserVO. Rows are pooled: the list grows to the largest top list
 * seen, and extra rows are hidden rather than destroyed. The player's own row is filled
 * separately. SetShowMyDetails rewrites the flag on the stored VO and rebuilds everything from it.
 */
using UnityEngine;
using System.Collections.Generic;

/**
 * The general leaderboard screen (Prefabs/GeneralLeaderboard): the top list of the chosen board and the player's own row.
 */
public class GeneralLeaderboard : MonoBehaviour
{
	public GameObject ItemsRoot;
	public UIDraggablePanel dragPanel;
	public GeneralLeaderboardItem itemPrefab;
	public GeneralLeaderboardItem myItem;
	public UILabel SortScoreName;

	List<GeneralLeaderboardItem> itemList = new List<GeneralLeaderboardItem>();
	/// <summary>
	/// The last VO shown, kept so SetShowMyDetails can redraw without new data.
	/// </summary>
	LeaderboardUserVO data;

	public void SetDefaultContent(DefaultLeaderboardVO vo)
	{
		SetList(vo);
	}

	public void SetList(LeaderboardUserVO vo)
	{
		data = vo;
		gameObject.SetActive(true);
		if (SortScoreName != null)
		{
			SortScoreName.text = DataStr.getString(vo.SortNameKey);
		}

		int count = vo.TopList == null ? 0 : vo.TopList.Count;
		// Integer division, for example a Type of 20305 gives 2.
		int type = vo.Type / 10000;
		int myRank = vo.Myself != null ? vo.Myself.rank : -1;
		// New rows go 63 units below the previous one; for example, the third row sits at y =
		// -126.
		while (itemList.Count < count)
		{
			GeneralLeaderboardItem item = Instantiate(itemPrefab) as GeneralLeaderboardItem;
			item.transform.parent = ItemsRoot.transform;
			item.transform.localScale = Vector3.one;
			item.transform.localPosition = new Vector3(0, -itemList.Count * 63, -1);
			itemList.Add(item);
		}
		for (int i = 0; i < itemList.Count; i++)
		{
			if (i < count)
			{
				LeaderboardUserInfo info = vo.TopList[i];
				// The top-list row holding the player's own rank shows "-" while ShowMyDetails is
				// 0.
				bool notRank = info.rank == myRank && vo.ShowMyDetails == 0;
				itemList[i].SetContent(info, vo.SortIconName, null, notRank, count, type);
				// Rows alternate backgrounds: index 0 has alpha 1, index 1 has alpha 0, and so on.
				itemList[i].bg.alpha = (i + 1) % 2 == 0 ? 0f : 1f;
			}
			itemList[i].gameObject.SetActive(i < count);
		}
		if (myItem != null)
		{
			myItem.gameObject.SetActive(vo.Myself != null);
			if (vo.Myself != null)
			{
				myItem.SetContent(vo.Myself, vo.SortIconName, null, vo.ShowMyDetails == 0, count, type);
			}
		}
		if (dragPanel != null)
		{
			// Scrolls back to the top after the rows change.
			dragPanel.ResetPosition();
		}
	}

	/** the server accepted to show (1) or hide (0) the player's name */
	public void SetShowMyDetails(int canShowNow)
	{
		if (data == null)
		{
			return;
		}
		data.ShowMyDetails = canShowNow;
		SetList(data);
	}
}
