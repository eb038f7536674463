/**
 * A combo a squad has in a battle: the combo (skill, cards) and the kinds of effect it gives
 * (e.g. "HPEffect", "ATKMax"); combos that raise HP / ATK stay shown after they fire.
 */
public class ArmyComboVO : ComboItemVO
{
	public string[] skillType;
}
