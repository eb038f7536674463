/**
 * What a skill does to its target squads: HP / ATK change, the rounds of stun / freeze / silence,
 * and the other effects (a value > 0 sets the effect, some take < 0 to remove it).
 */
public class PkSkillDetail
{
	public int HP;
	public int ATK;
	/** the kind of percent attack shown, null for none */
	public string percentAttack;

	public int stun;
	public int freeze;
	public int silence;

	public int AvoidHurt;
	public int AvoidMagicHurt;
	/** hurt taken off by the magic immunity of each squad */
	public PkAvoidMagicHurtDetail[] avoidMagicHurtDetail;
	public int TriggerPossibleAdd;
	public int AntiProtect;
	public int Purify;
	public int Dispel;
	public int Imprecation;
	public int AntiRevive;

	/** HP a revive gives back, and when it happens (e.g. "skill") */
	public int Revive;
	public string ReviveType;

	/** an extra attack the skill makes, null for none */
	public PkRound extraAttack;
	/** a different effect per group of target squads, null when all targets get this one */
	public PkSkillHasTarget[] showList;
}

/**
 * The effect of a skill on the squads listed.
 */
public class PkSkillHasTarget : PkSkillDetail
{
	public string[] targetSquad;
}

/**
 * How much of a magic hurt one squad's immunity took, and whether the immunity is used up.
 */
public class PkAvoidMagicHurtDetail
{
	public string squad;
	public int avoidValue;
	public bool useOut;
}
