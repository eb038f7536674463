using System;
using UnityEngine;
using PrivetorLab.Core;

/**
 * Picks the difficulty of a fight against one of a castle's defenses (wall, gate, troops); the chosen
 * difficulty goes to the mediator as "ac_difficulty".
 */
public class CastleSelectDifficultView : MonoBehaviour
{
	public IActionHandler actionHandler;
	public UILabel castleName;
	/** shows the attacked defense item */
	public CastleDefenseItemView defenseItem;
	/** the difficulty buttons, easiest first (difficulty 1, 2, ...) */
	public GameObject[] difficultyButtons;

	private CastleInfoVO data;
	private CastleDefenseItemView.DefenseItemType defenseItemType = CastleDefenseItemView.DefenseItemType.WALL;
	private int difficulty;

	public void SetContent(CastleInfoVO vo, string defenseType)
	{
		if (vo == null)
		{
			return;
		}
		data = vo;
		defenseItemType = (CastleDefenseItemView.DefenseItemType)int.Parse(defenseType);
		castleName.text = CastleMarcher.GetCastleName(vo.castleId.ToString());

		int index = (int)defenseItemType - 1;
		if (vo.defenseVo != null && vo.defenseVo.itemVO != null && index < vo.defenseVo.itemVO.Length)
		{
			defenseItem.type = defenseItemType;
			defenseItem.SetCombatContent(vo.defenseVo.itemVO[index]);
		}
		else
		{
			defenseItem.SetDisable();
		}
	}

	void SelectDifficulty(GameObject button)
	{
		difficulty = Array.IndexOf(difficultyButtons, button) + 1;
		if (difficulty > 0 && actionHandler != null)
		{
			actionHandler.handleAction("ac_difficulty", difficulty.ToString(), this);
		}
	}

	public CastleDefenseItemView.DefenseItemType GetDefenseItemType()
	{
		return defenseItemType;
	}

	public void SetDefenseItemType(CastleDefenseItemView.DefenseItemType type)
	{
		defenseItemType = type;
	}

	public int GetDefenseItemDifficulty()
	{
		return difficulty;
	}

	public string GetCastleId()
	{
		if (data != null)
		{
			return data.castleId.ToString();
		}
		return string.Empty;
	}
}
