/**
 * A world boss: who it is, its password (code), who found it, its release state, the battles fought on it,
 * its reward state and its battle log.
 */
public class WorldBossItemVO : IWorldBossCellVO
{
	public int battleId;
	public int bossId;
	public int cardId;
	public int cardImgID;
	public int level;
	public int HP;
	public int maxHP;
	public int ATK;
	/** the password other players search it by */
	public int code;
	public string finderName;
	public int totalJoined;
	public int totalBattles;
	public int myBattles;
	public int myDamage;
	/** seconds left, 0 when it does not leave */
	public int downCountInt;
	/** 1: released to the guild / the world, 0: not yet, -1: not possible */
	public int guildRelease;
	public int worldRelease;
	/** 1: the reward was claimed */
	public int claimReward;
	/** killed */
	public bool result;
	/** the player who did the most damage */
	public string mvp;
	public int mvpBattles;
	public int mvpDamage;
	public LogVO[] logs;

	public int cellId
	{
		get { return battleId; }
	}

	/**
	 * The damage one player did to the boss.
	 */
	public class LogVO
	{
		public string name;
		public int damage;
		public int battles;
	}
}
