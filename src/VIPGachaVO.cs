/**
 * The answer to GachaService.enterVipSummon (VIPProxy.GetVIPGachaList): the VIP summon, the rewards it can give,
 * the card the tokens can be exchanged for, and the retries left.
 */
public class VIPGachaVO : BaseVO
{
	public GachaItemVO VipGacha;
	public VIPGachaPackVO SummonPack;
	public VIPGachaPackVO ExchangePack;
	public GachaRetryVO RetryInfo;
}

/**
 * A pack of the VIP summon: the summon's possible rewards (items), or the exchange: the items it takes (items),
 * the card it gives (reward) and the seconds until it changes (timeLeft).
 */
public class VIPGachaPackVO
{
	public QuestRewardNewVO[] items;
	public QuestRewardNewVO[] reward;
	/** the exchange's id, sent with GachaService.vipExchange */
	public int exchangeId;
	public int timeLeft;
}
