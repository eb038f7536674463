/**
 * The answer to GuildService.viewBoss / unleashBoss (GuildBossProxy): the guild boss battle as it stands,
 * its difficulties (childs), or the result when the battle is over. GuildBossView shows it.
 */
public class ViewBossVO : BaseVO
{
	/** set when the battle is over: GuildBossMediator shows the result instead */
	public GuildBossResult result;
	/** the battle; battle.boss is the guild boss */
	public BattleInfoVO battle;
	/** the difficulties, in order; a locked one cannot be fought yet */
	public ChildBossVO[] childs;
	/** the player is the guild leader (who unleashed the boss) */
	public bool isLeader;
	public string guildName;
	public string leaderName;
	/** the leader's leader card id */
	public int leaderCard;
	/** the scene of the boss background */
	public string bossScene;
	/** client side: the leader's message is shown (the view was just opened) */
	public bool openDialog;
}
