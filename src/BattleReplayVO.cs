/**
 * A saved battle replay (ReplayService.load): the battle (or the battles of a wheel war),
 * with the background and music it was fought with.
 */
public class BattleReplayVO : BaseVO
{
	public BattleInfoVO battle;
	public BattleInfoVO[] battles;
	/** background image path (containing "/") or OTA background name */
	public string bg;
	public string music;
}
