/**
 * The answer to the "get VS info" calls (VSService / GVGService / TowerService.getVSInfo): both sides of a coming
 * battle, shown by VersusAnimView before VersusAnimMediator starts the battle. Exactly one opponent is set:
 * a boss, a robot boss, a player (rival), a guild member, a castle, a castle's NPC or its garrison.
 * The proxies set the is* flags for their own battles.
 */
public class VersusVO : BaseVO
{
	/** the player's name */
	public string name;
	/** the player's parties, one per deck */
	public VersusSideVO[] newSelf;

	public BossItemVO boss;
	public VersusSideVO robotBoss;
	public VersusSideVO rival;
	public VersusSideVO rivalGuild;
	public VersusSideVO rivalCastle;
	public VersusSideVO rivalCastleNpc;
	public VersusSideVO rivalCastleGarrisons;
	/** shown instead of the opponent's card name when set */
	public string rivalName;

	/** both sides' classes in a GvG battle */
	public GvGVersusVO classInfo;
	/** both sides' equipment, when shown */
	public BattleInfoVO.EquipInfoVO equipInfo;
	/** the boss tower cell being fought */
	public BossTowerVO bosstower;

	/** 1: a GvG battle */
	public int gvgVSInfo;
	/** the GvG building attacked (-1: none) */
	public int buildingId = -1;
	/** the sides come from different worlds: their world names are shown */
	public bool isGlobal;
	public bool isSecretArea;
	public bool isDragonNest;
	public bool isZodiacSeal;
	public bool isWorldBoss;

	/** the arena fought in ("3v3", "RandomArena", ...) and whether it is a tournament (1) */
	public string arenaId;
	public int isTournament;
	/** 1: a wheel war (rounds) arena, where the party cannot be chosen */
	public int roundsAtk;
	/** the most battle points the battle costs (0: the party's cost) */
	public int costLimit;
	/** the least party cost the battle accepts (0: any) */
	public int leastCost;

	/**
	 * The boss tower cell of the battle; versusBg is the background the client picked.
	 */
	public class BossTowerVO
	{
		public int floorId;
		public int target;
		public string versusBg;
	}

	/**
	 * Gives every side three combo rows (a missing row stays null), as the view reads rows 0..2 of each side.
	 */
	public void FixData()
	{
		if (newSelf != null)
		{
			foreach (VersusSideVO side in newSelf)
			{
				FixSide(side);
			}
		}
		FixSide(robotBoss);
		FixSide(rival);
		FixSide(rivalGuild);
		FixSide(rivalCastle);
		FixSide(rivalCastleNpc);
		FixSide(rivalCastleGarrisons);
	}

	static void FixSide(VersusSideVO side)
	{
		if (side == null)
		{
			return;
		}
		if (side.selfCombos == null || side.selfCombos.Length < 3)
		{
			ArmyComboVO[][] rows = new ArmyComboVO[3][];
			if (side.selfCombos != null)
			{
				System.Array.Copy(side.selfCombos, rows, side.selfCombos.Length);
			}
			side.selfCombos = rows;
		}
	}

	/**
	 * Whether the battle starts without spending battle points (so the auto-use toggle is hidden):
	 * GvG, secret area, zodiac seal, dragon nest, player, guild member and boss tower battles.
	 */
	public bool DontUseBp()
	{
		return gvgVSInfo == 1 || isSecretArea || isZodiacSeal || isDragonNest
			|| rival != null || rivalGuild != null || bosstower != null;
	}
}
