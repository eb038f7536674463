using UnityEngine;

/**
 * Dialog listing the rewards just won (gacha tiers, boss tower, world boss, friend invites),
 * one slot per reward; closing it calls closeCallback once.
 */
public class TierGachaRewardDialog : MonoBehaviour
{
	public System.Action closeCallback;

	public UILabel TitleText;
	public ExtraReward[] rewards;

	public void show(bool show = true)
	{
		gameObject.SetActive(show);
	}

	void OnEnable()
	{
		MainContainer.ShowScreenMask(true);
	}

	void OnDisable()
	{
		MainContainer.ShowScreenMask(false);
	}

	/** gradeScore / eventItemId: -1 when the rewards are not graded and come from no event item */
	public void setRewards(QuestRewardNewVO[] rewardsList, int gradeScore = -1, int eventItemId = -1)
	{
		for (int i = 0; i < rewards.Length; i++)
		{
			bool used = rewardsList != null && i < rewardsList.Length;
			rewards[i].gameObject.SetActive(used);
			if (used)
			{
				rewards[i].reward.SetContentCustomly(rewardsList[i]);
			}
		}
	}

	/** key: a DataStr key */
	public void SetTitleText(string key)
	{
		TitleText.text = DataStr.getString(key);
	}

	public void onCloseClick()
	{
		SoundHelper.PlaySFX("UI/Button/Tap");
		show(false);
		if (closeCallback != null)
		{
			System.Action callback = closeCallback;
			closeCallback = null;
			callback();
		}
	}
}
