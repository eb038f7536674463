/**
 * The answer to GachaService.doVipSummon (VIPProxy.VipSummon): the card drawn, the reward item the dial stops on,
 * and the retries left; VIPMediator adds the summon pack the dial shows and updates the retry fields after a retry.
 */
public class VIPGachaResultVO : BaseVO
{
	public DropVO drop;
	/** the reward the dial stops on (item[0]) */
	public QuestRewardNewVO[] item;

	public bool gachaCanRetry;
	public int gachaRetryCount;
	public int gachaRetryMaxCount;
	public GachaRetryVO retryInfo;

	/** client side: the summon's rewards, from VIPGachaVO */
	public VIPGachaPackVO SummonPack;
}
