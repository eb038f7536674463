/*
 * Drives a home-panel subscription pack widget: an entry icon with an optional ring effect, and a
 * detail view showing the first pack's reward, remaining claims and a countdown to the next claim.
 * SetContent records when the data arrived and opens the detail view, and the countdown is
 * recomputed from that moment. While a pack is claimable, a delay event keyed by this object's
 * hash code closes the view when the claim expires.
 */
using UnityEngine;

public class HomePanelSubPacker : MonoBehaviour
{

    [SerializeField]
    GameObject go_subPackEnter;


    [SerializeField]
    GameObject go_ringEff;

    [SerializeField]
    GameObject go_detailView;

    [SerializeField]
    OTA_UITexture ota_enterIcon;

    [SerializeField]
    OTA_UITexture ota_chestIcon;

    [SerializeField]
    UILabel lab_desc;

    [SerializeField]
    UILabel lab_count;

    [SerializeField]
    CountDown nextCountDown;

    UIImageButton imgBtn_clarim;


    HomePanelVO.SubpackVO data;
    /// <summary>
    /// Real time when SetContent received data. GetNextTime subtracts the seconds elapsed since
    /// then from the pack's next value.
    /// </summary>
    float timeStamp;
    /// <summary>
    /// Key for the claim-expiry delay event, so CloseHandler can remove the same event it added.
    /// </summary>
    int DelayEventId;

    void Start()
    {
        this.DelayEventId = GetHashCode();
        imgBtn_clarim = transform.Find("DetailView/Buttons/ImageButton").GetComponent<UIImageButton>();
        nextCountDown.prefix = DataStr.getString("onlineSubscription.countdown.collect");

        nextCountDown.OnTimeUp = NextTimeUpHandler;
        // Starts with the detail view hidden and the screen mask off.
        ShowPackDetail(null);
    }

    public void ShowSubPack(int type)
    {
        ota_enterIcon.SetMiscRes("monthly_pack", false, AssetPoolId.DEFAULT, true, null);
        // A type of 0 or less hides the entry, 1 shows it without the ring, and above 1 also shows
        // the ring.
        go_subPackEnter.SetActive(type > 0);
        go_ringEff.SetActive(type > 1);
    }

    public void SetContent(HomePanelVO.SubPackInfoVO subpackVo)
    {
        timeStamp = Time.realtimeSinceStartup;
        // Only the first entry of info is shown.
        data = subpackVo.info[0];
        ShowPackDetail(data);
    }

    void ShowCurrent()
    {
        HomeProxy proxy = ApplicationFacade.Instance.RetrieveProxy("HomeProxy") as HomeProxy;
        proxy.GetSubscriptionPack();
    }

    void ClaimHandler()
    {
        HomeProxy proxy = ApplicationFacade.Instance.RetrieveProxy("HomeProxy") as HomeProxy;
        proxy.ClaimSubscriptionPack(data.id);
        CloseHandler();
    }

    void BuyHandler()
    {
        // When no more can be bought, an error confirmation shows canBuy and the detail view stays
        // open.
        if (!data.CanBuyMore())
        {
            ConfirmationExtension.ShowConfimView(ConfirmationExtension.GetConfirmationVO("error.10943",data.canBuy,1));
            return;
        }
        OpenModuleWithParameterVO gemParanVO = new OpenModuleWithParameterVO("module_buy_gems", "BuyGems_" + data.pay);
        ApplicationFacade.Instance.SendNotification("open_moduld_with_parameter", gemParanVO);
        ShowPackDetail(null);

    }

    void CloseHandler()
    {
        //invoke right here to avoid time up of delayevnetmnager
        FPSDisplay.Instance.RemoveDelayEvent(this.DelayEventId, ClaimeExpireHandler);
        ShowPackDetail(null);
    }

    void ShowPackDetail(HomePanelVO.SubpackVO subpackVO)
    {
        go_detailView.SetActive(subpackVO != null);
        MainContainer.ShowScreeMaskWhitCounter(this, subpackVO != null, false, 0, 0.7f, null);

        if (subpackVO != null)
        {
            QuestRewardNewVO rewardVO = subpackVO.rewards != null && subpackVO.rewards.Length > 0 ? subpackVO.rewards[0] : null;
            lab_desc.text = DataStr.getString("onlineSubscription.chest.content", QuestRewardsUtility.Instance.GetItemName(rewardVO));
            lab_count.text = subpackVO.IsActived() ? DataStr.getString("onlineSubscription.chest.left", subpackVO.leftTimes) : null;
            int nextSecond = GetNextTime(subpackVO.next);
            this.nextCountDown.gameObject.SetActive(subpackVO.IsActived());
            this.nextCountDown.CountDownSecond = nextSecond;
            ota_chestIcon.SetItemRes(subpackVO.id);
            imgBtn_clarim.isEnabled = subpackVO.CanClaim();
            subpackVO.next = nextSecond;
            if (subpackVO.CanClaim())
            {
                // The expiry event is registered only for a claimable pack, with claimExpire
                // passed as its delay.
                FPSDisplay.Instance.SafeAddDelayEventWithOutTimeStamp(this.DelayEventId, subpackVO.claimExpire, ClaimeExpireHandler);
            }
        }
    }

    void ClaimeExpireHandler()
    {
        CloseHandler();
        ConfirmationExtension.ShowConfimView(ConfirmationExtension.GetConfirmationVO("castle.error.1", null, 1));
    }

    int GetNextTime(int next)
    {
        float time = Time.realtimeSinceStartup;
        // Example: next = 60, called 5.2 s after SetContent, gives ceil(5.2) = 6, so 54 seconds
        // left.
        int leftTime = next - Mathf.CeilToInt(time - timeStamp);
        return leftTime;
    }

    void NextTimeUpHandler(GameObject go)
    {
        // When the countdown ends, the text is cleared and the claim button is enabled without
        // checking CanClaim.
        nextCountDown.lab_text.text = null;
        imgBtn_clarim.isEnabled = true;
    }
}
