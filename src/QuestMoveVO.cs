/**
 * Answer of a quest step (QuestService.move / CityEventService.move / WorldBossService.move).
 */
public class QuestMoveVO : BaseVO
{
	/** the quest's id, e.g. "0_1_2" */
	public string id;
	/** progress in percent, -1 when not shown */
	public int progress;
	/// <summary>
	/// Exp, gold and bonus exp of this step.
	/// </summary>
	public int exp;
	public int gold;
	public int bonusExp;
	/** true when the exp has the VIP bonus */
	public bool vipBonusExp;
	/** the player's new city event standing, null outside city events */
	public QuestEnterVO.CityEventVO extraCityEventMove;
	/** the boss the step found, null when none */
	public BossItemVO boss;
}
