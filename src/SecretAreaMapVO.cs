/*
 * Describes a secret area map's state: ticket and loss counters, the drops gained this time, dice
 * and position values, and an array of grid objects, each with a type, image, rival and its own
 * drop dictionary.
 */
using System.Collections.Generic;

public class SecretAreaMapVO : BaseVO
{
    public int ticket_id ;
    public int ticket_have ;
    public int lose_times ;
    public int can_lose ;
    public Dictionary<string, int> drops ; //本次掉落 物品ID->数量
    public int max_pos ;//骰子点数
    public int cur_pos ; //当前地图坐标
    public int arrived_pos ;//到达坐标
    public SecretAreaMapObjectVO[] grids ;
}

public class SecretAreaMapObjectVO
{
    public int pos;
    public int type;
    public int imgID;
    public int rivalUid ;
    public int rivalArena ;
    public Dictionary<string, int> drop ; //本次掉落
}
