/*
 * Drives the shop, payment, VIP, gacha, auction, casino and mini game screens, and checks the
 * requests they send, the labels they show and the purchases that reach the store. Screens open
 * from side bar buttons (index 7 for gacha, 8 for shop), from home panel handlers, or through
 * FollowEventLink, which answers the event centre with one event whose direct names the screen.
 * Answering swaps an action's JSON answer for some steps and writes it back even if a step throws.
 * SignedInWith, OpenMiniGame and OpenSlotMachine restart the game with an edited sign-in or an
 * overlaid loadInfo answer. One test checks cost parsing and discounts directly on ItemCost and
 * ItemVO.
 */
using System;
using System.IO;
using System.Linq;
using Xunit;

namespace Game.Tests
{
	/** The jobs of the areas `shop_payment_vip` and `gacha_auction_minigames`, run from the home screen. */
	[Collection("Start")]
	public class ShopGachaTests : IDisposable
	{
		const string R = "MainContainer/RootPanel/";
		/// <summary>
		/// Full host path to the VIP view, used with host calls that add no prefix.
		/// </summary>
		const string VIP = "MainContainer/RootPanel/vipObj";
		/// <summary>
		/// Side bar buttons are clones picked by position, so callers append an index such as [7].
		/// </summary>
		const string SideBar = "MainContainer/RootPanel/toolBarPanel/train/template(Clone)";

		readonly StartFixture start;

		public ShopGachaTests(StartFixture start)
		{
			this.start = start;
			start.errors.seen.Clear();
		}

		/** A request that found no answer in the data fails the test. */
		public void Dispose()
		{
			start.CheckAnswers();
		}

		/** The payment screen's pack bought: the purchase of its product reaches the store, which refuses it. */
		void BuyIsRefused(string pack, string product)
		{
			// Counts the purchases recorded before the buy, so that only this buy's entries are
			// compared.
			int purchases = PrivetorLab.KPay.KPayMgr.Purchases.Count;
			// The pack clicked here is the one OnBuyClick then buys.
			start.host.Click(pack);
			start.host.Send(R + "paymentPanel", "OnBuyClick", null);
			start.host.Wait(0.5f);
			// The range after the buy must be exactly the one product, so a buy that reaches the
			// store twice, or not at all, fails. For example, 3 entries before and 4 after leave
			// the range holding entry 3 only.
			Assert.Equal(new[] { product }, PrivetorLab.KPay.KPayMgr.Purchases.GetRange(purchases, PrivetorLab.KPay.KPayMgr.Purchases.Count - purchases));
		}

		/** Runs the steps while the server stand-in answers the action with this JSON, then puts the answer back. */
		void Answering(string action, string json, Action steps)
		{
			string file = Path.Combine(start.data, action + ".json");
			// ReadAllText throws if the action has no answer file, so only existing answers can be
			// swapped. The finally block writes the saved text back even when an assert inside
			// fails.
			string before = File.ReadAllText(file);
			start.Answer(action, json);
			try
			{
				steps();
			}
			finally
			{
				File.WriteAllText(file, before);
			}
		}

		/** Follows an event centre's link (its "direct"), as a server's event takes the player there. */
		void FollowEventLink(string direct, string posID = null)
		{
			// The event's JSON is built by hand: id 11, always on, with direct and, when given,
			// posID added as a string field. For ("module_shop", "x_5_0"), this gives
			// ..."direct":"module_shop","posID":"x_5_0"}.
			Answering("GameService.getEventCenterInfo", "{\"success\":true,\"action\":\"GameService.getEventCenterInfo\",\"EventItems\":[{\"id\":11,\"name\":\"Go\",\"isAlways\":true,\"direct\":\"" + direct + "\"" + (posID == null ? "" : ",\"posID\":\"" + posID + "\"") + "}]}", () =>
			{
				start.host.Send(R + "homePanel", "OnEventCenterClick", null);
				start.host.Wait(0.5f);
				// The single event row is selected and Go now is followed while the swapped answer
				// is still in place. The one-second wait lets the target screen load before the
				// answer is put back.
				start.host.Click(R + "eventCenterPanel/table/eventItemPrefab(Clone)");
				start.host.Click(R + "eventCenterPanel/goNow");
				start.host.Wait(1f);
			});
		}

		/** Opens the mini game from the home screen's icon, the game started with the casino's loaded info. */
		void OpenMiniGame(Action steps)
		{
			start.StartingWith(() =>
			{
				start.host.Send(R + "homePanel", "OnMiniGameActivityClicked", null);
				start.host.Wait(0.5f);
				steps();
			}, "UserService.loadInfo", start.Overlay("casino", "UserService.loadInfo"));
		}

		/** Opens the slot machine from the home screen's icon, the game started with the casino's loaded info. */
		void OpenSlotMachine(Action steps)
		{
			// Same restart as OpenMiniGame, with the same casino overlay, but it enters through
			// the slot machine's home handler.
			start.StartingWith(() =>
			{
				start.host.Send(R + "homePanel", "OnSlotMachineClick", null);
				start.host.Wait(0.5f);
				steps();
			}, "UserService.loadInfo", start.Overlay("casino", "UserService.loadInfo"));
		}

		/** Runs the steps on the game started with a sign-in whose playerInfo holds these fields too (a VIP's, say). */
		void SignedInWith(string playerFields, Action steps)
		{
			string signin = File.ReadAllText(Path.Combine(start.data, "UserService.signin.json"));
			// The fields are spliced in right after the opening brace of playerInfo, so no
			// trailing comma is needed from callers. The sign-in file must hold "playerInfo": {
			// with exactly that spacing; otherwise Replace changes nothing and the fields are
			// silently absent.
			start.StartingWith(steps, "UserService.signin", signin.Replace("\"playerInfo\": {", "\"playerInfo\": {" + playerFields + ","));
		}

		void OpenShop()
		{
			start.Home();
			// Side bar button 8 opens the shop. The four seconds let it load its item list, which
			// is asked for with from=1.
			start.host.Click(SideBar + "[8]");
			start.host.Wait(4f);
		}

