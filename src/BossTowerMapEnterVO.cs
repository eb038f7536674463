/**
 * The answer of TowerService.enter: the floor, where the player stands and the states of its cells.
 */
public class BossTowerMapEnterVO : BaseVO
{
	public int floorId;
	/** the cell the player stands on */
	public int playerIndex;
	/** the floor's limit, shown on the tower map */
	public int limit;
	/** true when the player left the floor unfinished (its explored cells are restored) */
	public bool inProgress;
	public BossTowerMapIndexState[] indexState;
	public BossTowerMapStateVO state;
}
