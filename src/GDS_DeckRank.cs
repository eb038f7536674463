/**
 * A deck rank (GDSVO.DeckRank, by rising score): decks below score get this name.
 */
public class GDS_DeckRank
{
	public int score;
	public string name;
}
