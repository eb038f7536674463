/**
 * One gacha (box gacha, VIP summon): its id and cost, the box gacha's state (cards left, final
 * reward), and the target card a targetable gacha raises the rate of (by addRate).
 */
public class GachaItemVO
{
	public string gachaId;
	public GachaCostVO[] cost;

	/** box gacha: whether cards are left to draw, how many, and the reward for drawing them all */
	public bool canDoGacha;
	public int leftCardCount;
	public QuestRewardNewVO[] finalReward;
	/** box gacha: the box's cards (collected == 1 once drawn); null for other gachas */
	public DeckItemVO[] finalDeck;

	public bool targetable;
	public DeckItemVO targetCardVO;
	public float addRate;
	/** set on the client when the target is chosen from the VIP summon */
	public bool isInVipGacha;
}

/**
 * What one gacha draw costs: the resource name (e.g. "gems") and the amount.
 */
public class GachaCostVO
{
	public string costType;
	public string costCount;
}