		[Fact]
		public void ShopListsItsItemsWithPriceAndLimitAndBuysOne()
		{
			OpenShop();
			Assert.Contains("from=1", start.Sent("ItemService.getItems"));
			string items = start.Show(R + "shopPanel/dragPanel_0");
			Assert.Contains("lb_price label=\"10\"", items);
			Assert.Contains("lab_purchaselimit label=\"@_item.purchase.restriction (4)\"", items);
			// Buy on row 0 sends item 11, count 1, from shop index 0, then shows a success dialog
			// that is closed with OK.
			start.host.Send(R + "shopPanel/dragPanel_0/itemPrefab(Clone)[0]", "Buy", null);
			start.host.Wait(0.5f);
			Assert.Contains("itemId=11&itemCount=1&shopIndex=0", start.Sent("ItemService.buyItem"));
			Assert.Contains("desc label=\"@_item.buysuccess\"", start.Show(R + "confirmDialogPanel"));
			start.host.Send(R + "confirmDialogPanel", "OnClickOK", null);
			start.Home();
		}

		[Fact]
		public void ShopExchangeTabsShowTheTokenPricesAndTheCards()
		{
			OpenShop();
			// Tab handlers get the checked state as the string "true".
			start.host.Send(R + "shopPanel", "OnTabExchangeCheck", "true");
			start.host.Wait(1f);
			Assert.Contains("lb_price label=\"2\"", start.Show(R + "shopPanel/dragPanel_1"));
			start.host.Send(R + "shopPanel", "OnTabCardCheck", "true");
			start.host.Wait(1f);
			Assert.Contains("lab_price label=\"5 / 3\"", start.Show(R + "shopPanel/exchangeShopTable"));
			start.Home();
		}

		[Fact]
		public void TooFewGemsOpenThePaymentScreenAndTheStoreRefusesThePurchase()
		{
			OpenShop();
			// Row 1 costs more gems than the player holds, so Buy opens the payment screen with
			// source=module_shop instead of buying.
			start.host.Send(R + "shopPanel/dragPanel_0/itemPrefab(Clone)[1]", "Buy", null);
			start.host.Wait(0.5f);
			Assert.Contains("source=module_shop", start.Sent("PayService.payouts"));
			string pack = R + "paymentPanel/payoutRoot/itemPrefab(Clone)[1]";
			Assert.Contains("gems label=\"1100\"", start.Show(pack));
			Assert.Contains("cost label=\"$9.99\"", start.Show(pack));
			Assert.Contains("cost label=\"$4.99\"", start.Show(R + "paymentPanel/payoutRoot/itemPrefab(Clone)[0]"));
			BuyIsRefused(pack, "com.privetor.cncardgame.tier10");
			// After the refused purchase, the connecting overlay is gone, the payment screen stays
			// open, and gems are still 100.
			Assert.False(MainContainer._instance.connecting.activeSelf);
			Assert.True(MainContainer._instance.paymentPanel.gameObject.activeInHierarchy);
			Assert.Equal(100, PlayerInfoProxy.GetPlayerInfo().gems);
			start.Home();
		}

		[Fact]
		public void GachaDrawShowsTheCardsAndRevealsASingleOne()
		{
			start.Home();
			// Side bar 7 opens the gacha list. Next moves from the first gacha, the box gacha 101,
			// to gacha 102, so summon sends doGacha for 102 rather than doBoxGacha.
			start.host.Click(SideBar + "[7]");
			start.host.Wait(0.5f);
			start.host.Click(R + "gachaPanel/nextButton");
			start.host.Click(R + "gachaPanel/summonButton");
			start.host.Wait(0.5f);
			Assert.Contains("gachaId=102", start.Sent("GachaService.doGacha"));
			Assert.True(MainContainer._instance.gachaAniPanel.gameObject.activeInHierarchy);
			// Clicking the animation panel skips ahead to the summary.
			start.host.Click(R + "gachaAniPanel");
			Assert.Contains("nameLabel label=\"@_card.name.21\"", start.Show(R + "gachaSummary"));
			start.Home();
		}

		[Fact]
		public void GachaSingleCardIsRedrawnByAVIPFromTheCardBrowser()
		{
			SignedInWith("\"VIPLeftSecs\":86400", () =>
			{
				// The swapped draw answer allows one redraw (gachaRetryCount 1) and gives card 21.
				Answering("GachaService.doGacha", "{\"success\":true,\"action\":\"GachaService.doGacha\",\"gachaCanRetry\":true,\"gachaRetryCount\":1,\"drop\":{\"cardList\":[{\"id\":21,\"gid\":202,\"level\":1,\"star\":3,\"EXP\":10}]}}", () =>
				{
					start.host.Click(SideBar + "[7]");
					start.host.Wait(0.5f);
					start.host.Click(R + "gachaPanel/nextButton");
					start.host.Click(R + "gachaPanel/summonButton");
					start.host.Wait(0.5f);
				});
				start.host.Click(R + "gachaAniPanel");
				start.host.Click(R + "gachaSummary/cardGrid/cardPrefab(Clone)");
				// Requests from here on belong to the redraw, so the later checks count only
				// these.
				int before = start.requests.Count;
				start.host.Click(R + "cardBrowserPanel/vipRetryButton");
				start.host.Send(R + "confirmDialogPanel", "OnClickOK", null);
				start.host.Wait(0.5f);
				Assert.Contains("cardId=21", start.Sent("GachaService.doVipGachaRetry"));
				Assert.Contains("nameLabel label=\"@_card.name.22\"", start.Show(R + "gachaSummary"));
				// No client error report may follow the redraw.
				Assert.DoesNotContain(start.requests.Skip(before), r => r.Contains("GameService.clientError"));
				// the answer left no redraw: the next is refused without a request
				start.host.Click(R + "gachaSummary/cardGrid/cardPrefab(Clone)");
				start.host.Click(R + "cardBrowserPanel/vipRetryButton");
				Assert.Contains("desc label=\"@_vip.gacha.text.errortext\"", start.Show(R + "confirmDialogPanel"));
				// Counting from before, a second request for the refused redraw would make this 2.
				Assert.Equal(1, start.requests.Skip(before).Count(r => r.Contains("action=GachaService.doVipGachaRetry")));
				start.host.Send(R + "confirmDialogPanel", "OnClickOK", null);
			});
		}

