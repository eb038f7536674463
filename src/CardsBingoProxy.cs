/*
 * Drives the cards bingo event: every request goes to gateway.php with an action naming the
 * CardsBingoService call, and replies are forwarded as mediator notifications. GetEntranceData
 * must complete first, since it creates eventEndStamp and EntranceVO, which the capture and claim
 * callbacks edit and replay through EntranceDataHandler without a new fetch. Each time entrance
 * data is passed on, both countdowns are reduced by the span eventEndStamp reports. Reward info is
 * cached after its first load until Release.
 */
using System.Collections.Generic;
using PureMVC.Interfaces;
using PureMVC.Patterns;

public class CardsBingoProxy : Proxy
{
    public new const string NAME = "cards_bingo_proxy";

    public CardsBingoVO.CardsBingoEntranceVO EntranceVO { get; set; }

    private string url = "gateway.php";

    private CardsBingoVO.CardsBingoRewardsInfoVO rewardsInfoVO;

    private TimeStamp eventEndStamp;

    public CardsBingoProxy() : base(NAME)
    {

    }

    /// <summary>
    /// Clears the entrance and reward caches; eventEndStamp is kept, so a later entrance fetch
    /// updates the existing stamp rather than creating a new one.
    /// </summary>
    public void Release()
    {
        rewardsInfoVO = null;
        EntranceVO = null;
    }
    /**向服务器获取初始数据*/
    public void GetEntranceData()
    {
        Dictionary<string, string> param = new Dictionary<string, string>();
        param.Add("action", "CardsBingoService.getCards");
        DServerConnection.instance.Post<CardsBingoVO.CardsBingoEntranceVO>(url, param, EntranceDataHandlerForService);
    }
    /**向服务期器获取选择卡片数据*/
    public void GetCaptureData()
    {
        Dictionary<string, string> param = new Dictionary<string, string>();
        param.Add("action", "CardsBingoService.getCaptureInfo");
        DServerConnection.instance.Post<CardsBingoVO.CardsBingoCaptureVO>(url, param, CaptureDataHandler);
    }
    /**
     * 向服务器发送选择的卡片
     */
    public void SendCapture(int pos, int cardGid)
    {
        Dictionary<string, string> param = new Dictionary<string, string>();
        param.Add("action", "CardsBingoService.capture");
        param.Add("pos", pos.ToString());
        param.Add("gid", cardGid.ToString());
        DServerConnection.instance.Post<CardsBingoVO.CardBingoCaptureResVO>(url, param, resVO =>
        {
            //先为了不重载入数据只把服务器返回的是否有奖励赋值过来
            EntranceVO.map[pos].status = 2;
            // The captured slot at pos gets status 2, and hasNewReward is copied only when
            // EntranceVO.HasReward() is false, so a reward it already reports is not overwritten.
            if (!EntranceVO.HasReward())
            {
                EntranceVO.reward = resVO.hasNewReward;
            }
            EntranceDataHandler(EntranceVO);
        });
    }
    /**
     * 获取奖励数据
     */
    public void GetRewardData()
    {
        // Answers from rewardsInfoVO once it is loaded; only the first call, or the first after
        // Release, posts a request.
        if (rewardsInfoVO == null)
        {
            Dictionary<string, string> param = new Dictionary<string, string>();
            param.Add("action", "CardsBingoService.getRewardInfo");
            DServerConnection.instance.Post<CardsBingoVO.CardsBingoRewardsInfoVO>(url, param, RewardDataHandler);
        }
        else
        {
            RewardDataHandler(rewardsInfoVO);
        }
    }
    /**
     * 领取奖励
     */
    public void ClaimReward()
    {
        Dictionary<string, string> param = new Dictionary<string, string>();
        param.Add("action", "CardsBingoService.claimReward");
        DServerConnection.instance.Post<CardsBingoVO.CardsBingoClaimRewardVO>(url, param, CliamRewardHandler,
            delegate(object obj)
            {
                // On failure the player is sent home with menu_option_go_home, and false is
                // returned to DServerConnection.
                SendNotification("menu_option_go_home");
                return false;
            }
        );
    }

    private void EntranceDataHandlerForService(CardsBingoVO.CardsBingoEntranceVO entranceVO)
    {
        // The first entrance load creates the stamp; later loads call UpdateStartTime on the
        // existing one instead of replacing it.
        if (eventEndStamp == null)
        {
            eventEndStamp = new TimeStamp();
        }
        else
        {
            eventEndStamp.UpdateStartTime();
        }
        EntranceDataHandler(entranceVO);
    }

    private void EntranceDataHandler(CardsBingoVO.CardsBingoEntranceVO entranceVO)
    {
        // Needs eventEndStamp, so it must follow an EntranceDataHandlerForService call.
        // hideCountDown only shrinks for a positive span: with a span of 5, an endCountDown of 100
        // and a hideCountDown of 60 become 95 and 55; with a span of -2, endCountDown becomes 102
        // and hideCountDown stays 60.
        var timeSpan = eventEndStamp.GetTimeSpan(true);
        entranceVO.endCountDown -= timeSpan;
        entranceVO.hideCountDown -= timeSpan > 0 ? timeSpan : 0;//消失时间必须小于等于结束时间
        EntranceVO = entranceVO;
        SendNotification("cards_bingo_mediator_entrance_module", entranceVO, "server_response");
    }

    private void CaptureDataHandler(CardsBingoVO.CardsBingoCaptureVO captureVO)
    {
        SendNotification("cards_bingo_mediator_get_capture_data", captureVO, "server_response");
    }

    private void SendCarpureHandler(CardsBingoVO.CardBingoCaptureResVO resVO)
    {

    }

    private void RewardDataHandler(CardsBingoVO.CardsBingoRewardsInfoVO rewardsInfoVO)
    {
        this.rewardsInfoVO = rewardsInfoVO;
        SendNotification("cards_bingo_mediator_get_reward_info", rewardsInfoVO, "server_response");
    }

    private void CliamRewardHandler(CardsBingoVO.CardsBingoClaimRewardVO rewardVO)
    {
        SendNotification("cards_bingo_mediator_claim_reward", rewardVO, "server_response");
        // After the claim is announced, the pending reward is reset to 0 and the entrance view is
        // refreshed from the local copy.
        EntranceVO.reward = 0;
        EntranceDataHandler(EntranceVO);
    }
}
