/**
 * One side of a coming battle (VersusVO): its leader card, its combos by row and who it is.
 */
public class VersusSideVO
{
	/** uid of the player (or guild member, castle, robot) */
	public string uid;
	/** the world the player is in */
	public int rivalServerId;
	/** the deck of the party (-1: the current deck) */
	public int deckId;
	/** the deck's name */
	public string name;
	/** the party's battle point cost */
	public int totalCost;
	/** a robot boss's battle and finder */
	public int battleId;
	public int finder;

	/** the leader card */
	public DeckItemVO hero;
	/** the combos of each of the three rows */
	public ArmyComboVO[][] selfCombos;
}
