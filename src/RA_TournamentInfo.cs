/*
 * Shows arena progress as "win / winLimit" and "lose / loseLimit" labels plus a level sprite; null
 * data hides the object. For example, 3 wins of 12 reads "3 / 12".
 */
using UnityEngine;


public class RA_TournamentInfo : MonoBehaviour
{
	[SerializeField]
	UILabel lab_win;
	[SerializeField]
	UILabel lab_lose;
	[SerializeField]
	UISprite spr_level;

	public void SetContent(Fenverix.RandomAreana.BattleFiedlVO battleFiedlVO)
	{
		gameObject.SetActive(battleFiedlVO != null);
		if (battleFiedlVO != null)
		{
			lab_win.text = string.Format("{0} / {1}", battleFiedlVO.win, battleFiedlVO.winLimit);
			lab_lose.text = string.Format("{0} / {1}", battleFiedlVO.lose, battleFiedlVO.loseLimit);
			spr_level.spriteName = "level_" + battleFiedlVO.rewardLevel.ToString();
		}
	}
}
