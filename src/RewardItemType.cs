/** Reward kinds (RewardItemVO.type) as the server codes them; same values as ItemType.IT_*. */
public enum RewardItemType
{
	ITEM = ItemType.IT_ITEM,
}
