/**
 * The answers of the city event sweeping (CityEventService.enterSweepingInfo, startSweeping,
 * getSweepingInfo, stopSweeping, getSweepingRewards), passed on to the sweeping views.
 */
public class CityEventSweepEnterInfoVO : CityEventSweepStateVO
{
	/** the sweep plans to pick from, while no sweep runs */
	public CityEventSweepPlanVO[] plans;
}

public class CityEventSweepStartInfoVO : CityEventSweepStateVO
{
}

public class CityEventSweepingInfoVO : CityEventSweepStateVO
{
}

public class CityEventSweepInterruptVO : CityEventSweepStateVO
{
}

public class CityEventSweepGetRewardsVO : BaseVO
{
	/** CityEventConstants.CE_OK when the event goes on */
	public int logicCode;
}
