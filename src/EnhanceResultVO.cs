/**
 * CardService.enhanceCard / autoEvolve: the card before and after, and the extra exp the
 * player's VIP level gave.
 */
public class EnhanceResultVO : BaseVO
{
	public DeckItemVO oldCard;
	public DeckItemVO newCard;
	public int EXPByVIP;
}
