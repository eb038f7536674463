using System;
using UnityEngine;

/**
 * One row of a leaderboard (GuildWarLeaderboard): rank (a medal for the top three), name, and the
 * value it is sorted by with its icon. A row whose player keeps his name hidden (notRank) shows no name.
 */
public class GeneralLeaderboardItem : MonoBehaviour
{
	public UIWidget bg;
	public UISprite rankSprite;
	public UILabel rankLabel;
	public UILabel nameLabel;
	public UILabel scoreLabel;
	public UISprite scoreIcon;

	private LeaderboardUserInfo info;
	private Action<LeaderboardUserInfo> onClick;

	void Start()
	{
		UIEventListener.Get(gameObject).onClick = OnItemClick;
	}

	/** count (rows in the board) and type (the board's kind) are given by the board; onClick may be null. */
	public void SetContent(LeaderboardUserInfo vo, string sortIconName, Action<LeaderboardUserInfo> onClick, bool notRank, int count, int type)
	{
		info = vo;
		this.onClick = onClick;
		rankLabel.text = vo.rank.ToString();
		switch (vo.rank)
		{
			case 1:
				rankSprite.spriteName = "battle_icon_medal_gold";
				break;
			case 2:
				rankSprite.spriteName = "battle_icon_medal_silver";
				break;
			case 3:
				rankSprite.spriteName = "battle_icon_medal_cuprum";
				break;
			default:
				rankSprite.spriteName = "battle_icon";
				break;
		}
		nameLabel.text = notRank ? "-" : vo.name;
		scoreLabel.text = vo.score;
		if (scoreIcon != null)
		{
			scoreIcon.gameObject.SetActive(!string.IsNullOrEmpty(sortIconName));
			scoreIcon.spriteName = sortIconName;
		}
	}

	private void OnItemClick(GameObject go)
	{
		if (onClick != null && info != null)
		{
			onClick(info);
		}
	}
}
