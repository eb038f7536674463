/**
 * A castle's boss (CastleService.viewBoss): the boss battle and its difficulties.
 */
public class CastleBossVO : BaseVO
{
	public string castleId;
	public BattleInfoVO battle;
	public ChildBossVO[] childs;
}
