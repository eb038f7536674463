/**
 * Kinds of rewards the server sends (type of a reward: item, card, player value, equipment)
 * and the ids of a few well-known items. Holds an int, so it can be cast from and
 * passed as the server's int codes.
 */
public struct ItemType
{
	// reward types
	public const int IT_ITEM = 1;		// 物品
	public const int IT_FELLOW = 2;		// 卡牌
	public const int IT_PLAYER = 3;		// 玩家信息 (subtype is a PLAYER_SUBTYPE)
	public const int IT_PROPERTY = 4;	// 装备
	public const int ITEM_TYPE_CARD = IT_ITEM;	// item cards (named by id, icon by GetItemIcon)

	// item ids
	public const int BP = 1;
	public const int AP = 2;
	public const int ITEM_TYPE_TICKET = 3;	// arena ticket
	public const int BP_Nightmare = 33;
	public const int AP_Nightmare = 34;

	private int value;

	public static explicit operator ItemType(int value)
	{
		ItemType t;
		t.value = value;
		return t;
	}

	public static implicit operator int(ItemType t)
	{
		return t.value;
	}
}
