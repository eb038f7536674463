/**
 * Answer of DonateService.getUpgrades: a building and the upgrades the guild can donate to.
 */
public class GvGEnterBuildingUpgardeVO : BaseVO
{
	public GvGUpgradeItemInfo[] upgrades;
	public GvGBuildingDetail buildInfo;
}

/** One upgrade of a building. */
public class GvGUpgradeItemInfo
{
	/** true: donations are open for it */
	public bool enabledonatetag;
	/** the upgrade's id (the donateId of DonateService) */
	public int id;
}
