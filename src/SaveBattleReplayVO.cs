/**
 * Answer of ReplayService.save: the replay slot the battle was saved to.
 */
public class SaveBattleReplayVO : BaseVO
{
	public BattleReplayItemVO replay;
}