		[Fact]
		public void BoxGachaShowsItsCardsAndDrawsOne()
		{
			start.Home();
			start.host.Click(SideBar + "[7]");
			start.host.Wait(0.5f);
			// Without pressing next, the first gacha is the box gacha, so summon opens its dialog
			// rather than drawing.
			start.host.Click(R + "gachaPanel/summonButton");
			start.host.Wait(0.5f);
			string box = start.Show(R + "boxGachaDialog");
			Assert.Contains("leftCardLabel label=\"@_boxgacha.gacha.remaining (2)\"", box);
			Assert.Contains("lb_name label=\"@_card.name.21\"", box);
			start.host.Click(R + "boxGachaDialog/btnSummon");
			start.host.Wait(0.5f);
			Assert.Contains("gachaId=101", start.Sent("GachaService.doBoxGacha"));
			Assert.Contains("titleLabel label=\"Box gacha\"", start.Show(R + "gachaSummary"));
			start.Home();
		}

		[Fact]
		public void BoxGachaRefillIsConfirmedAndShowsTheFullBox()
		{
			start.Home();
			start.host.Click(SideBar + "[7]");
			start.host.Wait(0.5f);
			start.host.Click(R + "gachaPanel/summonButton");
			start.host.Wait(0.5f);
			// Side bar 0 in the box dialog asks to refill. OK sends resetBoxGacha for 101, and the
			// box then lists card 22.
			start.host.Click(SideBar + "[0]");
			start.host.Send(R + "confirmDialogPanel", "OnClickOK", null);
			start.host.Wait(0.5f);
			Assert.Contains("gachaId=101", start.Sent("GachaService.resetBoxGacha"));
			Assert.Contains("@_card.name.22", start.Show(R + "boxGachaDialog"));
			start.Home();
		}

		[Fact]
		public void AuctionShowsItsCardsAndABidComesBackOnTheCard()
		{
			start.Home();
			start.host.Send(R + "homePanel", "OnAuctionClick", null);
			start.host.Wait(0.5f);
			Assert.Contains("lb_name label=\"@_card.name.22\"", start.Show(R + "auctionView"));
			start.host.Click(R + "auctionView/prefabCardPage(Clone)/dragPage/New Game Object/itemPrefab(Clone)[0]");
			start.host.Wait(1f);
			Assert.Contains("id=1", start.Sent("AuctionService.getAuctionCard"));
			// Types 70 into the bid field. The bid sends it as gems=70, and the card's own bids
			// label then reads 70.
			start.host.Input(R + "auctionView/bidView/inputGems", "70");
			start.host.Click(R + "auctionView/bidView/buttonBid");
			start.host.Wait(0.5f);
			Assert.Contains("id=1&gems=70", start.Sent("AuctionService.bid"));
			Assert.Contains("labelMyBids label=\"70\"", start.Show(R + "auctionView/bidView"));
			start.Home();
		}

		[Fact]
		public void AuctionTotalBidsRewardIsClaimed()
		{
			start.Home();
			start.host.Send(R + "homePanel", "OnAuctionClick", null);
			start.host.Wait(0.5f);
			Assert.Contains("labelProgress label=\"@_auction.totalbids1/5\"", start.Show(R + "auctionView"));
			// Claiming the reward for total bids sends claimReward, and the label then reads
			// claimed.
			start.host.Send(R + "auctionView", "OnClickClaim", null);
			start.host.Wait(0.5f);
			Assert.NotNull(start.Sent("AuctionService.claimReward"));
			Assert.Contains("labelClaim label=\"@_dailyquest.main.claimed\"", start.Show(R + "auctionView"));
			start.Home();
		}

		[Fact]
		public void SlotMachineSpinStopsOnThePrizeAndShowsTheWin()
		{
			OpenSlotMachine(() =>
			{
				Assert.Contains("lab_normalJeton label=\"20\"", start.Show(R + "slotMachineView"));
				// Pulling the rocker spins at cost=1. Three seconds let the reels stop: cell 0
				// shows gem, and the last win reads 3.
				start.host.Click(R + "slotMachineView/rocker");
				start.host.Wait(3f);
				Assert.Contains("cost=1", start.Sent("SlotMachineService.getLottery"));
				string shown = start.Show(R + "slotMachineView");
				Assert.Contains("lab_lastWinCount label=\"3\"", shown);
				Assert.Contains("cells0 sprite=gem", shown);
			});
		}

		[Fact]
		public void MagicBoatFromAnEventLinkCollectsAFinishedFusion()
		{
			start.Home();
			FollowEventLink("module_magicboat");
			Assert.NotNull(start.Sent("CardService.enterFuseCards"));
			// Here slot 2 asks for a fused card with star=4, while slot 1 in
			// MagicBoatFusesSixCardsOfTheStarBelow sends star=3. The result is shown through the
			// gacha summary.
			start.host.Click(R + "magicBoatView/transTargetView/sigleCard2");
			start.host.Wait(0.5f);
			Assert.Contains("star=4", start.Sent("CardService.getFuseCard"));
			Assert.Contains("nameLabel label=\"@_card.name.22\"", start.Show(R + "gachaSummary"));
			start.Home();
		}

		[Fact]
		public void ScratchCardFromAnEventLinkScratchesACellForItsDrop()
		{
			start.Home();
			FollowEventLink("sctch_cards__get_info");
			Assert.Contains("lab_cardsCount label=\"@_cardscratch.hint.cardsleft (2)\"", start.Show(R + "scratchCardsModule"));
			// Cell 0 needs a confirmation before scratching. Its request carries target=0, and the
			// drop shows x2.
			start.host.Click(R + "scratchCardsModule/go_cellContainer/go_cellPrefab(Clone)[0]");
			start.host.Send(R + "confirmDialogPanel", "OnClickOK", null);
			start.host.Wait(0.5f);
			Assert.Contains("target=0", start.Sent("ScratchCardsService.scratch"));
			Assert.Contains("number label=\"x2\"", start.Show(R + "scratchCardsModule"));
			start.Home();
		}

