/// <summary>
/// 奖励行数据的类型 (与物品类型一致)
/// </summary>
public class RewardRowData
{
	public enum ROW_TYPE
	{
		CARD = ItemType.IT_FELLOW,
	}
}
