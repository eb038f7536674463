/**
 * The answers of the city event sweeping (CityEventService.enterSweepingInfo, startSweeping,
 * getSweepingInfo, stopSweeping, getSweepingRewards), passed on to the sweeping views.
 */
public class CityEventSweepEnterInfoVO : BaseVO
{
}

public class CityEventSweepStartInfoVO : BaseVO
{
}

public class CityEventSweepingInfoVO : BaseVO
{
}

public class CityEventSweepInterruptVO : BaseVO
{
}

public class CityEventSweepGetRewardsVO : BaseVO
{
	/** CityEventConstants.CE_OK when the event goes on */
	public int logicCode;
}
