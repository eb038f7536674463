/// <summary>
/// An inventory item's special kind (RewardBaseVO.specialType, an int from the server).
/// The kinds between IDENTIFY_SOUL and ENHANCE_STONE get their own handling in the inventory
/// and are not collected with the others (ItemProxy.isSpecialItem).
/// </summary>
public enum SpecialItemType
{
	NONE = 0,
	IDENTIFY_SOUL = 1,
	/** a subscription reward box, opened from the inventory */
	SubscriptionBox = 2,
	ENHANCE_STONE = 3,
}