		[Fact]
		public void AlchemyFromAnEventLinkComposesAFormulaAndShowsTheReward()
		{
			start.Home();
			FollowEventLink("module_alchemy_enter");
			Assert.NotNull(start.Sent("MagicCabinService.magicCabinInfo"));
			string formula = start.Show(R + "alchemymediator/FormulaList/Content/Container/formularPrefab(Clone)");
			Assert.Contains("name label=\"Alchemy dust\"", formula);
			Assert.Contains("number label=\"x2\"", formula);
			Assert.Contains("name label=\"Elixir\"", formula);
			Assert.Contains("leftTimesLabel label=\"3/3\"", formula);
			// Composing sends magicCabinId=1. The reward shows in the gift prefab, and uses left
			// drop from 3/3 to 2/3.
			start.host.Send(R + "alchemymediator/FormulaList/Content/Container/formularPrefab(Clone)", "OnClickCompose", null);
			start.host.Wait(0.5f);
			Assert.Contains("magicCabinId=1", start.Sent("MagicCabinService.magicCabinItem"));
			// the answer's reward, and the formula's uses left
			string reward = start.Show(R + "anniversaryGiftPrefab(Clone)");
			Assert.Contains("name label=\"@_item.name.10038\"", reward);
			Assert.Contains("number label=\"x1\"", reward);
			Assert.Contains("leftTimesLabel label=\"2/3\"", start.Show(R + "alchemymediator/FormulaList/Content/Container/formularPrefab(Clone)"));
			start.Home();
		}

		[Fact]
		public void GamblingShopFromAnEventLinkSellsALotForItsCard()
		{
			start.Home();
			FollowEventLink("module_gambling_shop");
			Assert.Contains("priceLabel label=\"60 gems\"", start.Show(R + "gamblingShopObj"));
			// Buying lot 0 sends id=1. The card panel starts empty, because the card shows only
			// after the chest.
			start.host.Click(R + "gamblingShopObj/grid/itemPrefab(Clone)[0]/buyButton");
			start.host.Wait(0.5f);
			Assert.Contains("id=1", start.Sent("PirateboatService.buy"));
			// the card comes out once the chest has opened
			Assert.DoesNotContain("lb_name", start.Show(R + "getNewCardPanel"));
			start.host.Wait(1f);
			Assert.Contains("lb_name label=\"@_card.name.21\"", start.Show(R + "getNewCardPanel"));
			start.Home();
		}

		[Fact]
		public void GuessCardsFromAnEventLinkFlipsTheGuessedCard()
		{
			start.Home();
			FollowEventLink("guesscardsmediatorenter");
			Assert.Contains("lab_cost label=\"@_logingame.hint.summonstone (1)\"", start.Show(R + "guessCardsModule"));
			// card4 is sent as target=4, its own number. Its count then reads 2.
			start.host.Click(R + "guessCardsModule/card4");
			start.host.Wait(1f);
			Assert.Contains("target=4", start.Sent("GuessCardsService.claim"));
			Assert.Contains("lab_count label=\"2\"", start.Show(R + "guessCardsModule/card4"));
			start.Home();
		}

		[Fact]
		public void VIPPrivilegeButtonShowsThePrivilegesOfEachLevel()
		{
			start.Home();
			start.host.Send(R + "homePanel", "onVIPClick", null);
			start.host.Click(VIP + "/PrivilegeButton");
			start.host.Wait(0.5f);
			string table = start.Show(R + "VIPPrivileges(Clone)/table");
			Assert.Contains("cellLabelTemplate(Clone) label=\"@_vip.privilege.weeklygift\"", table);
			// Privilege rows mix text cells and yes sprites, and one of each is matched.
			Assert.Contains("cellSpriteTemplate(Clone) sprite=vip_yes", table);
			start.Home();
		}

		[Fact]
		public void VIPSummonDialRevealsTheDrawnCardWhichAVIPRedraws()
		{
			SignedInWith("\"VIPLeftSecs\":86400", () =>
			{
				start.host.Send(R + "homePanel", "onVIPClick", null);
				start.host.Click(VIP + "/TabsContainer/Gacha");
				start.host.Wait(0.5f);
				Assert.NotNull(start.Sent("GachaService.enterVipSummon"));
				start.host.Click(VIP + "/TabsContainer/Gacha/summonView/SummonBtn");
				start.host.Click(R + "vipSummonDialPanel");
				// The twelve seconds cover the dial's spin after the summon button and the tap on
				// the dial panel.
				start.host.Wait(12f);
				Assert.Contains("gachaId=201", start.Sent("GachaService.doVipSummon"));
				Assert.Contains("lb_name label=\"@_card.name.21\"", start.Show(R + "vipSummonDialPanel/cardHolder"));
				// Redraw from the dial: the confirmed retry sends card 21, and the holder then
				// shows card 22.
				start.host.Click(R + "vipSummonDialPanel/RetryBtn");
				start.host.Send(R + "confirmDialogPanel", "OnClickOK", null);
				start.host.Wait(0.5f);
				Assert.Contains("cardId=21", start.Sent("GachaService.doVipGachaRetry"));
				Assert.Contains("lb_name label=\"@_card.name.22\"", start.Show(R + "vipSummonDialPanel/cardHolder"));
			});
		}

		[Fact]
		public void VIPExchangeGivesItsCard()
		{
			start.Home();
			start.host.Send(R + "homePanel", "onVIPClick", null);
			start.host.Click(VIP + "/TabsContainer/Gacha");
			start.host.Wait(0.5f);
			// The label keeps its colour markup, so the whole string, markup included, is matched.
			Assert.Contains("qnyLabel label=\"[00FF00]2/2\"", start.Show(VIP + "/TabsContainer/Gacha/exchangeView"));
			start.host.Click(VIP + "/TabsContainer/Gacha/exchangeView/ExchangeBtn");
			start.host.Wait(0.5f);
			Assert.Contains("exchangeId=3", start.Sent("GachaService.vipExchange"));
			Assert.Contains("lb_name label=\"@_card.name.22\"", start.Show(R + "vipGetNewCardPanel/cardHolder"));
			start.Home();
		}

