/*
 * Drives one donation slot. SetContent takes a record, or null for an empty slot, and shows the
 * card art, a "now / FinishTimes" progress label and the gem cost. It also picks a tip key that
 * can block donating. A click on the card sends a notification and raises OnCardSelected. A click
 * on the donate button raises OnDonate only when ShowTips did not show a confirmation. The button
 * text is left to ChangeBtnLabelEvent subscribers, which get the record and label each time
 * content is set; FinishTimes, NoneDataTip and ItemPosition must be assigned first, because they
 * are read at that moment.
 */
using System;
using UnityEngine;

public class DonateCardItem : MonoBehaviour
{
    [SerializeField]
    private OTA_UITexture ota_card;
    [SerializeField]
    private UILabel lab_nonateTimes;
    [SerializeField]
    private UILabel lab_costCount;
    [SerializeField]
    private UILabel lab_buttonClaim;
    [SerializeField]
    private UILabel lab_tipsBtn;
    [SerializeField]
    private GameObject go_donateBtn;
    [SerializeField]
    private GameObject go_tipsBtn;
    [SerializeField]
    private GameObject go_card;
    [SerializeField]
    private GameObject go_broken;
    [SerializeField]
    private GameObject go_plus;
    [SerializeField]
    private GameObject go_cost;

    private UITexture tex_card;
    private BoxCollider cardCollider;

    private int curTimes;
    private string curTips;

    /// <summary>
    /// The record last given to SetContent. Null marks the empty slot, for which ShowTips shows any
    /// set tip without checking CanClaim.
    /// </summary>
    private DonateCardItemVO donateVO;

    public event Action<int> OnCardSelected;
    public event Action<int> OnDonate;
    public event Action<DonateCardItemVO, UILabel> ChangeBtnLabelEvent;

    public string NoneDataTip { get; set; }

    public int CardId { get; private set; }

    /// <summary>
    /// The target count shown after the slash and passed to CanClaim. Changing it does not refresh
    /// the label until SetDonateTimes runs again.
    /// </summary>
    public int FinishTimes { get; set; }

    public int ItemPosition { get; set; }


    private void Awake()
    {
        tex_card = ota_card.GetComponent<UITexture>();

        UIEventListener.Get(go_card).onClick = OnCardClick;
        UIEventListener.Get(go_donateBtn).onClick = OnDonateClick;
        UIEventListener.Get(go_donateBtn).onClick = OnDonateClick;
    }

    public void SetContent(DonateCardItemVO donateVO)
    {
        // curTips is cleared first so a tip from the previous record does not carry over. A record
        // that is neither claimed nor refunded leaves it null, so donating goes ahead.
        bool isNone = donateVO == null;
        this.donateVO = donateVO;
        curTips = null;

        if (go_plus != null)
            go_plus.SetActive(isNone);

        // Empty slot: default art, zero counts, the NoneDataTip tip, and a clickable card. CardId
        // keeps its previous value.
        if (isNone)
        {
            go_broken.gameObject.SetActive(false);
            tex_card.mainTexture = OTA_UITexture.default_card_s2;
            curTips = NoneDataTip;
            EnableCardCollider(true);
            SetDonateTimes(0);
            SetCostCount(0);
            ChangeButtonLabel();

            return;
        }

        // A claimed value of 1 means claimed and 2 means refunded, which also shows the broken
        // overlay. Any other value means still open.
        bool isClaimed = donateVO.claimed == 1;
        bool refuned = donateVO.claimed == 2;
        curTimes = donateVO.now;

        go_broken.gameObject.SetActive(refuned);

        SetTips(isClaimed, refuned);
        // isNone is false on this path, so a filled slot's card cannot be clicked.
        EnableCardCollider(isNone);
        SetContent(donateVO.cardId, donateVO.now, donateVO.gems);
    }

    public void SetContent(int cardId, int curTimes, int costCount)
    {
        CardId = cardId;

        // Loads the art by the card id as a string, at the 195x293 size.
        ota_card.SetCardRes(cardId.ToString(), Card.CardSizeT.SIZE_195_293, 1, AssetPoolId.DEFAULT);
        SetDonateTimes(curTimes);
        SetCostCount(costCount);
        ChangeButtonLabel();
    }


    public void SetDonateTimes(int curTimes)
    {
        // For example, 3 donations with FinishTimes 10 show "3 / 10".
        lab_nonateTimes.text = curTimes + " / " + FinishTimes;
    }

    public void SetCostCount(int count)
    {
        if (lab_costCount != null)
            lab_costCount.text = count.ToString();
    }

    public void EnableCardCollider(bool bEnable)
    {
        // The collider is looked up on the first call and cached after that.
        if (!cardCollider)
            cardCollider = go_card.GetComponent<BoxCollider>();

        cardCollider.enabled = bEnable;
    }

    public void TimeUp()
    {
        EnableCardCollider(false);
    }

    private void OnCardClick(GameObject sender)
    {
        // The notification is sent before OnCardSelected is raised.
        ApplicationFacade.Instance.SendNotification("donate_cards_get_cards_infor");

        if (OnCardSelected != null)
        {
            OnCardSelected(ItemPosition);
        }
    }

    private void OnDonateClick(GameObject sender)
    {
        // ShowTips returns true when it displayed a confirmation, and then OnDonate is not raised.
        if (!ShowTips(curTips))
        {
            if (OnDonate != null)
                OnDonate(ItemPosition);
        }
    }

    private void ChangeButtonLabel()
    {
        if (ChangeBtnLabelEvent != null)
        {
            ChangeBtnLabelEvent(donateVO, lab_buttonClaim);
        }
    }

    private bool ShowTips(string tips)
    {
        // A tip blocks only when it is set and either the slot is empty or CanClaim(FinishTimes)
        // is false. A claimable record ignores the tip.
        if (!string.IsNullOrEmpty(tips) && (donateVO == null || !donateVO.CanClaim(FinishTimes)))
        {
            // The tip string is used as a localization key for a simple confirmation.
            var confirm = ConfirmationExtension.SetLocalizationString(
                ConfirmationExtension.SimpleConfirmation, tips);
            ConfirmationExtension.ShowConfimView(confirm);
            return true;
        }
        return false;
    }
    

    private void SetTips(bool isClaimed, bool refuned)
    {
        // Claimed takes priority over refunded. Both values are localization keys.
        if (isClaimed)
            curTips = "dailyQuest.main.claimed";
        else if (refuned)
            curTips = "error.10928";
    }
}
