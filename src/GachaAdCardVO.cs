/** The card a GachaAdCard advertises. */
public class GachaAdCardVO
{
	/// <summary>
	/// The advertised card.
	/// </summary>
	public DeckItemVO card;
}
