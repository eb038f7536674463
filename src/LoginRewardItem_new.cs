/*
 * Shows one daily login bonus as a row of reward icons, a countdown and a collect button.
 * SetContent reads a DailyBonusVO whose countDown sign picks the state: negative means the reward
 * can be collected now, so the button shows; zero or positive hides it. The reward icons are
 * pooled under rewardRoot and reused on later calls, and any surplus icons are hidden. Start must
 * run first, since it wires the button click and the timer callbacks. A click zeroes the timer,
 * hides the button and raises CollectClick.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using PrivetorLab.Core;

public class LoginRewardItem_new : MonoBehaviour
{
	[SerializeField]private CommonReward		rewardItemPrefab;

	[SerializeField]private GameObject			rewardRoot;
	[SerializeField]private GameObject			go_collectBtn;

	[SerializeField]private CountDown			countDown;
	[SerializeField]private Ext_UIAnchor[]		resizeItems;

	/// <summary>
	/// Created on first use in SetReward and only ever grows; slots beyond the current reward count
	/// are hidden, not destroyed.
	/// </summary>
	private List<CommonReward>					rewardItems;
	/// <summary>
	/// Caps the table width, so 8 rewards lay out in 6 columns and 3 rewards in 3.
	/// </summary>
	private readonly int						rewardMaxColumns		= 6;

	public event Action							CollectClick;


	void Start ()
	{
		UIEventListener.Get(go_collectBtn).onClick = RewardCollect;
		countDown.bEndHide			= true;
		countDown.bAutoChangeFormat = true;
		countDown.OnTimeUp			= OnTimeUp;
	}



	public void SetContent(DailyBonusVO dailyBonusVO)
	{
		if (dailyBonusVO == null)
		{
			DefualtView();
			return;
		}

		SetCollectBtnEnable(dailyBonusVO.countDown);
		SetReward(dailyBonusVO.reward);

		if (dailyBonusVO.countDown < 0)
		{
			countDown.suffix = DataStr.getString("loginRewards.Information.expires");
		}
		else
		{
			countDown.suffix = DataStr.getString("loginRewards.Information.canClaim");
		}

		// The timer always counts a positive number, so -3600 and 3600 both show 3600 seconds;
		// only the suffix and the button state keep the sign.
		countDown.CountDownSecond = Mathf.Abs(dailyBonusVO.countDown);

		// Re-anchors after a 50 delay through FPSDisplay.SetTimeout, after the reward icons have
		// been set.
		FPSDisplay.SetTimeout(50, ()=>
		                      {
			Resize();
		});


	}

	private void SetReward(RewardVO rewardVO)
	{
		if (rewardVO == null)
			return;

		if (rewardItems == null)
		{
			rewardItems = new List<CommonReward>();
		}

		var cardCount		= rewardVO.card != null ? rewardVO.card.Length : 0;
		var itemCount		= rewardVO.extra != null ? rewardVO.extra.Length : 0;
		// Counts the slots still missing: 2 cards and 3 extras with 4 pooled slots creates 1 more;
		// a negative value creates none and the loop hides the extra slots.
		var createCount		= cardCount + itemCount - rewardItems.Count;
		RewardBaseVO baseVO;
		int cardIndex		= 0;
		int itemIndex		= 0;

		if (createCount > 0)
		{
			CreateRewardItem(createCount);
		}

		for (int i = 0; i < rewardItems.Count; i++)
		{
			rewardItems[i].gameObject.SetActive(true);
			// Cards fill the first slots and extras follow, so with cardCount 2, slot 3 shows
			// extra[1].
			itemIndex		= i - cardCount;
			if (i < cardCount)
			{
				// 卡片
				rewardItems[i].SetContentCustomly(2, rewardVO.card[i].baseId, 1, true, false, true, false, false);
			}
			else if (itemIndex < itemCount)
			{
				// 道具
				baseVO		= rewardVO.extra[itemIndex];
				rewardItems[i].SetContentCustomly(1, baseVO.subtype, baseVO.count, true, true, true, false, false);
			}
			else
			{
				// Clears and hides surplus slots left over from a larger earlier reward.
				rewardItems[i].SetContent(null);
				rewardItems[i].gameObject.SetActive(false);
			}

		}


		FPSDisplay.SetTimeout(50, ()=>
		{
			UITable uiTable		= rewardRoot.GetComponent<UITable>();
			// Sets the column count from the current reward count, not from the pool size.
			uiTable.columns		= Mathf.Min(rewardMaxColumns, cardCount + itemCount);
			uiTable.Reposition();
		});
	}


	private void CreateRewardItem(int createCount)
	{
		for (int i = 0; i < createCount; ++i)
		{
			var item	= NGUITools.AddChild(rewardRoot, rewardItemPrefab.gameObject).GetComponent<CommonReward>();
			rewardItems.Add(item);
		}
	}

	private void DefualtView()
	{
		// Passing 0 counts as not available, so the collect button is hidden.
		SetCollectBtnEnable(0);
	}

	private void RewardCollect(GameObject go)
	{
		// With no subscriber the click does nothing, and the button and timer keep their state.
		if (CollectClick != null)
		{
			countDown.CountDownSecond = 0f;
			go_collectBtn.gameObject.SetActive(false);
			CollectClick();
		}
	}

	private void SetCollectBtnEnable(int timeCountDown)
	{
		// 判断数值时间是否在，如果在，不显示。
		bool isAvailable			= timeCountDown < 0;
		// Shown only for a negative countdown.
		go_collectBtn.SetActive(isAvailable);
	}


	private void Resize()
	{
		if (resizeItems == null || resizeItems.Length < 1)
			return;

		foreach (var uiAnchor in resizeItems)
			uiAnchor.Reanchor();
	}


	/// <summary>
	/// When the timer runs out, the collect button is hidden.
	/// </summary>
	private void OnTimeUp(GameObject go)
	{
		SetCollectBtnEnable(0);
	}
}
