/**
 * One battle as the server played it: both sides' squads, combos and buffs, the rounds to show,
 * and the winner ("self" / "rival", empty when none).
 */
public class BattleInfoVO
{
	public string winner;
	public PkRound[] rounds;

	public ArmyVO[] selfSquads;
	public ArmyComboVO[][] selfCombos;
	public PkSkill[][] selfBuffs;
	public ArmyVO[] rivalSquads;
	public ArmyComboVO[][] rivalCombos;

	/** the boss of a PvE battle */
	public BossItemVO boss;
	/** the classes of both sides in a GvG battle, as the server sends them */
	public GvGVersusVO classInfo;
	/** the classes shown in a GvG battle */
	public GvGVersusVO gvgBattle;
	/** set in dragon nest battles */
	public DragonInfoVO dragonInfo;
	/** both sides' equipment, when shown */
	public EquipInfoVO equipInfo;
	public PlayerInfoVO playerInfo;

	public class DragonInfoVO
	{
		/** most dragons killed in a row */
		public int highCnt;
		/** dragons killed in this run */
		public int vsCnt;
	}

	public class EquipInfoVO
	{
		public EquipmentData[] self;
		public int selfHurt;
		public EquipmentData[] rival;
		public int rivalHurt;
	}

	public class PlayerInfoVO
	{
		public string selfName;
		public int selfFlag;
		public string rivalName;
		public int rivalFlag;
	}
}
