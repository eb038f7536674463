/**
 * Whether a gacha result can still be redrawn, and how many times.
 */
public class GachaRetryVO
{
	public bool gachaCanRetry;
	public int gachaRetryCount;
}
