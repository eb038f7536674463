/**
 * A saved battle replay in a replay slot: the deck it was fought with, and the result.
 */
public class BattleReplayItemVO : DeckProfileOption
{
	/** the replay's id; null for an empty slot */
	public string id;
	/** the slot */
	public int index;
	public string deckRank;
	/// <summary>
	/// True when the replayed battle was won.
	/// </summary>
	public bool isWin;
}
