/**
 * Answer of GameService.getInterstitialAd / getTriggerInfo: the interstitial ad or trigger tool to show.
 */
public class InterstitialAdsVO : BaseVO
{
	/** the trigger tool shown; sent back when it is clicked */
	public string triggerID;
}