		[Fact]
		public void MiniGamePlayShowsTheRewardWhichIsKeptOrDiscarded()
		{
			OpenMiniGame(() =>
			{
				Assert.Contains("costNum label=\"10\"", start.Show(R + "miniGameView"));
				start.host.Click(R + "miniGameView/options1");
				start.host.Wait(1f);
				// Option 1 is sent as position=2 with batch=0. The ten-draw test sends batch=1.
				Assert.Contains("position=2&batch=0&gameId=1", start.Sent("MiniGameService.playMiniGame"));
				Assert.Contains("number label=\"x3\"", start.Show(R + "miniGameView/rewardObject"));
				// Keeping shows a confirmation, which OK closes. A second play on option 0 is then
				// discarded, and the dismiss title shows.
				start.host.Send(R + "miniGameView", "OnKeep", null);
				start.host.Wait(0.5f);
				Assert.NotNull(start.Sent("MiniGameService.keepReward"));
				Assert.Contains("desc label=\"@_mg.harvestkeep.desc3\"", start.Show(R + "confirmDialogPanel"));
				start.host.Send(R + "confirmDialogPanel", "OnClickOK", null);
				start.host.Click(R + "miniGameView/options0");
				start.host.Wait(1f);
				start.host.Send(R + "miniGameView", "OnDiscard", null);
				start.host.Wait(0.5f);
				Assert.NotNull(start.Sent("MiniGameService.dismissReward"));
				Assert.Contains("rewardTitle label=\"@_mg.harvestdismiss.title\"", start.Show(R + "miniGameView"));
			});
		}

		[Fact]
		public void MiniGameTenDrawsPlayABatchAndSendTheRewardsKept()
		{
			OpenMiniGame(() =>
			{
				// Switches to the ten-draw mode, whose button label is then checked.
				start.host.Send(R + "miniGameView", "ChangeGameMode", null);
				Assert.Contains("lab_tenDrawButton label=\"@_mg.harvestmain.tenre (1)\"", start.Show(R + "miniGameView"));
				// The first select plays the batch with position=1&batch=1. Item 9, the tenth,
				// shows x2.
				start.host.Send(R + "miniGameView/tenDrawsView", "OnSeleceClick", null);
				start.host.Wait(0.5f);
				Assert.Contains("position=1&batch=1", start.Sent("MiniGameService.playMiniGame"));
				Assert.Contains("number label=\"x2\"", start.Show(R + "miniGameView/tenDrawsView/MiniGameItems9"));
				// a touched item is marked to be let go: the others are kept
				start.host.Click(R + "miniGameView/tenDrawsView/MiniGameItems0");
				start.host.Send(R + "miniGameView/tenDrawsView", "OnSeleceClick", null);
				start.host.Send(R + "confirmDialogPanel", "OnClickOK", null);
				start.host.Wait(0.5f);
				// The kept list is percent-encoded and reads [1,…,9]: all ten items except item 0,
				// which was touched.
				Assert.Contains("saveList=%5B1%2C2%2C3%2C4%2C5%2C6%2C7%2C8%2C9%5D", start.Sent("MiniGameService.batchrewards"));
			});
		}

		[Fact]
		public void MiniGameRewardPreviewShowsTheRatesOfEachRarity()
		{
			OpenMiniGame(() =>
			{
				start.host.Send(R + "miniGameView", "OnRewardsPreviewClick", null);
				start.host.Wait(0.5f);
				Assert.Contains("eventType=1002&eventId=1", start.Sent("PreviewRewardConfigService.getRewardConfig"));
				string shown = start.Show(R + "RewardPreview(Clone)/RewardList");
				Assert.Contains("Label label=\"@_rewardpreview.title.2\"", shown);
				Assert.Contains("number label=\"x1\"", shown);
			});
		}

		[Fact]
		public void MagicBoatFusesSixCardsOfTheStarBelow()
		{
			start.Home();
			// The card list answer is swapped for its links overlay for the whole fusion,
			// including the merge press.
			Answering("CardService.getCards", start.Overlay("links", "CardService.getCards"), () =>
			{
				FollowEventLink("module_magicboat");
				start.host.Click(R + "magicBoatView/transTargetView/sigleCard1");
				start.host.Wait(0.5f);
				// One press fills the merge. The fifth storage card must show in the text after
				// the first slot parent, and the price is 100.
				start.host.Click(R + "magicBoatView/transMergeView/go_OneButton");
				string merge = start.Show(R + "magicBoatView/transMergeView");
				Assert.Contains("lab_Price label=\"100\"", merge);
				Assert.Contains("StorageItem_Card5", merge.Split("StorageIemParent0")[1]);
				Assert.Contains("lb_name label=\"Earth Golem\"", merge);
				start.host.Click(R + "magicBoatView/transMergeView/go_MergeButton");
				start.host.Wait(0.5f);
			});
			// Unescaped first, so that the commas between ids are literal.
			string sent = Uri.UnescapeDataString(start.Sent("CardService.fuseCards"));
			Assert.Contains("star=3&gids=", sent);
			// The gids value is cut between "&gids=" and the next '&' and must hold six ids. For
			// example, gids=1,2,3,4,5,6&x=y splits into six.
			Assert.Equal(6, sent.Split("&gids=")[1].Split('&')[0].Split(',').Length);
			start.Home();
		}

		[Fact]
		public void CasinoShopTabSellsPrizesForChipsAndBuysMoreChips()
		{
			OpenSlotMachine(() =>
			{
				// The prize handler opens the shop on its chip exchange tab, and the four seconds
				// let it load.
				start.host.Send(R + "slotMachineView", "OnPrizeItemClick", null);
				start.host.Wait(4f);
				Assert.Contains("lb_finalPrice label=\"5\"", start.Show(R + "shopPanel/dragPanel_1"));
				start.host.Send(R + "shopPanel/dragPanel_1/exItemPrefab(Clone)", "Buy", null);
				// The buy dialog's message shows the chips as 0 / 10.
				Assert.Contains("lab_message label=\"@_casino.number.chips : 0 / 10\"", start.Show(R + "buyMultiItemPanel"));
				start.host.Click(R + "buyMultiItemPanel/UseButton");
				start.host.Wait(0.5f);
				// Use sends chips item 10129 at cost 1, and the chip count in the shop then reads
				// 1.
				Assert.Contains("type=chips&itemId=10129&cost=1", start.Sent("SlotMachineService.buyitem"));
				Assert.Contains("lab_jetonCount label=\"1\"", start.Show(R + "shopPanel"));
			});
		}

