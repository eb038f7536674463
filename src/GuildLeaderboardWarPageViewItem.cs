/*
 * Shows one guild war leaderboard row (rank medal, name, members, victories, defeats) and forwards
 * clicks on it to the object set as scrollViewManager.
 */
using UnityEngine;

public class GuildLeaderboardWarPageViewItem : MonoBehaviour
{
	public GuildWarLeaderboardItem vo;

	public UISprite rankSprite;
	public UILabel rankLabel;
	public UILabel nameLabel;

	public UILabel membersLabel;
	public UILabel victoryLabel;
	public UILabel defeatLabel;

	public GameObject scrollViewManager;
	private CrestSetting cs;


	public static int indexInList = 0;

	private void Start()
	{
		UIEventListener.Get(gameObject).onClick = LBItemClick;
	}

	private void OnDistory()
	{
		indexInList = 0;
	}

	public virtual void SetContent(GuildWarLeaderboardItem voValue)
	{
		// A null argument keeps the previous vo, so the row is redrawn from the old data.
		if (voValue != null)
		{
			vo = voValue;
		}
		rankLabel.text = vo.rank.ToString();
		rankSprite.gameObject.SetActive(true);
		// Ranks 1 to 3 get medal sprites; any other rank, including 0, gets the plain icon.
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
		nameLabel.text = vo.name;

		victoryLabel.text = vo.victory.ToString();
		defeatLabel.text = vo.defeat.ToString();

		membersLabel.text = vo.members.ToString() + "/" + vo.maxMember.ToString();
	}

	public void LBItemClick(GameObject go)
	{
	    // SendMessage calls LBItemClick with vo on the scrollViewManager object, which must be set
	    // before the first click.
	    scrollViewManager.SendMessage("LBItemClick", vo);
	}

	public void HideRank()
	{
		rankLabel.gameObject.SetActive(false);
		rankSprite.gameObject.SetActive(false);
	}
}
