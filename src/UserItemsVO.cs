/*
 * Item data: id and count pairs, a bought shop item, and reward lists added when items are used or
 * collected.
 */
using System.Collections.Generic;

public class UserItemsVO : BaseVO
{
    public List<UserItem> userItems;
    public ShopItemBuyVo buyItem;
}

public class ItemUsedResponseVO : UserItemsVO
{
    public List<RewardBaseVO> added;
}

public class ItemCollectedResponseVO : BaseVO
{
    public List<RewardBaseVO> added;
}

public class UserItem
{
    public int itemId;
    public int itemCount;
}

public class ShopItemVO
{
    public ItemVO itemManifest;
    public UserItem userItem;
}
