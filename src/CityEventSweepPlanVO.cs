/**
 * A sweep plan: how long it sweeps and its gem cost.
 */
public class CityEventSweepPlanVO
{
	public string id;
	/** seconds */
	public int duration;
	public int cost;
}
