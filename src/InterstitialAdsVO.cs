/**
 * Answer of GameService.getInterstitialAd / getTriggerInfo: the interstitial ad or trigger tool to show.
 */
public class InterstitialAdsVO : BaseVO
{
	/** the trigger tool shown; sent back when it is clicked */
	public string triggerID;
	/** the ad's picture (OTA ads art); none, no ad to show */
	public string image;
	/** the ad's campaign and creative, sent back with GameService.trackInterstitialAdClick */
	public int campaignId;
	public int creativeId;
}
