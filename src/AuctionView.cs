/*
 * Drives the auction screen. Awake builds a card page as a child of this view and subscribes to
 * the countdown timer. SetContent fills the page, the reward bar and the timer from a
 * GetAuctionVO, and hides all three subviews. A card click looks up the stored data, asks
 * AuctionProxy for that card and opens the bid view. SetContent must run before any card click,
 * because the click handler reads the stored data.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using PrideRo;

public class AuctionView : MonoBehaviour
{
    [Header("Card Page")]
    public UICardPage prefabCardPage;
    [Header("Countdown")]
    public DownCounting timer;
    public UILabel labelTime;
    [Header("Progress")]
    public UISlider slider;
    public UILabel labelProgress;
    public UIImageButton buttonClaim;
    public UILabel labelClaim;
    public CommonReward[] rewardItems;
    [Header("Subviews")]
    public AuctionBidView bidView;
    public AuctionHistoryView historyView;
    public AuctionRewardsView rewardsView;
    
    private UICardPage cardPage;
    private GetAuctionVO data;
    
    private void Awake()
    {
        // The card page is created once per view in Awake, and every later SetContent reuses it.
        cardPage = Instantiate(prefabCardPage) as UICardPage;
        cardPage.transform.parent = transform;
        cardPage.transform.localScale = Vector3.one;
        cardPage.transform.localPosition = new Vector3(0, 0, -10);
        cardPage.SetPartySymbolActive(false);
        cardPage.GetComponent<ScreenAdapter>().enabled = true;
        // Only the second handler slot is filled, so card clicks reach OnCardListItemClick and the
        // other page events have no handler here.
        cardPage.SetHandeler(null, OnCardListItemClick, null, null, null);
        cardPage.CanDragX = false;
        
        // Subscribed once, so each timer update rewrites the remaining-time label.
        timer.updateHandler += OnBeat;
    }
    
    public void SetContent(GetAuctionVO vo)
    {
        data = vo;
        var cards = new List<UICardPageItemVO>();
        // Cards whose cardId has no game-data entry are skipped, so the page can show fewer items
        // than vo.cards. Each shown item's gid is set to the auction card id so a click can be
        // matched back to it.
        for (int i = 0; i < vo.cards.Length; i++)
        {
            GDS_CardVO cardVO = GDSProxy.Instance.gds_GetCard(vo.cards[i].cardId);
            
            if (cardVO == null)
                continue;
            
            DeckItemVO deckItemVO = cardVO.ToDeckItemVO();
            deckItemVO.gid = vo.cards[i].id;
            deckItemVO.level = vo.cards[i].cardLevel;
            cards.Add(new UICardPageItemVO(deckItemVO));
        }
        
        cardPage.SetPageContents(cards, 0, UICardPage.ResetRareType.Reset);
        cardPage.ReSort("gid", false, true);
        // When reward is null, the reward widgets keep whatever they showed before.
        if (vo.reward != null)
            SetRewardContent(vo.reward);
        
        timer.timeSecs = vo.countdown;
        
        // Every new content load starts with the bid, history and rewards subviews closed.
        bidView.gameObject.SetActive(false);
        historyView.gameObject.SetActive(false);
        rewardsView.gameObject.SetActive(false);
    }
    
    public void SetRewardContent(AuctionReward vo)
    {
        for (int i = 0; i < rewardItems.Length; i++)
        {
            // A slot is shown only if a reward item exists at its index. With 4 slots and 2 items,
            // slots 0 and 1 are shown and 2 and 3 are hidden; a null items array hides all of
            // them.
            rewardItems[i].gameObject.SetActive(vo.items != null && i < vo.items.Length);
            if (rewardItems[i].gameObject.activeSelf)
                rewardItems[i].SetContent(vo.items[i]);
        }
        
        // The cast to float avoids integer division: curBid 30 and tarBid 120 give 0.25, and the
        // label ends in "30/120".
        slider.sliderValue = (float)vo.curBid / vo.tarBid;
        labelProgress.text = DataStr.getString("auction.totalbids") + vo.curBid + "/" + vo.tarBid;
        // Claiming is enabled only for status 1. The label reads "claimed" only for status 2, and
        // any other status keeps the claim text on a disabled button.
        buttonClaim.isEnabled = vo.status == 1;
        labelClaim.text = DataStr.getString((vo.status == 2 ? "dailyquest.main.claimed" : "dailyquest.main.claim"));
    }
    
    private PageEventHandlerResult OnCardListItemClick(UICardPageItem item)
    {
        // This is a linear search by id. The first match requests that card and opens the bid
        // view. With no match nothing happens, and NOTHING is returned either way.
        for (int i = 0; i < data.cards.Length; i++)
        {
            if (item.GetInnerData().gid == data.cards[i].id)
            {
                var proxy = ApplicationFacade.Instance.RetrieveProxy("AuctionProxy") as AuctionProxy;
                proxy.GetAuctionCard(data.cards[i].id);
                
                bidView.SetContent(data.cards[i], true);
                bidView.gameObject.SetActive(true);
                break;
            }
        }
        
        return new PageEventHandlerResult(PageEventHandlerResultId.NOTHING, null);
    }
    
    private void OnBeat(object sender, SimpleEventArgs args)
    {
        labelTime.text = DataStr.getString("auction.endin") + Utils.FormatDowncount(timer.timeSecs, true);
    }
    
    private void OnClickClaim(GameObject go)
    {
        var proxy = ApplicationFacade.Instance.RetrieveProxy("AuctionProxy") as AuctionProxy;
        proxy.ClaimReward();
    }
    
    private void OnClickHome(GameObject go)
    {
        ApplicationFacade.Instance.SendNotification("menu_option_go_home");
    }
}
