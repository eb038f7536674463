/** State of one day of a subscription's daily rewards; FirstMiss / FirstGet are shown with an animation once, then become Miss / Get. */
public enum SubscripitonRewardItemStatus
{
	Get,
	Miss,
	Locked,
	UnKnow,
	FirstMiss,
	FirstGet
}
