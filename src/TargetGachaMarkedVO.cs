/** The card a player marked as target of a (VIP) target gacha; sent from TargetGachaMediator, null card = cleared mark. */
public class TargetGachaMarkedVO
{
	public string gachaId;
	public DeckItemVO targetCardVO;
}
