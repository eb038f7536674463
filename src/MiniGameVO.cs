/**
 * Answer of MiniGameService (get / play / keepReward / dismissReward / batchrewards): the mini game
 * (type 1 / 2, 3: with the option prefab), the seeds (token) a free play needs and the gems a play costs
 * otherwise, the ten-plays batch, the rewards of a play (reward, three choices) or of a batch (rewards),
 * and the card shown as the banner.
 */
public class MiniGameVO : BaseVO
{
	public int type;
	public int token;
	public int gems;
	public BatchVO batch;
	public QuestRewardVO[] reward;
	public QuestRewardVO[] rewards;
	public DeckItemVO banner;

	public class BatchVO
	{
		public int times;
		public int cost;
	}

	/**
	 * The name of the reward got: its card, else its item.
	 */
	public string GetRewardTitle()
	{
		RewardItemVO item = GetRewardItem();
		if (item != null)
		{
			return item.fix_name;
		}
		DeckItemVO card = GetRewardCard();
		return card != null ? card.name : string.Empty;
	}

	/**
	 * The description of the reward's item; empty for a card.
	 */
	public string GetRewardDesc()
	{
		RewardItemVO item = GetRewardItem();
		return item != null ? item.fix_desc : string.Empty;
	}

	private DeckItemVO GetRewardCard()
	{
		if (reward == null || reward.Length == 0 || reward[0].card == null || reward[0].card.Length == 0)
		{
			return null;
		}
		return reward[0].card[0];
	}

	private RewardItemVO GetRewardItem()
	{
		if (GetRewardCard() != null || reward == null || reward.Length == 0 || reward[0].extra == null || reward[0].extra.Length == 0)
		{
			return null;
		}
		RewardItemVO item = reward[0].extra[0];
		item.fixData();
		return item;
	}
}
