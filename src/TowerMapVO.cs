/*
 * Holds the tower map: its floors, the current floor id, keys and star counts. fixData flags the
 * floor matching currentFloorId, getFocusIndex picks a floor index from lock states and a GDS
 * difficulty lookup, and findFloorNodeByFloorId finds a floor by id.
 */
using System.Collections.Generic;

//地图主要信息 客户端第一次进入后获取打过的关卡和地图状态
public class TowerMapVO : BaseVO{
	public int currentFloorId;	// 玩家当前的层数
	public FloorNode[] floors;
	public int[] towerKeys;
	public BossTowerMapStateVO state;	// 对应界面状态 点亮boss门状态
	public bool showHelp;   // support first time notification
    public int starCount;	// 小于0时表示没有获取此数据
	public int starTotal;	// 小于0时表示没有获取此数据
    
    public void fixData()
    {
        // update currentLevel flag
        foreach (FloorNode node in floors)
        {
            // Each floor whose floorId equals currentFloorId is flagged and every other one is
            // reset, so stale flags from earlier data are cleared.
            if (node.floorId == currentFloorId)
            {
                node.isCurrentLevel = true;
                continue;
            }
            node.isCurrentLevel = false;
        }
    }

	/// <summary>
	/// 取所关注的层索引
	/// </summary>
    public int getFocusIndex()
    {
		// Scans from the second floor; each locked floor sets the result to the floor before it,
		// and the scan stops at the first locked floor whose predecessor has difficulty 1.
		// Example: floors 3 and 5 locked, predecessor of 3 at difficulty 2, of 5 at 1, gives 4; no
		// locked floor gives 0.
		int result= 0 ;
		for (int i = 1; i < floors.Length; i++)
		{
			if (floors[i].locked != 0)
			{
				if (GDSProxy.Instance.GetBossTowerFloorDifficultyLevel(1, floors[i-1].floorId) == 1) // 最后打就是第一层难度
				{
					result = i - 1;
					break;
				}
				else
				{
					result = i - 1;
				}
			}
		}
		return result;
    }

	public FloorNode findFloorNodeByFloorId(int floorId)
	{
		// Copies floors into a list to use Find; returns null when no floor has the id, and the
		// first match when several do.
		List<FloorNode> floorNodes = new List<FloorNode>(floors);
		FloorNode node = floorNodes.Find(x => x.floorId == floorId);
		return node;
	}
}

public class FloorNode
{
	public int floorId;
    public QuestRewardNewVO[] rewards; // 刚解锁时可以获取的奖励 会有imgName
    public FloorType floorType;
	public int orderId;
	public int towerId; // node.towerId == group.id
	public int bossId;// 关卡bossID 非boss关为-1
	public int locked;
	public QuestRewardNewVO[] keys;
	public int star;
	public int rewardId;
	public int claimed;
    public bool isCurrentLevel;	// 当前玩家所处的楼层Level 客户端需要判断

	public int limit;
	public int limitTotal;
}

// floor相关
public class TowerMapClaimRet:BaseVO
{
	public int floorId;
}

public class TowerMapUpdateDoorVO
{
	public int floorId;
	public int star;
	public int currentId;
	public int[] unlockFloorIds;
}
