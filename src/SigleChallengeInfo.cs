using UnityEngine;
using System;

/**
 * One received challenge of the player battle (duel): the challenger, the time left to answer, and the fight button.
 */
public class SigleChallengeInfo : MonoBehaviour
{
	public UILabel lab_name;
	public UILabel lab_countDown;
	public GameObject btn_battle;
	public GameObject btn_headPic;

	public Action<PlayerBattleSigleChallengeInfoVo> OnBattleAction;
	public Action<PlayerBattleSiglePlayerInfoVo> OnHeadPicAction;

	PlayerBattleSigleChallengeInfoVo data;

	void Start()
	{
		UIEventListener.Get(btn_battle).onClick = OnBattleClick;
		UIEventListener.Get(btn_headPic).onClick = OnHeadPicClick;
	}

	public void SetContent(PlayerBattleSigleChallengeInfoVo vo)
	{
		data = vo;
		gameObject.SetActive(vo != null);
		if (vo == null)
		{
			return;
		}
		lab_name.text = vo.challenger == null ? string.Empty : vo.challenger.name;
		ShowCountDown();
	}

	/** takes the changed challenge when it comes from the challenger shown here */
	public bool ChangedContent(PlayerBattleSigleChallengeInfoVo vo)
	{
		if (data == null || vo == null || data.challenger == null || vo.challenger == null || data.challenger.uid != vo.challenger.uid)
		{
			return false;
		}
		SetContent(vo);
		return true;
	}

	/** called once a second */
	public void OnGameTick()
	{
		if (data == null || data.countDown <= 0)
		{
			return;
		}
		data.countDown--;
		ShowCountDown();
	}

	void ShowCountDown()
	{
		lab_countDown.text = PrideRo.Utils.ts2HMS(data.countDown);
		btn_battle.SetActive(data.countDown > 0);
	}

	void OnBattleClick(GameObject go)
	{
		if (OnBattleAction != null && data != null)
		{
			OnBattleAction(data);
		}
	}

	void OnHeadPicClick(GameObject go)
	{
		if (OnHeadPicAction != null && data != null && data.challenger != null)
		{
			OnHeadPicAction(data.challenger);
		}
	}
}
