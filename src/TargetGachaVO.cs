/**
 * The answer to GachaService.getTargetGacha: the gacha whose target card is being chosen and the card marked for it.
 */
public class TargetGachaVO : BaseVO
{
	public string gachaID;
	/** the gacha is the VIP summon's */
	public bool isInVipGacha;
	/** the card marked as the target */
	public DeckItemVO targetCardVO;

	/** unmarks the target card */
	public void Clear()
	{
		targetCardVO = null;
	}
}
