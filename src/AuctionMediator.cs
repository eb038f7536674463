/*
 * Routes the auction's notifications to AuctionView. Opening the module only asks AuctionProxy for
 * the auction, and the screen is switched in when the push answer arrives. Card and bid answers
 * refresh the bid view with resetBid false, so the player's typed gems stay. A reward in a bid or
 * claim answer updates the reward display. History and reward answers each open their own panel.
 */
using System.Collections.Generic;
using PureMVC.Interfaces;

/**
 * The auction (module_auction, from the home's auction icon): loads the auction, shows a card's bids
 * when picked, the bids' answers, the total-bids reward claim, and the history and reward lists.
 */
public class AuctionMediator : GameModuleMediator
{
	public new const string NAME = "AuctionMediator";

	public AuctionView auctionView { get { return ViewComponent as AuctionView; } }

	public AuctionMediator(AuctionView view) : base(NAME, view)
	{
	}

	public override string GetModuleName()
	{
		return NameHelper.module_auction;
	}

	public override IList<string> ListNotificationInterests()
	{
		IList<string> list = base.ListNotificationInterests();
		// This is the opening trigger. It is answered by requesting the auction rather than by
		// pushing the module.
		list.Add(NameHelper.module_auction);
		list.Add("module_auction_push");
		list.Add("module_auction_get_card");
		list.Add("module_auction_bid");
		list.Add("module_auction_claim_reward");
		list.Add("module_auction_history_rep");
		list.Add("module_auction_rewards_rep");
		return list;
	}

	public override void HandleNotification(INotification notification)
	{
		base.HandleNotification(notification);
		switch (notification.Name)
		{
			case NameHelper.module_auction:
				AuctionProxy proxy = Facade.RetrieveProxy(AuctionProxy.NAME) as AuctionProxy;
				proxy.GetAuction();
				break;
			case "module_auction_push":
				// A push while the module is already showing only refreshes the content, without
				// switching screens again.
				if (!isActive)
				{
					Push(false);
				}
				auctionView.SetContent(notification.Body as GetAuctionVO);
				break;
			case "module_auction_get_card":
				GetAuctionCardVO cardVO = notification.Body as GetAuctionCardVO;
				// An answer without a card leaves the bid view as it was.
				if (cardVO.card != null)
				{
					auctionView.bidView.SetContent(cardVO.card, false);
				}
				break;
			case "module_auction_bid":
				AuctionBidVO bidVO = notification.Body as AuctionBidVO;
				if (bidVO.card != null)
				{
					auctionView.bidView.SetContent(bidVO.card, false);
				}
				if (bidVO.reward != null)
				{
					auctionView.SetRewardContent(bidVO.reward);
				}
				break;
			case "module_auction_claim_reward":
				ClaimAuctionRewardVO claimVO = notification.Body as ClaimAuctionRewardVO;
				if (claimVO.reward != null)
				{
					auctionView.SetRewardContent(claimVO.reward);
				}
				break;
			case "module_auction_history_rep":
				// The panel is activated before it is filled, so every history answer opens it
				// even if the player had closed it.
				auctionView.historyView.gameObject.SetActive(true);
				auctionView.historyView.SetContent(notification.Body as AuctionHistoryVO);
				break;
			case "module_auction_rewards_rep":
				auctionView.rewardsView.gameObject.SetActive(true);
				auctionView.rewardsView.SetContent(notification.Body as AuctionRewardsVO);
				break;
		}
	}
}
