/**
 * The answer of TowerService.interact (moves and interactions with a cell).
 */
public class BossTowerMapInteractVO : BaseVO
{
	/** what the player met */
	public BossTowerMapInteractType type;
	public int playerIndex;
	/** the chest's rewards */
	public QuestRewardNewVO[] rewards;
	public BossTowerMapIndexState[] indexState;
	public BossTowerMapStateVO state;
}
