/**
 * One round of a battle as the server played it: which team / squad attacks which squad, the hurt
 * it does, the skills and combos used, HP changes of lasting effects and the squads revived.
 */
public class PkRound
{
	/** "self", "rival" or "boss" */
	public string attackTeam;
	public string attackSquad;
	public string defendSquad;
	/** whether the attacker really attacks this round */
	public bool action;
	/** the defender's HP change by the attack (negative) */
	public int hurtHP;
	/** whether the defender was immune to the hurt */
	public bool avoidHurt;
	/** what the attack gives back to the attacker */
	public PKFeedback attackFeedback;
	/** HP changes of the lasting effects on the attacker, one per effect */
	public int[] roundHP;

	public PkSkill[] skills;
	public PkSkill[] combos;
	/** the combo that revives a squad this round */
	public PkSkill Revive;
	/** all revives of the round; their skillDetail.ReviveType tells when they happen */
	public PkSkill[] RoundRevives;
}
