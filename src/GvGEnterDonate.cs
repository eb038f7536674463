/**
 * Answer of DonateService.getOneUpgrade / doDonate: what one upgrade needs and what was donated.
 */
public class GvGEnterDonate : BaseVO
{
	public GvGDonateVO donate;
}

public class GvGDonateVO
{
	public GvGDonateItemVO[] items;
	public int gold;
	public int goldDonated;
}

/** One material an upgrade needs: extra says which (type 1: an item of id subtype, type 3 subtype 4: gold). */
public class GvGDonateItemVO
{
	public int count;
	public int donated;
	public RewardItemVO extra;
}
