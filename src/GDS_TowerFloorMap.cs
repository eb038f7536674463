/**
 * A boss tower floor (GDSVO.towerFloorMap): its map as JSON (a BossTowerMapVO), backgrounds, music,
 * order and difficulty.
 */
public class GDS_TowerFloorMap
{
	public string data;
	public string vsBg;
	public string battleBg;
	public string soundName;
	public int orderId;
	public int difficultyLevel;
}
