/**
 * What a gacha gave (the answer to GachaService.doVipGachaRetry, and the body of "module_gacha_summary"
 * that other features build from their own drops): the drop, how the summary is shown, and the retries left.
 */
public class GachaResultVO : BaseVO
{
	public DropVO drop;
	/** the summary reloads the player's info when shown */
	public bool loadInfo;
	/** summary title, background and the module name it is shown for */
	public string gachaTopMessage;
	public string gachaBG;
	public string showMoudleName;

	public bool gachaCanRetry;
	public int gachaRetryCount;
	public int gachaRetryMaxCount;
	public GachaRetryVO retryInfo;
}
