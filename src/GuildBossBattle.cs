/**
 * The answer to a guild (or castle) boss fight (GuildService.battle, CastleService battle): the battle
 * to play, the boss's hp after it, the drop boxes, the player's standing, and the price and cool down
 * of fighting on. result is set when the boss battle is over.
 */
public class GuildBossBattle : BaseVO
{
	public BattleInfoVO battle;
	/** the difficulty fought */
	public int childId;
	/** hp of the difficulty fought, and of the whole boss */
	public int childHP;
	public int HP;
	public int maxHP;
	/** drop boxes, opened at their hp progress */
	public GuildBossBox[] box;
	public GuildBossResultMember my;
	/** 1: a continued fight */
	public int continueFlag;
	/** gems and seconds to fight on after a defeat */
	public int continueCost;
	public int continueCoolDown;
	/** castle fights: the castle's status (CastleBaseVO.StatusCode) */
	public int baseStatus;
	public GuildBossResult result;
}

/**
 * A drop box of a guild boss: it drops when the boss's hp falls to progress percent.
 */
public class GuildBossBox
{
	public int progress;
	public RewardVO[] items;

	public bool hasItems()
	{
		return items != null && items.Length > 0;
	}
}
