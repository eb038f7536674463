/*
 * Holds the server reply for special gifts: the gifts available now, plus the next scheduled gift
 * with its countdown. It sits alongside GiftVO, which carries one gift's text, rewards, confirm
 * string and finish callback.
 */
using HomePanelVO;
public class SpecialGiftsVO:BaseVO
{
	public GiftVO[] giftList;

	public EventInfoVO specialGift ;
    public SpecialGiftsVO(){}
    public SpecialGiftsVO(int nextCountDown)
    {
        giftList = null;
		specialGift = new EventInfoVO() { countDown= nextCountDown};
    }

    public bool HasNextGifts()
    {
        return specialGift != null;
    }

    /// <summary>
    /// True when no gift is available now and the next gift is either absent or still counting
    /// down.
    /// </summary>
    public bool NotYet()
    {
        return (giftList == null ||
               giftList.Length == 0) &&
               (specialGift == null || specialGift.countDown>0);
    }

    /// <summary>
    /// Assumes specialGift is set; check HasNextGifts first.
    /// </summary>
    public int GetNextCountDown()
    {
        return specialGift.countDown;
    }
}

public class GiftVO
{
	public string body;
    public string[] actor;
	public RewardVO reward;
    public RewardBaseVO[] reward2;

    public string ConfrimString { get; set; }

    public System.Action OnFinished;

    public static GiftVO GetGiftVO(string confrimString, RewardVO reward)
    {
        var vo = new GiftVO() {ConfrimString = confrimString, reward = reward};
        return vo;
    }

    public GiftVO()
    {
        
    }

    public GiftVO(RewardBaseVO[] rewards)
    {
        this.reward2 = rewards;
    }

    static private System.Converter<CommonlyVO.BaseItemVO, RewardBaseVO> vc;
    public GiftVO(CommonlyVO.BaseItemVO[] _rewards)
    {
        // Copies only type, subtype and count from each item.
        reward2 = System.Array.ConvertAll(_rewards,_item=>new RewardBaseVO(_item.type, _item.subtype, _item.count));
    }
}
