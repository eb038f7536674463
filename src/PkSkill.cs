/**
 * A skill or combo used in a battle round: who uses it (card, passive team / squad), on which team
 * and squads, what it does now (skillDetail) and over the next rounds (lastSkillDetail), what it
 * gives back to the user, and the skills of target squads that dodged it.
 */
public class PkSkill
{
	/** skill id, also the key of "skill.name.<skill>" */
	public int skill;
	/** kind of lasting effect, e.g. "Poison", "Enrage", "AvoidSkillHurt" */
	public string subType;
	public int priority;
	/** the card that uses the skill */
	public int card;

	public string targetTeam;
	public string[] targetSquad;

	public PkSkillDetail skillDetail;
	public PKSkillLastedDetail lastSkillDetail;
	public PKFeedback[] skillFeedback;

	/** whether the combo is used up after it fires */
	public bool comboShouldRemove;

	/** combos of other squads this skill sets off, each used by passiveTeam / passiveSquad */
	public PkSkill[] passiveSkills;
	public string passiveTeam;
	public string passiveSquad;

	/** skills of target squads that dodged this one, each used by its passiveSquad */
	public PkSkill[] dodgeSkills;

	public bool IsSkillDodge(string squad)
	{
		PkSkill dodgeSkill;
		return IsSkillDodge(squad, out dodgeSkill);
	}

	public bool IsSkillDodge(string squad, out PkSkill dodgeSkill)
	{
		dodgeSkill = null;
		for (int i = 0; dodgeSkills != null && i < dodgeSkills.Length; i++)
		{
			if (dodgeSkills[i] != null && dodgeSkills[i].passiveSquad == squad)
			{
				dodgeSkill = dodgeSkills[i];
				return true;
			}
		}
		return false;
	}

	/** the stun / freeze / silence the squad really gets: none when it dodged the skill */
	public PkSkillDetail ParseResistSkillDetail(string squad)
	{
		PkSkillDetail detail = skillDetail ?? new PkSkillDetail();
		if (!IsSkillDodge(squad))
		{
			return detail;
		}
		PkSkillDetail resisted = new PkSkillDetail();
		resisted.percentAttack = detail.percentAttack;
		return resisted;
	}
}
