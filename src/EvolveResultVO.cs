/**
 * CardService foil / evolve / speedUpCard: the card after the operation.
 */
public class EvolveResultVO : BaseVO
{
	public DeckItemVO newCard;
}
