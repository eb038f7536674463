/*
 * Shows one duel match and counts its time down. While time is left the bet button and countdown
 * show; after that only the record button shows. The owner passes new match data through
 * ChangedContent, which only takes data with the same matchId, and calls UpdateTimeCountDown once
 * a second. Clicks go out through the three Action fields, each only when it is set and there is
 * data.
 */
using UnityEngine;
using System;

/**
 * One match row of the player battle (duel): the two players, the time until the fight, and the bet / record buttons.
 */
public class SigleMatchInfo : MonoBehaviour
{
	public UILabel lab_leftName;
	public UILabel lab_rightName;
	public UILabel lab_countDown;
	public GameObject btn_bat;
	public GameObject btn_record;
	public GameObject btn_leftHead;
	public GameObject btn_rightHead;

	public Action<PlayerBattleSigleMatchInfoVo, bool> OnBatClickEvent;
	public Action<int> OnBattleRecordClickEvent;
	public Action<PlayerBattleSiglePlayerInfoVo> OnCheckHistroyAction;

	PlayerBattleSigleMatchInfoVo data;

	void Start()
	{
		UIEventListener.Get(btn_bat).onClick = OnBatClick;
		UIEventListener.Get(btn_record).onClick = OnRecordClick;
		// The lambdas read data at click time, so they follow later SetContent calls.
		UIEventListener.Get(btn_leftHead).onClick = (go) => CheckHistory(data == null ? null : data.challenger);
		UIEventListener.Get(btn_rightHead).onClick = (go) => CheckHistory(data == null ? null : data.beChallenger);
	}

	public void SetContent(PlayerBattleSigleMatchInfoVo vo)
	{
		data = vo;
		gameObject.SetActive(vo != null);
		if (vo == null)
		{
			return;
		}
		lab_leftName.text = vo.challenger == null ? string.Empty : vo.challenger.name;
		lab_rightName.text = vo.beChallenger == null ? string.Empty : vo.beChallenger.name;
		// With countDown 0 or less only the record button shows, so the two buttons are never both
		// active.
		btn_bat.SetActive(vo.countDown > 0);
		btn_record.SetActive(vo.countDown <= 0);
		ShowCountDown();
	}

	/** takes the changed match when it is the one shown here */
	public bool ChangedContent(PlayerBattleSigleMatchInfoVo vo)
	{
		if (data == null || vo == null || data.matchId != vo.matchId)
		{
			return false;
		}
		SetContent(vo);
		return true;
	}

	/** called once a second */
	public void UpdateTimeCountDown()
	{
		if (data == null || data.countDown <= 0)
		{
			return;
		}
		data.countDown--;
		ShowCountDown();
		// On reaching zero the row is redrawn so that record replaces bet: countDown 1 ticks to 0,
		// then SetContent swaps the buttons.
		if (data.countDown == 0)
		{
			SetContent(data);
		}
	}

	void ShowCountDown()
	{
		lab_countDown.text = data.countDown > 0 ? PrideRo.Utils.ts2HMS(data.countDown) : string.Empty;
	}

	void OnBatClick(GameObject go)
	{
		if (OnBatClickEvent != null && data != null)
		{
			OnBatClickEvent(data, data.mineBatInfo != null);
		}
	}

	void OnRecordClick(GameObject go)
	{
		if (OnBattleRecordClickEvent != null && data != null)
		{
			OnBattleRecordClickEvent(data.matchId);
		}
	}

	void CheckHistory(PlayerBattleSiglePlayerInfoVo player)
	{
		if (OnCheckHistroyAction != null && player != null)
		{
			OnCheckHistroyAction(player);
		}
	}
}
