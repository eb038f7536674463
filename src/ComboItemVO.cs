using System.Collections.Generic;

/**
 * A combo (team skill): the skill it gives and the cards that form it.
 */
public class ComboItemVO
{
	/** skill id, also the key of "skill.name.<skill>" and the combo icon */
	public int skill;
	/** base ids of the cards the combo needs */
	public List<int> cards;
	/** the player's cards that form the combo */
	public List<DeckItemVO> deckItems;
}
