namespace NewBossTower
{
	// 尋徑用的格子座標 (X 為列, Y 為行)
	public interface IPathNode
	{
		int X { get; set; }

		int Y { get; set; }
	}
}
