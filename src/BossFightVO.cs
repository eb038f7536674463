/**
 * A request to fight a boss, sent with BossFightCommand.BOSS_FIGHT_COMMAND: the boss and where it was found.
 */
public class BossFightVO
{
	public BossItemVO bossData;
	/** the source sent with the battle, e.g. "MazeBoss" */
	public string bossSrc;
}
