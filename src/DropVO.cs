using System.Collections.Generic;

/**
 * What a fight, a gacha or a maze room drops: cards, items (item id -> count) and bosses met.
 */
public class DropVO
{
	public DeckItemVO[] cardList;
	public Dictionary<string, int> itemList;
	public BossItemVO[] bossList;

	/** the cards (one reward each) then the items, as rewards to show */
	public List<RewardBaseVO> ConvertToRewardBaseVOs()
	{
		List<RewardBaseVO> list = new List<RewardBaseVO>();
		if (cardList != null)
		{
			foreach (DeckItemVO card in cardList)
			{
				if (card != null)
				{
					list.Add(new RewardBaseVO((int)ItemType.IT_FELLOW, card.id, 1));
				}
			}
		}
		if (itemList != null)
		{
			foreach (KeyValuePair<string, int> kv in itemList)
			{
				int itemId;
				if (int.TryParse(kv.Key, out itemId) && kv.Value > 0)
				{
					list.Add(new RewardBaseVO((int)ItemType.IT_ITEM, itemId, kv.Value));
				}
			}
		}
		return list;
	}
}
