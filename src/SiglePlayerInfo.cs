using UnityEngine;
using System;

/**
 * One player row of the player battle (duel): name, grade, the gems and gold bet on him, and the challenge button.
 */
public class SiglePlayerInfo : MonoBehaviour
{
	public UILabel lab_name;
	public UILabel lab_gem;
	public UILabel lab_gold;
	public GameObject btn_challenge;
	public GameObject btn_headPic;

	public Action<PlayerBattleSiglePlayerInfoVo> OnChallengeAction;
	public Action<PlayerBattleSiglePlayerInfoVo> OnCheckHistroyAction;

	/** the player has the same grade as the player himself: only then he may be challenged */
	public bool IsSameGrade { get; set; }

	PlayerBattleSiglePlayerInfoVo data;
	bool showChallenge = true;

	void Start()
	{
		if (btn_challenge != null)
		{
			UIEventListener.Get(btn_challenge).onClick = OnChallengeClick;
		}
		if (btn_headPic != null)
		{
			UIEventListener.Get(btn_headPic).onClick = OnHeadPicClick;
		}
	}

	public void SetContent(PlayerBattleSiglePlayerInfoVo vo)
	{
		data = vo;
		gameObject.SetActive(vo != null);
		if (vo == null)
		{
			return;
		}
		if (lab_name != null)
		{
			lab_name.text = vo.name;
		}
		if (lab_gem != null)
		{
			lab_gem.text = vo.gem.ToString();
		}
		if (lab_gold != null)
		{
			lab_gold.text = vo.gold.ToString();
		}
		ShowChallengeButton(showChallenge);
	}

	/** takes the changed player when it is the one shown here */
	public bool ChangedContent(PlayerBattleSiglePlayerInfoVo vo)
	{
		if (data == null || vo == null || data.uid != vo.uid)
		{
			return false;
		}
		SetContent(vo);
		return true;
	}

	public void ShowChallengeButton(bool show)
	{
		showChallenge = show;
		if (btn_challenge != null)
		{
			btn_challenge.SetActive(show && IsSameGrade);
		}
	}

	void OnChallengeClick(GameObject go)
	{
		if (OnChallengeAction != null && data != null)
		{
			OnChallengeAction(data);
		}
	}

	void OnHeadPicClick(GameObject go)
	{
		if (OnCheckHistroyAction != null && data != null)
		{
			OnCheckHistroyAction(data);
		}
	}
}
