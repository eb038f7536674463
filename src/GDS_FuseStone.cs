/**
 * Fusing stones into a better stone (GDSVO.fuseStone): source_cost source stones make one target stone.
 */
public class GDS_FuseStone
{
	public int source_stone;
	public int source_cost;
	public int target_stone;
}
