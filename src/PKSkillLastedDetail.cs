/**
 * An effect that lasts some rounds on a squad (HP / ATK per round, e.g. "Poison", "Enrage",
 * "AvoidSkillHurt"). It holds while fewer than lastRound rounds passed and, when it has a chance
 * limit, while it blocked fewer than chance skills.
 */
public class PKSkillLastedDetail
{
	public string skillSubtype;
	public int lastRound;
	public int RoundHP;
	public int RoundATK;
	/** number of skills it may block (AvoidSkillHurt), 0 for no limit */
	public int chance;

	public int priority;
	public int roundCounter;
	public int chanceCounter;

	public bool isValid
	{
		get { return roundCounter < lastRound && (chance <= 0 || chanceCounter < chance); }
	}

	public PKSkillLastedDetail CopyFrom(PKSkillLastedDetail other)
	{
		skillSubtype = other.skillSubtype;
		lastRound = other.lastRound;
		RoundHP = other.RoundHP;
		RoundATK = other.RoundATK;
		chance = other.chance;
		priority = other.priority;
		roundCounter = other.roundCounter;
		chanceCounter = other.chanceCounter;
		return this;
	}

	/** whether this effect takes the place of the same kind of effect the squad has */
	public bool shouldReplace(PKSkillLastedDetail old)
	{
		if (!old.isValid || priority > old.priority)
		{
			return true;
		}
		return priority == old.priority && lastRound - roundCounter >= old.lastRound - old.roundCounter;
	}
}
