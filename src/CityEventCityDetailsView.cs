using UnityEngine;

/// <summary>
/// The player's standing in a city event, shown in the quest map: score (with the event's score item), rank,
/// and the score and reward of the next grade. A score or rank of -1 keeps the one shown.
/// </summary>
public class CityEventCityDetailsView : MonoBehaviour
{
	public UILabel scoreLabel;
	public UILabel rankLabel;
	public UILabel nextRewardScoreLabel;
	public CommonReward nextRewardIcon;
	public GameObject CurrencyIconRoot;
	public CommonReward CurrencyIconPrefab;
	CommonReward CurrencyIcon;

	int mScore;
	int mRank;

	/// <summary>
	/// Tells the player that the city event has ended (or, bHidden, is no longer open).
	/// </summary>
	public static void ShowTimeOutAlert(bool bHidden, bool ignoreMask)
	{
		string key = bHidden ? "cityEvent.timeout.hide" : "cityEvent.timeout.end";
		ConfirmationVO vo = new ConfirmationVO(DataStr.getString(key), string.Empty, ConfirmationVO.BUTTON_OK, null, ignoreMask);
		ApplicationFacade.Instance.SendNotification("showConfirmation", vo);
	}

	/// <summary>
	/// Shows the score item scoreId in an icon made from prefab under root (made the first time, then reused).
	/// </summary>
	public static void SetCurrencyIcon(GameObject root, CommonReward prefab, int scoreId, ref CommonReward icon)
	{
		if (icon == null)
		{
			if (root == null || prefab == null)
			{
				return;
			}
			icon = NGUITools.AddChild(root, prefab.gameObject).GetComponent<CommonReward>();
		}
		icon.SetContentCustomly(1, scoreId, 0, false, false, false);
	}

	public void SetContent(int scoreId, int score, int rank, int nextRewardScore, QuestRewardNewVO nextReward, bool bAnimate = true)
	{
		SetCurrencyIcon(CurrencyIconRoot, CurrencyIconPrefab, scoreId, ref CurrencyIcon);
		SetContent(score, rank, nextRewardScore, nextReward, bAnimate);
	}

	/// <summary>
	/// bAnimate: a changed score gives its label a short punch.
	/// </summary>
	public void SetContent(int score, int rank, int nextRewardScore, QuestRewardNewVO nextReward, bool bAnimate = true)
	{
		if (score >= 0)
		{
			if (bAnimate && score != mScore && scoreLabel != null)
			{
				GameObject go = scoreLabel.gameObject;
				TweenScale.Begin(go, 0.15f, Vector3.one * 1.3f).onFinished = t => TweenScale.Begin(go, 0.15f, Vector3.one);
			}
			mScore = score;
		}
		if (rank >= 0)
		{
			mRank = rank;
		}

		if (scoreLabel != null)
		{
			scoreLabel.text = mScore.ToString();
		}
		if (rankLabel != null)
		{
			rankLabel.text = mRank > 0 ? mRank.ToString() : "-";
		}
		if (nextRewardScoreLabel != null)
		{
			nextRewardScoreLabel.text = nextRewardScore.ToString();
		}
		if (nextRewardIcon != null)
		{
			nextRewardIcon.gameObject.SetActive(nextReward != null);
			if (nextReward != null)
			{
				nextRewardIcon.SetContent(nextReward);
			}
		}
	}
}
