/**
 * The answer to PVEService.submitPoints (BossProxy.SubmitPoints): the score item the tapped points earned,
 * shown by PvEResult.
 */
public class SubmitPointsRetVO : BaseVO
{
	/** the item (card-type id) given for the points */
	public int scoreItemId;
	public int scoreItemCount;
	/** how many skill taps counted in all */
	public int skillTotalCount;
}
