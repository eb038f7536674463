/**
 * The answer to WorldBossService.getAbyssBosses.
 */
public class AbyssBossGetVO : BaseVO
{
	public AbyssBossItemVO[] boss;
}

/**
 * The answer to an abyss boss challenge: the battle to fight.
 */
public class AbyssBossChallengeVO : BaseVO
{
	public int battleId;
}
