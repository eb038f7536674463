/*
 * Detail panel for one payment item. SetContent reads the payout and its optional offer and fills
 * the description, reward list, purchase count, countdown and gem rows. Monthly items put the
 * currency on the monthly row with a fixed extra line and hide the countdown. Other items show
 * currency, world gems and offer gems on separate rows. Rows whose count is zero or less are
 * hidden. Awake configures the countdown before any SetContent call.
 */
using UnityEngine;

public class PaymentDetailView : MonoBehaviour {

    [Header("Components")]
    [SerializeField]
    private UILabel lab_description;
    [SerializeField]
    private UILabel lab_gobalGemCount;
    [SerializeField]
    private UILabel lab_offerGobalGemCount;
    [SerializeField]
    private UILabel lab_worldGemCount;
    [SerializeField]
    private UILabel lab_mounthNormalCount;
    [SerializeField]
    private UILabel lab_mounthGemCount;
    [SerializeField]
    private UILabel lab_guildGiftPoint;
    [SerializeField]
    private UILabel lab_purchaseCount;
    [SerializeField]
    private GameObject go_gobalGemContainer;
    [SerializeField]
    private GameObject go_worldGemContainer;
    [SerializeField]
    private GameObject go_mounthGemContainer;
    [SerializeField]
    private GameObject go_offerGobalGem;
    [SerializeField]
    private CountDown countDown;
    [SerializeField]
    private UIDraggablePanel desDragPanel;
    [SerializeField]
    private PaymentRewardView rewardView;
    /// <summary>
    /// Appears in the monthly line as "+70 * 30".
    /// </summary>
    private readonly int mounthGems = 70;
    
	public void SetContent (Payout  payout, float timeStamp) {
        if (null == payout)
        {
            return;
        }
        Offer offers = null;
        OfferRewardItem[] offerReward = null;
        int worldGem = 0;
        int gobalGem = 0;
        int leftCount = 0;
        
        string description = payout.description;
        if (null != payout.offers)
        {
            offers = payout.offers;
            worldGem = offers.worldgems;
            gobalGem = offers.gems;
            leftCount = offers.purchaseLeftTimes;
            // For example, an offer leftTime of 5000 and a time stamp of 1400 give 3600 for the
            // countdown.
            float timeRemaing = offers.leftTime - timeStamp;
            if (payout.IsMounthItem())
            {
                countDown.gameObject.SetActive(false);
            }
            else
            {
            countDown.gameObject.SetActive(true);
            countDown.CountDownSecond = timeRemaing;
            }
            if (null != offers.rewards)
            {
                offerReward = payout.offers.rewards;
            }
        }
        else
        {
            // -1 marks a payout with no offer and makes SetPurchaseLabel blank the purchase text.
            leftCount = -1;
            countDown.gameObject.SetActive(false);
        }
        SetPurchaseLabel(leftCount);
        SetDescription(description, offerReward);
        rewardView.SetContent(offerReward);
        if (payout.IsMounthItem())
        {
            // Monthly items zero every normal gem row and use only the monthly row.
            UpdateGemCountLabel(0, 0 ,0);
            UpdateMounthGemLable(payout.currency,mounthGems);
        }
        else
        {
        UpdateMounthGemLable(0, 0);
        // This argument order puts the currency in the global row, the offer's world gems in the
        // world row and the offer's gems in the offer row.
        UpdateGemCountLabel(payout.currency, worldGem ,gobalGem );
        }
        lab_guildGiftPoint.text = DataStr.getString("guild.gift.getPoints", (object)payout.guildGiftPoint) ;
	}

    private void UpdateGemCountLabel(int gobalGem, int worldGem, int offerGobalGem = 0)
    {
        SetGemLabel(go_gobalGemContainer, lab_gobalGemCount, gobalGem);
        SetGemLabel(go_worldGemContainer, lab_worldGemCount, worldGem);
        SetGemLabel(go_offerGobalGem, lab_offerGobalGemCount, offerGobalGem);
    }
    private bool SetGemLabel(GameObject labContainer, UILabel lab, int gemCount)
    {
        // Returns whether the row is shown, so callers can fill related labels only when it is
        // visible.
        bool flag = gemCount > 0;
        labContainer.SetActive(flag);
        if (flag)
        {
            lab.text = gemCount.ToString();
        }
        return flag;
    }

    private void UpdateMounthGemLable(int gems, int mounthGems)
    {
        bool b = SetGemLabel(go_mounthGemContainer, lab_mounthNormalCount, gems);
        if (b)
        {
            // Char plus string concatenates, so 70 gives " +70 * 30". This label changes only when
            // gems is positive.
            lab_mounthGemCount.text = ' ' + "+" + mounthGems + " * 30";
        }
    }

    private void SetDescription(string des, OfferRewardItem[] offerReward)
    {
        string labtext = string.Empty;
        char c = '\n';
        if (!string.IsNullOrEmpty(des))
        {
            // For example, "Pack" with one reward named Potion of count 3 gives "\nPack\nPotion
            // *3\n". A null or empty reward array adds nothing.
            labtext +=  c + des;
        }
        if (null != offerReward )
        {
            if (offerReward.Length > 0)
            {
            string mutil = "  *";
            labtext +=  c;
            foreach (OfferRewardItem item in offerReward)
            {
                labtext += item.GetItemName()  + mutil + item.count.ToString() + c;
            }
        }

        }

        this.lab_description.text = labtext;
        // The drag panel is told to reset its position for the new text.
        desDragPanel.resetPosition = true;
    }

    private void InitCountDown()
    {
        countDown.bEndHide = true;
        countDown.bAutoChangeFormat = true;
        countDown.prefix = DataStr.getString("dummyitem.timeremaining");
    }

    public void SetTimeUpListener(System.Action<GameObject> listener)
    {
        this.countDown.OnTimeUp = listener;
    }

    private void SetPurchaseLabel(int count)
    {
        if (count == -1)
        {
            this.lab_purchaseCount.text = string.Empty;
            return;
        }
        // Any count other than -1 is shown, including 0.
        this.lab_purchaseCount.text = DataStr.getString("antibot.remainchance") + count.ToString();
    }
    void Awake()
    {
        InitCountDown();
    }
}
