/**
 * The state of a sweep: not started, running (seconds left) or over, and the rewards swept so far.
 */
public class CityEventSweepStateVO : BaseVO
{
	public const int STATE_NONE = 0;
	public const int STATE_SWEEPING = 1;
	public const int STATE_DONE = 2;

	public int sweepstate;
	/** seconds until the sweep is over */
	public int countdown;
	public QuestRewardNewVO[] rewards;
}
