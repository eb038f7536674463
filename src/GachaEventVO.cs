/**
 * One recent gacha summon: the card drawn and when (unix time, UTC).
 */
public class GachaEventVO
{
	public int cardId;
	public int time;
}
