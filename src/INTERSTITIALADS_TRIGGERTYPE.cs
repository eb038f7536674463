/**
 * When an interstitial ad may be shown: the triggerType sent to GameService.getInterstitialAd / getTrigger.
 */
public enum INTERSTITIALADS_TRIGGERTYPE
{
	Pass_FTE = 1,			// the tutorial is finished
	First_Load = 2,			// the home panel is shown after login
	First_Battle = 3,		// the first quest battle
	Completing_City = 4,	// a city (quest area boss) is cleared
}
