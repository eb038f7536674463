/**
 * The answer of TowerService.exitFloor: the floor's rewards and stars, and the floors it opens.
 */
public class BossTowerMapExitVO : BaseVO
{
	/// <summary>
	/// The floor that was exited. The rewards, star and unlock refer to it.
	/// </summary>
	public int floorId;
	public QuestRewardNewVO[] rewards;
	/** stars got on this floor */
	public int star;
	/** the player's stars in all */
	public int starCount;
	public int maxEnduranceAdd;
	/** the floor to go on with */
	public int next;
	/** the floors this exit unlocked */
	public int[] unlock;
	public BossTowerMapStateVO state;
}