		[Fact]
		public void DuelShopFromAnEventLinkSellsForDuelCoinsAndBuysCoins()
		{
			start.Home();
			// The link carries posID x_5_0. The exchange bought there is sent with shopIndex=5,
			// and the three seconds let the shop load.
			FollowEventLink("module_shop", "x_5_0");
			start.host.Wait(3f);
			Assert.Contains("lab_playerBattleCoinCount label=\"4\"", start.Show(R + "shopPanel"));
			start.host.Send(R + "shopPanel/dragPanel_1/exItemPrefab(Clone)", "Buy", null);
			start.host.Wait(0.5f);
			Assert.Contains("exchangeId=601&itemCount=1&shopIndex=5", start.Sent("ItemService.buyItem"));
			// Tapping the duel coin count opens a dialog whose use buys one of coin item 10148.
			start.host.Click(R + "shopPanel/clickedDuelCoin");
			start.host.Click(R + "buyMultiItemPanel/UseButton");
			start.host.Wait(0.5f);
			Assert.Contains("itemId=10148&itemCount=1", start.Sent("ItemService.buyItem"));
			start.Home();
		}

		[Fact]
		public void MonthlyCardCollectsTodaysGems()
		{
			// monthEndSec 2592000 is 30 × 86400 seconds, shown as 30 days.
			SignedInWith("\"monthEndSec\":2592000", () =>
			{
				start.host.Send(R + "homePanel", "OnMonthlyCardClicked", null);
				Assert.Contains("daysLabel label=\"30\"", start.Show(R + "monthlyCardViewObj"));
				start.host.Click(R + "monthlyCardViewObj/collectButton");
				start.host.Wait(0.5f);
				Assert.NotNull(start.Sent("GameService.drawMonthCardDailyGift"));
			});
		}

		[Fact]
		public void MonthlyCardBuyGoesToThePaymentScreen()
		{
			start.Home();
			start.host.Send(R + "homePanel", "OnMonthlyCardClicked", null);
			// Without that sign-in field, the days read 0, and buying goes to payment with
			// source=module_monthly_card.
			Assert.Contains("daysLabel label=\"0\"", start.Show(R + "monthlyCardViewObj"));
			start.host.Click(R + "monthlyCardViewObj/buyButton");
			start.host.Wait(0.5f);
			Assert.Contains("source=module_monthly_card", start.Sent("PayService.payouts"));
			// the month pack stands apart from the gem packs, at the store's price; its buy reaches the store, which refuses it
			string pack = R + "paymentPanel/offerRoot/itemPrefab(Clone)";
			Assert.Contains("cost label=\"$4.99\"", start.Show(pack));
			BuyIsRefused(pack, "com.privetor.cncardgame.month");
			Assert.True(MainContainer._instance.paymentPanel.gameObject.activeInHierarchy);
			start.Home();
		}

		[Fact]
		public void BeginnerOfferOfTheLoadedHomeOpensFromItsWidgetWithItsRewards()
		{
			start.StartingWith(() =>
			{
				// The beginner overlay adds the widget 2_BeginnerOffer under BeginOfferRoot. Its
				// click opens the offer with its rewards.
				start.host.Send(R + "homePanel/BeginOfferRoot/2_BeginnerOffer", "onClick", null);
				string shown = start.Show(R + "beginnerOfferView");
				Assert.Contains("l_gemsRate label=\"2x\"", shown);
				Assert.Contains("Fire Knight x 1", shown);
				// the buy opens the gem payment screen
				start.host.Send(R + "beginnerOfferView", "onBuy", null);
				start.host.Wait(0.5f);
				Assert.Contains("source=module_begginer_offer", start.Sent("PayService.payouts"));
				string pack = R + "paymentPanel/payoutRoot/itemPrefab(Clone)[0]";
				Assert.Contains("gems label=\"500\"", start.Show(pack));
				Assert.Contains("cost label=\"$4.99\"", start.Show(pack));
				BuyIsRefused(pack, "com.privetor.cncardgame.tier5");
				// Both views are closed, so the restarted game goes on from home.
				start.host.Send(R + "paymentPanel", "OnCloseClick", null);
				start.host.Send(R + "beginnerOfferView", "onClose", null);
				Assert.False(MainContainer._instance.beginnerOfferView.gameObject.activeSelf);
			}, "UserService.loadInfo", start.Overlay("beginner", "UserService.loadInfo"));
		}

		[Fact]
		public void SubscriptionChestShowsItsDaysAndOffersAnotherWhenClosed()
		{
			start.Home();
			// The swapped inventory lasts until the item has been clicked. The viewSubChest
			// request then carries gid=77.
			Answering("ItemService.getPrivateInventoryEx", start.Overlay("subscription", "ItemService.getPrivateInventoryEx"), () =>
			{
				start.host.Send(R + "homePanel", "OnInventoryButtonClick", null);
				start.host.Wait(0.5f);
				start.host.Click(R + "InventoryViewObj/DraggablePages/PagePrefab(Clone)/ItemsRoot/ItemPrefab(Clone)");
				start.host.Wait(0.5f);
			});
			Assert.Contains("gid=77", start.Sent("PackService.viewSubChest"));
			Assert.Contains("desc1 label=\"@_mysterybox.tip.daysleft (2)\"", start.Show(R + "SubscriptionRewardViewObj"));
			// Closing the chest view asks whether to buy another. OK opens the buy dialog for item
			// 12.
			start.host.Send(R + "SubscriptionRewardViewObj", "OnCloseClick", null);
			start.host.Send(R + "confirmDialogPanel", "OnClickOK", null);
			Assert.Contains("name label=\"@_item.name.12\"", start.Show(R + "buyMultiItemPanel"));
			start.host.Send(R + "buyMultiItemPanel", "onCloseClick", null);
			start.Home();
		}

		[Fact]
		public void VIPPackRaisingTheLevelPlaysTheLevelUpAnimation()
		{
			start.Home();
			start.host.Send(R + "homePanel", "onVIPClick", null);
			start.host.Click(VIP + "/TabsContainer/Buy/buttonForVip");
			start.host.Wait(0.5f);
			// The player data is kept before the level-raising answer and put back after it, for
			// the tests that follow. The level-up view shown stays on screen for the check.
			PlayerInfo before = PlayerInfoProxy.GetPlayerInfo();
			Answering("GameService.vipBuyVip", start.Overlay("vipup", "GameService.vipBuyVip"), () =>
			{
				start.host.Send(VIP + "/TabsContainer/Buy/PacksContent/PacksRoot/PackPrefab(Clone)[0]", "Buy", null);
				start.host.Wait(0.5f);
			});
			PlayerInfoProxy.Instance().data = before;
			Assert.Contains("CurrentLevel sprite=vip_lv_01", start.Show(R + "vipLevelupObj"));
			start.Home();
		}

