/*
 * Integer codes for reward types and player-value subtypes. GDS_TYPE mirrors ItemType values, so
 * the codes compare directly with RewardBaseVO.type. PLAYER_SUBTYPE values are matched against
 * subtype by the reward checks.
 */
using UnityEngine;
using Fabric;

public class GDS_TYPE
{
	public const int T_ITEM = (int)ItemType.IT_ITEM ;	// 物品
	public const int T_CARD = (int)ItemType.IT_FELLOW ;	// 卡牌
    public const int T_PLAYERINFO = (int)ItemType.IT_PLAYER; //玩家信息
    public const int T_EQUIPMENT = (int)ItemType.IT_PROPERTY; //装备
}

public class PLAYER_SUBTYPE
{
    public const int ST_CUR_AP = 1;	 	// 当前体力
	public const int ST_CUR_BP = 2;	 	// 当前放技点数
    public const int ST_EXP = 3;	 		// 经验
	public const int ST_GOLD = 4;	 		// 金币
	public const int ST_FRIEND_POINT = 5;// 友情点
    public const int ST_GEMS = 6;	 		// 钻石
    public const int ST_MAX_AP = 7;
    public const int ST_MAX_BP = 8;
    public const int ST_LEVEL = 9;
    public const int ST_WORLD_GEMS = 10;//赤金石，世界币

    /// <summary>
    /// The codes are not contiguous: 11–18 and 22 have no constant here.
    /// </summary>
    public  const int ST_WOOD = 19; //木头

    public  const int ST_STONE = 20; //石块

    public const int ST_PVP = 21; //pvp；竞技点

    public const int ST_VERIFY = 23;
}
