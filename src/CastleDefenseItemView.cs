/*
 * Drives one defense target icon in three modes: upgrade, viewing one's own castle, and combat.
 * Each Set…Content call stores the VO, shows the object, sets the progress bar and icon alphas,
 * and enables the collider only when a tap should act. CanUpgrade reads costs from the stored VO,
 * so a Set call must come first.
 */
using UnityEngine;

public class CastleDefenseItemView : MonoBehaviour
{
	/// <summary>
	/// The numeric values are given explicitly, starting at 1.
	/// </summary>
	public enum DefenseItemType
	{
		WALL = 1,
		GATE = 2,
		TROOPS = 3,
		LORD = 4,
		GARRISON = 5
	}

	public UISprite upgradeIcon;
	public UISprite attackIcon;
	public DefenseItemType type;
	public UISlider progress;
	public UILabel curLevel;
	public UILabel curProgressNum;
	private CastleDefenseItemVO dataVo;

	public void SetUpgradeContent(CastleDefenseItemVO data)
	{
		dataVo = data;
		gameObject.SetActive(true);
		SetProgressBar(false);
		attackIcon.alpha = 0;
		upgradeIcon.alpha = 1;
		curLevel.text = "Lv" + dataVo.curLevel.ToString();
		// Enabling the collider lets the item receive taps. The attack-view mode below turns it
		// off.
		collider.enabled = true;
	}

	public void SetMyselfAttackContent(CastleDefenseItemVO data)
	{
		dataVo = data;
		gameObject.SetActive(true);
		SetProgressBar(true);
		attackIcon.alpha = 0;
		upgradeIcon.alpha = 0;
		curLevel.text = "Lv" + dataVo.curLevel.ToString();
		collider.enabled = false;
	}

	public void SetCombatContent(CastleDefenseItemVO data)
	{
		dataVo = data;
		gameObject.SetActive(true);
		SetProgressBar(true);
		attackIcon.alpha = 1;
		upgradeIcon.alpha = 0;
		curLevel.text = "Lv" + dataVo.curLevel.ToString();
		// A target with no HP left is grayed out and cannot be tapped.
		if (dataVo.curHP <= 0)
		{
			attackIcon.color = Color.gray;
            collider.enabled = false;
		}
		else
		{
			attackIcon.color = Color.white;
			collider.enabled = true;
		}
	}

	public void SetDisable()
	{
		gameObject.SetActive(false);
	}

	public bool CanUpgrade()
	{
		PlayerInfo playerInfo = PlayerInfoProxy.GetPlayerInfo();
		// Returns true only when gold, stone and wood all cover their costs.
		if (playerInfo.gold >= dataVo.costGold && playerInfo.stone >= dataVo.costStone && playerInfo.wood >= dataVo.costWood)
		{
			return true;
		}
		return false;
	}

	private void SetProgressBar(bool show)
	{
		progress.gameObject.SetActive(show);
		// Clamps negative HP to 0 on the stored VO itself, even when the bar is hidden.
		dataVo.curHP = Mathf.Max(0, dataVo.curHP);
		if (show)
		{
			curProgressNum.text = string.Empty;
			progress.sliderValue = 0;
			// A max HP of zero leaves the bar empty and the text blank instead of dividing by
			// zero.
			if (dataVo.curLevelHp != 0)
			{
				progress.sliderValue = (float)dataVo.curHP / (float)dataVo.curLevelHp;
				// Keeps a tiny nonzero ratio visible: 5/1000 = 0.005 is raised to 0.01 and shown
				// as "1%". Other ratios are truncated, so 0.456 shows "45%".
				if (progress.sliderValue > 0 && progress.sliderValue <= 0.01f)
				{
					progress.sliderValue = 0.01f;
					curProgressNum.text = progress.sliderValue * 100 + "%";
				}
				else
				{
					curProgressNum.text = (int)(progress.sliderValue * 100) + "%";
				}
			}
		}
	}
}