		[Fact]
		public void ShopPricesReadTheCostStringAndTakeOffARunningDiscount()
		{
			// gems:100 is a cost-tag payment of 100.
			ItemCost gems = ItemCost.Parse("gems:100");
			Assert.True(gems.IsCostTagPayment());
			Assert.Equal(100, gems.costCount);
			ItemCost token = ItemCost.Parse("item:10037:3");
			Assert.Equal(ItemCostType.Item, token.type);
			// The item cost's type is Item, and its resource name keeps the first two fields
			// without the trailing 3.
			Assert.Equal("item:10037", token.GetResourceName());
			Assert.Null(ItemCost.Parse(""));
			// A discount of 30 on gems:100, still running for 60 seconds of game time, gives 70.
			// Once discountEnd is one second past, the price is back to 100.
			ItemVO item = new ItemVO { normalCost = "gems:100", discount = 30, discountEnd = ApplicationProxy.GameTime + 60 };
			Assert.Equal(70, item.GetPriceSale());
			item.discountEnd = ApplicationProxy.GameTime - 1;
			Assert.Equal(100, item.GetPriceSale());
		}

		[Fact]
		public void VIPBadgeOpensTheIntrosWithTheLevels()
		{
			start.Home();
			start.host.Send("MainContainer/RootPanel/homePanel", "onVIPClick", null);
			start.host.Wait(0.5f);
			Assert.NotNull(start.Sent("GameService.vipIntroInfo"));
			string shown = start.Show(VIP + "/TabsContainer/Intro/ListRootTable");
			Assert.Contains("Icon sprite=vip_rules_icon", shown);
			Assert.Contains("Icon sprite=vip_lv_09", shown);
			// A player without VIP is shown at level 0.
			Assert.Contains("VIPLV label=\"@_vip.chrome.level (0)\"", start.Show(VIP));
			start.Home();
		}

		[Fact]
		public void VIPBuyTabShowsThePacksAndBuysTheChosenOne()
		{
			start.Home();
			start.host.Send("MainContainer/RootPanel/homePanel", "onVIPClick", null);
			start.host.Click(VIP + "/TabsContainer/Buy/buttonForVip");
			start.host.Wait(0.5f);
			string packs = start.Show(VIP + "/TabsContainer/Buy/PacksContent/PacksRoot");
			Assert.Contains("lb_price label=\"300\"", packs);
			Assert.Contains("lb_own label=\"@_item.youinventoryhave [ff8800]1[-]\"", packs);
			// Only requests from the buy on are checked: exactly one vipBuyVip with itemId=7 and
			// no shop buyItem, no recorded error, and no error.10335 text on screen.
			int sent = start.requests.Count;
			start.host.Send(VIP + "/TabsContainer/Buy/PacksContent/PacksRoot/PackPrefab(Clone)[0]", "Buy", null);
			start.host.Wait(0.5f);
			System.Collections.Generic.List<string> after = start.requests.GetRange(sent, start.requests.Count - sent);
			Assert.Single(after, r => r.Contains("action=GameService.vipBuyVip") && r.Contains("itemId=7"));
			Assert.DoesNotContain(after, r => r.Contains("action=ItemService.buyItem"));
			Assert.Empty(start.errors.seen);
			Assert.DoesNotContain("error.10335", start.Show("MainContainer/RootPanel"));
			start.Home();
		}

		[Fact]
		public void VIPGiftTabShowsTheWeeklyGiftOfEachLevel()
		{
			start.Home();
			start.host.Send("MainContainer/RootPanel/homePanel", "onVIPClick", null);
			start.host.Click(VIP + "/TabsContainer/Gift");
			start.host.Wait(0.5f);
			Assert.NotNull(start.Sent("GameService.vipGiftInfo"));
			string gifts = start.Show(VIP + "/TabsContainer/Gift/WeeklyGiftView/PacksRoot");
			// The weekly gift of level 1 is listed with its required level and a x3 reward.
			Assert.Contains("TitleLabel label=\"@_vip.gift.text.requiredlevel (1)\"", gifts);
			Assert.Contains("number label=\"x3\"", gifts);
			start.Home();
		}

		[Fact]
		public void VIPWeeklyGiftIsClaimedByAVIPPlayer()
		{
			SignedInWith("\"VIPLV\":1,\"VIPLeftSecs\":86400,\"VIPEXPOfLV\":300,\"VIPEXP_RAW\":100", () =>
			{
				start.host.Send("MainContainer/RootPanel/homePanel", "onVIPClick", null);
				// a third of the level's experience, to two decimals
				Assert.Contains("EXPToNextLV label=\"33.33%\"", start.Show(VIP));
				start.host.Click(VIP + "/TabsContainer/Gift");
				start.host.Wait(0.5f);
				// The claim sends vipDrawWeeklyGift, and its success dialog is closed with OK.
				start.host.Click(VIP + "/TabsContainer/Gift/WeeklyGiftView/ClaimTrigger");
				start.host.Wait(0.5f);
				Assert.NotNull(start.Sent("GameService.vipDrawWeeklyGift"));
				Assert.Contains("desc label=\"@_vip.gift.receivesuccess\"", start.Show("MainContainer/RootPanel/confirmDialogPanel"));
				start.host.Send("MainContainer/RootPanel/confirmDialogPanel", "OnClickOK", null);
			});
		}

		[Fact]
		public void VIPMonthlyGiftClaimRevealsItsCard()
		{
			SignedInWith("\"VIPLV\":2,\"VIPLeftSecs\":86400,\"VIPEXPOfLV\":100", () =>
			{
				start.host.Send("MainContainer/RootPanel/homePanel", "onVIPClick", null);
				start.host.Click(VIP + "/TabsContainer/Gift");
				start.host.Wait(0.5f);
				start.host.Click(VIP + "/TabsContainer/Gift/MonthlyGiftView/ClaimTrigger");
				start.host.Wait(0.5f);
				// A level 2 player's monthly gift claim reveals card 22 in the card panel.
				Assert.NotNull(start.Sent("GameService.vipDrawMonthlyGift"));
				Assert.Contains("lb_name label=\"@_card.name.22\"", start.Show("MainContainer/RootPanel/vipGetNewCardPanel/cardHolder"));
			});
		}

