using UnityEngine;

public class StringCommon
{
    #region 金币 钻石 门票 竞技积分 友情点常量

    /// <summary>
    /// 金币
    /// </summary>
    public const string GOLD = "gold";

    /// <summary>
    /// 钻石
    /// </summary>
    public const string GEMS = "gems";

    /// <summary>
    /// 门票
    /// </summary>
    public const string TICKET = "ticket";

    /// <summary>
    /// 友情点
    /// </summary>
    public const string FP = "friendpoint";
    /// <summary>
    /// looks fp 此为部分字符串
    /// </summary>
	public const string FP_2 = "fp";

    /// <summary>
    /// 竞技积分 竞技币
    /// </summary>
    public const string FEAT = "feat";
    #endregion

    #region 物品 卡牌 碎片 奖励 类型

    /// <summary>
    /// 道具前缀标示
    /// </summary>
    public const string ITEM_TAG = "item:";

    /// <summary>
    /// 物品前缀标示
    /// </summary>
    public const string ITEM_TAG2 = "1_";

    /// <summary>
    /// 卡牌前缀标示
    /// </summary>
    public const string CARD_TAG = "2_";
    #endregion

    /// <summary>
    /// 显示昵称
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    public static string GetShowName(string type)
    {
        // Input is lower-cased, so matching ignores case. A null type throws. TICKET, FEAT and any
        // unknown type return an empty string.
        switch (type.ToLower())
        {
            case StringCommon.GOLD:
                return "Gold";
            case StringCommon.GEMS:
                return "Gems";
            case StringCommon.FP:
            // Both the full "friendpoint" and the short "fp" map to the same display name.
            case StringCommon.FP_2:
                return "FP";
            default:
                return string.Empty;
        }
    }

    /// <summary>
    /// 根据阵营ID获取阵营名  factionID 为1 或者 2
    /// </summary>
    public static string GetFactionNameByID(int factionID)
    {
        // Only 1 and 2 are known; any other id returns an empty string.
        switch (factionID)
        {
            case 1:
                return DataStr.getString("common.faction1.name");
            case 2:
                return DataStr.getString("common.faction2.name");
            default:
                return string.Empty;
        }
    }

    /// <summary>
    /// 自己阵营
    /// </summary>
    public static string GetFactionName()
    {
        // Without player info this returns an empty string instead of throwing.
        if (PlayerInfoProxy.GetPlayerInfo() != null)
        {
            int data = PlayerInfoProxy.GetPlayerInfo().clan;
            return GetFactionNameByID(data);
        }

        return string.Empty;
    }

    /// <summary>
    /// 根据星星个数获取hero Rarity
    /// </summary>
    public static string GetRarityName(int star)
    {
        // The key is built from the star count, so 5 gives "card.rare.5".
        return DataStr.getString(string.Concat("card.rare.", star));
    }
}
