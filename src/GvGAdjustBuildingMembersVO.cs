/**
 * A request to add or remove a player on a guild base building's attack or defend slots.
 */
public class GvGAdjustBuildingMembersVO
{
	/** the building's index, -1 when none is selected */
	public int index;
	public int playerId;
	public bool isAttack;
	public bool isAdd;
}