		[Fact]
		public void GachaButtonListsTheGachasOneAtATimeAndTheRecentSummons()
		{
			start.Home();
			start.host.Click("MainContainer/RootPanel/toolBarPanel/train/template(Clone)[7]");
			start.host.Wait(0.5f);
			Assert.NotNull(start.Sent("GachaService.getGachas"));
			// The first gacha costs 50 gems, and next shows gacha 102.
			Assert.Contains("costLabel label=\"50 gems\"", start.Show("MainContainer/RootPanel/gachaPanel"));
			start.host.Click("MainContainer/RootPanel/gachaPanel/nextButton");
			Assert.Contains("gachaLabel label=\"102\"", start.Show("MainContainer/RootPanel/gachaPanel"));
			start.host.Click("MainContainer/RootPanel/gachaPanel/recentButton");
			start.host.Wait(0.5f);
			Assert.NotNull(start.Sent("GachaService.summonHistory"));
			// The summon line passes an empty first field and Ice Archer into the localized text.
			// The recent view then closes with its button.
			Assert.Contains("recentgacha.summon ( , Ice Archer)", start.Show("MainContainer/RootPanel/gachaPanel/recentView"));
			start.host.Click("MainContainer/RootPanel/gachaPanel/recentView/closeBtn");
			Assert.False(MainContainer._instance.gachaPanel.recentView.gameObject.activeSelf);
			start.Home();
		}

		[Fact]
		public void TargetCardChosenForAGachaShowsOnTheGachaScreen()
		{
			start.Home();
			start.host.Click("MainContainer/RootPanel/toolBarPanel/train/template(Clone)[7]");
			start.host.Wait(0.5f);
			start.host.Click("MainContainer/RootPanel/gachaPanel/nextButton");
			start.host.Click("MainContainer/RootPanel/gachaPanel/targetButton");
			start.host.Wait(0.5f);
			// The target button asks for gacha 102's target and preselects card 21. Confirming
			// puts that name on the gacha screen after 0.2 seconds.
			Assert.Contains("gachaId=102", start.Sent("GachaService.getTargetGacha"));
			Assert.Contains("lb_name label=\"@_card.name.21\"", start.Show("MainContainer/RootPanel/targetGachaViewObj/selectedCard"));
			start.host.Send("MainContainer/RootPanel/targetGachaViewObj", "OnConfirmClick", null);
			start.host.Wait(0.2f);
			Assert.Contains("targetLabel label=\"@_card.name.21\"", start.Show("MainContainer/RootPanel/gachaPanel"));
			start.Home();
		}

		[Fact]
		public void AntiCheatQuestionOfAHighLevelPlayerBansAfterThreeWrongAnswersAndClosesOnARightOne()
		{
			const string A = R + "anticheatmediator/Anchor/";
			// a level-31 player whose clock asks every 5 seconds
			string signin = File.ReadAllText(Path.Combine(start.data, "UserService.signin.json")).Replace("\"level\": 1,", "\"level\": 31,");
			string loadInfo = "{\"success\":true,\"action\":\"UserService.loadInfo\",\"subPack\":1,\"antiCheatTime\":5}";
			start.StartingWith(() =>
			{
				// The proxy's current question is read so that a new question can be told apart
				// from the one already answered.
				Fenverix.AntiCheat.AntiCheatProxy proxy = (Fenverix.AntiCheat.AntiCheatProxy)ApplicationFacade.Instance.RetrieveProxy("AntiCheatProxy");
				UnityEngine.GameObject view = MainContainer._instance.RootPanel.transform.Find("anticheatmediator").gameObject;
				// the answers follow the clock's question at once, well before its next one
				Action asked = () =>
				{
					object before = proxy.CurQuestion;
					// Polls in 0.1-second steps, at most 100 of them (ten seconds), until a
					// question other than the one held on entry is up and the view is active.
					for (int i = 0; i < 100 && (proxy.CurQuestion == before || !view.activeSelf); i++)
					{
						start.host.Wait(0.1f);
					}
				};
				Action<bool> answer = right =>
				{
					// the question shows its type N; the icon of type N is the N-th
					string shown = start.Show(A + "Question");
					// The type is the single digit after the 21-character prefix
					// "@_anticheat.question.", e.g. "...question.3" gives 3.
					int type = int.Parse(shown.Substring(shown.IndexOf("@_anticheat.question.") + 21, 1));
					// The right answer clicks UISprite(type - 1) and a wrong one UISprite(type %
					// 6); these never match for types 1 to 6. Type 3 gives UISprite2 right and
					// UISprite3 wrong; type 6 gives UISprite5 and UISprite0.
					start.host.Click(A + "Content/UISprite" + (right ? type - 1 : type % 6));
					start.host.Click(A + "ImageButton");
				};
				asked();
				answer(false);
				answer(false);
				// Two wrong answers leave the question up. The third closes it, reports through
				// handleAnticheat and shows the wrong-answer dialog.
				Assert.True(view.activeSelf);
				answer(false);
				Assert.False(view.activeSelf);
				Assert.NotNull(start.Sent("AntiCheatService.handleAnticheat"));
				Assert.Contains("desc label=\"@_anticheat.wronganswer ()\"", start.Show(R + "confirmDialogPanel"));
				// Cancel dismisses the dialog, and the game keeps running so the clock can ask
				// again.
				start.host.Send(R + "confirmDialogPanel", "OnClickCancel", null);
				// the clock's next question is answered right
				asked();
				answer(true);
				Assert.False(view.activeSelf);
			}, "UserService.signin", signin, "UserService.loadInfo", loadInfo);
			// the feature off, the clock asks no question
			start.StartingWith(() =>
			{
				// Six seconds is longer than the five-second clock, so a question would have shown
				// by then.
				start.host.Wait(6f);
				Assert.Contains("Label label=\"\"", start.Show(A + "Question"));
			}, "UserService.signin", signin.Replace("\"101\": 1, ", ""), "UserService.loadInfo", loadInfo);
		}
	}
}
