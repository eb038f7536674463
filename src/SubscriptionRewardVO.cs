/// <summary>
/// Subscription reward state: days left, per-day rewards with status and today flag, and a buy
/// flag.
/// </summary>
public class SubscriptionRewardVO : BaseVO
{
    public int itemId;
    public int daysLeft;
    public SubscriptionRewardItemVO[] rewards;
    public bool showBuy;
}

public class SubscriptionRewardItemVO
{
    public int day;
    public bool isToday;
    public SubscripitonRewardItemStatus status;
    public QuestRewardNewVO reward;
}
