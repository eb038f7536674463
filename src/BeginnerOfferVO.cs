/**
 * The beginner offer shown on the home page (LoadInfoVO.beginOffer): the gem bonus and what it gives.
 */
public class BeginnerOfferVO
{
	/** the gem bonus rates, comma separated; the first one is shown */
	public string gemsFactor;
	public RewardNewVO reward_new;

	public class RewardNewVO
	{
		public int gems;
		public int worldgems;
		public int gold;
		public int friendPoint;
		public int EXP;
		public DeckItemVO[] card;
		public ItemCountVO[] item;
	}

	public class ItemCountVO
	{
		public int itemId;
		public int count;
	}
}
