/*
 * Drives the card and deck screens of the started game held by the shared fixture. Each test
 * reaches a screen by clicking or sending messages along scene paths and waits for the game to
 * settle. It then checks the text that start.Show renders and the request bodies that start.Sent
 * captures. The constructor clears the errors already seen and Dispose checks that every request
 * was answered; most tests end with start.Home, so the next test starts from the home screen.
 * Press, OpenDeckManager, OpenUpgrade and Cards build the paths, and GoToAlbumEvent swaps one
 * answer file for a while. The last tests call the combo and cost calculations directly.
 */
using System.Collections.Generic;
using Xunit;

namespace Game.Tests
{
	/** The card and deck screens, from the home screen's side bar as the player opens them, and the rules they rest on. */
	[Collection("Start")]
	public class CardsDeckTests : System.IDisposable
	{
		/// <summary>
		/// The side bar's buttons, picked by appending an index as "[n]". The same index does a
		/// different job on each screen: from home [1] opens the deck manager, but in the deck
		/// editor [1] saves the party, and in the card browser [0] is the lock button.
		/// </summary>
		const string Bar = "MainContainer/RootPanel/toolBarPanel/train/template(Clone)";
		const string Deck = "MainContainer/RootPanel/deckManagerPanel";
		const string Browser = "MainContainer/RootPanel/cardBrowserPanel";

		/// <summary>
		/// The fixture that holds the started game, its host for clicks, drags and messages, and
		/// the requests and answers it records. It is shared between tests, which is why tests go
		/// home at the end and put back any answer they change.
		/// </summary>
		readonly StartFixture start;

		public CardsDeckTests(StartFixture start)
		{
			this.start = start;
			// Errors recorded by an earlier test are dropped here so they are not carried into
			// this one.
			start.errors.seen.Clear();
		}

		/** A request that found no answer in the data fails the test. */
		public void Dispose()
		{
			// xUnit calls Dispose after each test, so this check runs once per test.
			start.CheckAnswers();
		}

		/// <summary>
		/// The half-second wait lets the game's answers and animations land before the next step
		/// reads the screen.
		/// </summary>
		void Press(string path)
		{
			start.host.Click(path);
			start.host.Wait(0.5f);
		}

		void OpenDeckManager()
		{
			// Going home first makes the bar show the home screen's buttons, where [1] opens the
			// deck manager.
			start.Home();
			Press(Bar + "[1]");
		}

		/// <summary>
		/// From home, bar [2] opens the upgrade screen on its enhance view, and the bar then holds
		/// that screen's tabs. The tests use 4 for evolve, 5 for speed-up, 6 for decompose and 7
		/// for sell.
		/// </summary>
		void OpenUpgrade(int button)
		{
			start.Home();
			Press(Bar + "[2]");
			// Zero skips the second press, because enhance is the view the upgrade screen opens
			// on. Pressing bar [0] there would hit another button instead: on the evolve view it
			// starts the evolve.
			if (button > 0)
			{
				Press(Bar + "[" + button + "]");
			}
		}

		[Fact]
		public void DeckManagerShowsThePartyOfTheCardsAnswer()
		{
			OpenDeckManager();
			// Show returns the panel's tree as text, with each label written as name label="text".
			// Every assert in this class matches that form.
			string shown = start.Show(Deck);
			Assert.Contains("lb_name label=\"Fire Knight\"", shown);
			Assert.Contains("totalATK label=\"153\"", shown);
			Assert.Contains("totalHP label=\"333\"", shown);
			// the main party's top: its cost against the player's BP, and its rank
			Assert.Contains("teamCost label=\"12\"", shown);
			Assert.Contains("totalCost label=\"10\"", shown);
			Assert.Contains("lb_rank label=\"Rank C\"", shown);
			start.Home();
		}

		[Fact]
		public void PartyTopSavesTheEditedPartyOnItsWayHome()
		{
			const string Editor = "MainContainer/RootPanel/newDeckEditPanelView";
			OpenDeckManager();
			Press(Deck + "/squadList/template(Clone)[0]/editBtn");
			start.host.Wait(1f);
			// The editor's opening animation is ended by sending its end message, so the drag
			// below lands on an editor that is ready for it.
			start.host.Send(Editor, "OnAniEnd", null);
			// The fourth card on the page (index 3) is dropped into the squad's empty slot. The
			// saveDeck body checked further down shows it is card 106.
			start.host.Drag(Cards("newDeckEditPanelView/cardPage") + "[3]", Editor + "/detectionAreaCollider");
			// the editor's back leaves the party unsaved
			int before = start.requests.Count;
			// Bar [0] is the editor's back button.
			Press(Bar + "[0]");
			start.host.Send(Editor, "OnAniEnd", null);
			start.host.Wait(0.5f);
			Assert.Contains("teamCost label=\"13\"", start.Show(Deck + "/tops0"));
			// FindLastIndex gives -1 when no saveDeck request was ever sent, and -1 is below any
			// count. Either way, no save was sent after the snapshot.
			Assert.True(start.requests.FindLastIndex(r => r.Contains("action=CardService.saveDeck&")) < before);
			// Only the top's save-and-home handler sends the save.
			start.host.Send(Deck + "/tops0", "HandleSaveAndBackHome", null);
			start.host.Wait(0.5f);
			// The body is unescaped before matching. The party keeps 101, 102 and 103, the dragged
			// 106 fills the slot after them, and 0 marks the next empty slot.
			Assert.Contains("deck=[101,102,103,106,0", System.Uri.UnescapeDataString(start.Sent("CardService.saveDeck")));
			Assert.True(MainContainer._instance.homePanel.gameObject.activeInHierarchy);
		}

		[Fact]
		public void DeckProfilesAreBoughtLoadedAndSaved()
		{
			const string Selector = Deck + "/deckSelectorPrefab(Clone)";
			OpenDeckManager();
			start.host.Send(Deck, "ShowSelector", null);
			// "1 / 3" means one profile slot is owned out of three.
			Assert.Contains("lb_slotInfo label=\"1 / 3\"", start.Show(Selector));
			// the locked slot offers itself at its price
			Press(Selector + "/root/optionPrefab(Clone)[1]");
			// The add button on the promote prefab buys the slot. The selector then reads "2 / 3".
			start.host.Send(Deck + "/addPromotePrefab(Clone)", "OnAddClick", null);
			start.host.Wait(0.5f);
			Assert.NotNull(start.Sent("CardService.buyDeckProfile"));
			Assert.Contains("lb_slotInfo label=\"2 / 3\"", start.Show(Selector));
			// the new slot's empty party, then the first slot's
			Press(Selector + "/root/optionPrefab(Clone)[1]");
			start.host.Send(Selector, "OnLoadClick", null);
			// The bought slot holds an empty party, so its totals read 0. Loading slot 0
			// afterwards brings back the 153 ATK party.
			Assert.Contains("totalATK label=\"0\"", start.Show(Deck + "/tops0"));
			start.host.Send(Deck, "ShowSelector", null);
			Press(Selector + "/root/optionPrefab(Clone)[0]");
			start.host.Send(Selector, "OnLoadClick", null);
			Assert.Contains("totalATK label=\"153\"", start.Show(Deck + "/tops0"));
			// the party saved in the new slot
			start.host.Send(Deck, "ShowSelector", null);
			Press(Selector + "/root/optionPrefab(Clone)[1]");
			start.host.Send(Selector, "OnSaveClick", null);
			// The URL-encoded list is [101,102,103,0,…]. This test made no drag, so the saved
			// party has no 106.
			Assert.Contains("index=1&deck=%5B101%2C102%2C103%2C0%2C", start.Sent("CardService.saveDeckProfile"));
			// The slot's option now shows 12, the same figure as the party's teamCost in the first
			// test.
			Assert.Contains("lb_bp label=\"12\"", start.Show(Selector + "/root/optionPrefab(Clone)[1]"));
			// The half second lets the save's answer land before the test goes home.
			start.host.Wait(0.5f);
			start.Home();
		}

		[Fact]
		public void DeckEditorSavesACardDraggedIntoASquad()
		{
			OpenDeckManager();
			Press(Deck + "/squadList/template(Clone)[0]/editBtn");
			start.host.Wait(1f);
			// The editor opens after the one-second wait on its edit button.
			Assert.True(MainContainer._instance.newDeckEditPanelView.gameObject.activeInHierarchy);
			Assert.Contains("totalATK label=\"153\"", start.Show("MainContainer/RootPanel/newDeckEditPanelView/editor"));
			// a card dragged from the page joins the squad's empty slot
			start.host.Send("MainContainer/RootPanel/newDeckEditPanelView", "OnAniEnd", null);
			start.host.Drag(Cards("newDeckEditPanelView/cardPage") + "[3]", "MainContainer/RootPanel/newDeckEditPanelView/detectionAreaCollider");
			// The dragged card adds 10 ATK, taking the total from 153 to 163.
			Assert.Contains("totalATK label=\"163\"", start.Show("MainContainer/RootPanel/newDeckEditPanelView/editor"));
			// the editor's top totals the party anew
			string top = start.Show("MainContainer/RootPanel/newDeckEditPanelView/tops0");
			// HP goes from 333 to 363 and cost from 12 to 13 with the one added card.
			Assert.Contains("totalHP label=\"363\"", top);
			Assert.Contains("teamCost label=\"13\"", top);
			// the side bar's inventory button saves the party first
			Press(Bar + "[1]");
			// The deck body shows 106 in the slot after 103, as in the party-top test.
			Assert.Contains("deck=[101,102,103,106,0", System.Uri.UnescapeDataString(start.Sent("CardService.saveDeck")));
			start.Home();
		}

		[Fact]
		public void CardBrowserShowsATappedCardAndJumpsToAComboPartner()
		{
			OpenDeckManager();
			// Tapping the first card of the deck table opens the browser on card 101.
			Press(Deck + "/deckTable/columnPrefab(Clone)/deckItemPrefab(Clone)[0]");
			// Untranslated text keys show as @_key, with their arguments in parentheses, so the
			// asserts match the keys rather than the localised words.
			Assert.Contains("lb_skill_name label=\"@_skill.name.101\"", start.Show(Browser));
			Assert.Contains("lb_lv label=\"@_common.card.lv (3)\"", start.Show(Browser));
			// the combo icons fly in once the card's animation is over
			start.host.Wait(2f);
			// The first combo row opens, and its second card (comboCards1) moves the browser to
			// that card.
			Press(Browser + "/comboList0");
			Press(Browser + "/comboCards1");
			Assert.Contains("label=\"Ice Archer\"", start.Show(Browser + "/lb_name"));
			// the card takes a tap once the combo icons have flown in
			start.host.Wait(3f);
			// The tap on the browsed card opens the card detail panel for the card now shown.
			Press(Browser + "/go_leftPanel/cardPrefab(Clone)");
			Assert.Contains("lb_name label=\"Ice Archer\"", start.Show("MainContainer/RootPanel/cardDetailPanel"));
			start.Home();
		}

		[Fact]
		public void CardLockButtonTogglesTheBrowsedCard()
		{
			OpenDeckManager();
			Press(Deck + "/deckTable/columnPrefab(Clone)/deckItemPrefab(Clone)[0]");
			// In the browser, bar [0] is the lock button. Its label names the action it will take.
			Assert.Contains("@_card.status.lock", start.Show(Bar + "[0]"));
			Press(Bar + "[0]");
			Assert.Contains("gid=101", start.Sent("CardService.toogleCardLockState"));
			Assert.Contains("@_card.status.unlock", start.Show(Bar + "[0]"));
			// The proxy's card map is static and shared. The test checks the flag there and then
			// sets locked back to 0, so later tests see card 101 unlocked.
			Assert.True(DeckProxy.cardMap[101].IsLocked);
			DeckProxy.cardMap[101].locked = 0;
			start.Home();
		}

		[Fact]
		public void EnhanceScreenShowsTheCardsToEnhance()
		{
			OpenUpgrade(0);
			// Opening the enhance view asks the server for the cards that can be enhanced.
			Assert.NotNull(start.Sent("CardService.getCardsEnhance"));
			Assert.Contains("lb_name label=\"Earth Golem\"", start.Show("MainContainer/RootPanel/EnhanceViewObj"));
			start.Home();
		}

		[Fact]
		public void EvolveScreenShowsTheCardsAndTheGold()
		{
			OpenUpgrade(4);
			string shown = start.Show("MainContainer/RootPanel/CardEvolveView");
			Assert.Contains("l_gold label=\"1000\"", shown);
			Assert.Contains("lb_name label=\"Slime\"", shown);
			start.Home();
		}

		[Fact]
		public void SpeedUpScreenShowsTheCardsAndTheStoneFusing()
		{
			OpenUpgrade(5);
			string shown = start.Show("MainContainer/RootPanel/cardEmbedView");
			Assert.Contains("fuseCostNum label=\"x3\"", shown);
			Assert.Contains("lb_name label=\"Ice Archer\"", shown);
			start.Home();
		}

		[Fact]
		public void FuseButtonFusesStonesAndShowsTheResult()
		{
			const string Embed = "MainContainer/RootPanel/cardEmbedView";
			OpenUpgrade(5);
			// the first press opens the stone page, the second fuses: the player holds the three stones it takes
			start.host.Send(Embed, "OnButtonFuseClicked", null);
			Assert.True(MainContainer._instance.cardEmbedView.buttonFuse.isEnabled);
			start.host.Send(Embed, "OnButtonFuseClicked", null);
			start.host.Wait(0.5f);
			// One stone is fused from the three held; the result view shows x1.
			Assert.Contains("id=502&count=1", start.Sent("ItemService.fuseStone"));
			Assert.Contains("labelTarget label=\"x1\"", start.Show(Embed + "/fuseResultView"));
			// The item proxy's count for the fused stone is now 1.
			Assert.Equal(1, (ApplicationFacade.Instance.RetrieveProxy("ItemProxy") as ItemProxy).GetItemCount(502));
			start.Home();
		}

		[Fact]
		public void DecomposeScreenShowsTheCardsAndTheChancesLeft()
		{
			OpenUpgrade(6);
			Assert.NotNull(start.Sent("CardDecompositionService.getUserCard"));
			string shown = start.Show("MainContainer/RootPanel/cardDecomposeView");
			// Three decompose chances remain here; after one sacrifice the later test sees 2.
			Assert.Contains("lab_DecomposeLeftTimes label=\"@_cardsacrifice.tips.1 (3)\"", shown);
			Assert.Contains("lb_name label=\"Fire Knight+\"", shown);
			start.Home();
		}

		[Fact]
		public void SellScreenShowsTheCards()
		{
			OpenUpgrade(7);
			Assert.Contains("lb_name label=\"Slime\"", start.Show("MainContainer/RootPanel/sellCardView"));
			start.Home();
		}

		/** The cards of a screen's card page (UICardPage). */
		static string Cards(string page)
		{
			// Every card page keeps its cards as clones under dragPage's "New Game Object" child.
			// Callers append "[n]" to pick one.
			return "MainContainer/RootPanel/" + page + "/dragPage/New Game Object/itemPrefab(Clone)";
		}

		[Fact]
		public void EnhanceFeedsTheTappedCardsToTheCardDraggedIn()
		{
			const string Enhance = "MainContainer/RootPanel/EnhanceViewObj";
			OpenUpgrade(0);
			// the first card dragged in is the one to enhance; a card tapped then feeds it
			start.host.Drag(Cards("EnhanceViewObj/picker") + "[3]", Enhance + "/BaseCard");
			Press(Cards("EnhanceViewObj/picker") + "[3]");
			Assert.Contains("lb_name label=\"Earth Golem\"", start.Show(Enhance + "/BaseCard"));
			Assert.Contains("lb_name label=\"Slime\"", start.Show(Enhance + "/SacrificesList"));
			Press(Enhance + "/EnhanceTrigger");
			// The request names the enhanced card 103 and its feeder 105.
			Assert.Contains("enhanced=103&enhancer=105", start.Sent("CardService.enhanceCard"));
			// the card's animation shows the sacrifice, then a touch on it: the result
			Assert.Contains("lb_name label=\"Slime\"", start.Show("MainContainer/RootPanel/upgradeCardAnimPanel/cardHolder0"));
			Press("MainContainer/RootPanel/upgradeCardAnimPanel");
			string result = start.Show("MainContainer/RootPanel/cardMergeResultPanel");
			Assert.Contains("lb_name label=\"Earth Golem\"", result);
			// The result panel shows the enhanced card at level 3.
			Assert.Contains("lb_level label=\"3\"", result);
			start.Home();
		}

		[Fact]
		public void EvolveSendsTheTwoCardsDraggedInAndAnimatesTheNewCard()
		{
			const string Evolve = "MainContainer/RootPanel/CardEvolveView";
			OpenUpgrade(4);
			// The picker grid names its items by number. The two slots are ec_far and ec_mom, and
			// they are sent as father and mother.
			start.host.Drag(Evolve + "/cardPickerPrefab(Clone)/grid/0002", Evolve + "/ec_far");
			start.host.Drag(Evolve + "/cardPickerPrefab(Clone)/grid/0001", Evolve + "/ec_mom");
			Assert.Contains("lb_name label=\"Slime\"", start.Show(Evolve + "/ec_far"));
			Assert.Contains("lb_name label=\"Slime\"", start.Show(Evolve + "/ec_mom"));
			// The evolve costs 250 gold for these two Slimes.
			Assert.Contains("label=\"250\"", start.Show(Evolve + "/l_cost"));
			// On the evolve view, bar [0] starts the evolve.
			Press(Bar + "[0]");
			Assert.Contains("father=105&mother=106", start.Sent("CardService.evolve"));
			// Holder 2 of the animation panel shows the new card, Fire Knight+.
			Assert.Contains("lb_name label=\"Fire Knight+\"", start.Show("MainContainer/RootPanel/upgradeCardAnimPanel/cardHolder2"));
			start.Home();
		}

		[Fact]
		public void SpeedUpSendsTheCardDraggedIn()
		{
			const string Embed = "MainContainer/RootPanel/cardEmbedView";
			OpenUpgrade(5);
			// The second card of the page (gid 102) is dropped into the embed slot.
			start.host.Drag(Cards("cardEmbedView/prefabCardPage(Clone)") + "[1]", Embed + "/colliderDetect");
			start.host.Send(Embed, "OnButtonEmbedClicked", null);
			start.host.Wait(0.5f);
			Assert.Contains("tarCardGid=102", start.Sent("CardService.speedUpCard"));
			// Holder 2 shows the sped-up card with 121 HP.
			Assert.Contains("lb_hp label=\"121\"", start.Show("MainContainer/RootPanel/upgradeCardAnimPanel/cardHolder2"));
			start.Home();
		}

		[Fact]
		public void DecomposeShowsTheDropsOfTheCardDraggedInAndSacrificesIt()
		{
			const string Decompose = "MainContainer/RootPanel/cardDecomposeView";
			OpenUpgrade(6);
			// The second card (gid 104) goes into the decompose slot. The screen then shows its
			// drop count, 501, and keeps the card in cardStorage.
			start.host.Drag(Cards("cardDecomposeView/prefabCardPage(Clone)") + "[1]", Decompose + "/colliderDetect");
			Assert.Contains("labelDecomposeCount label=\"501\"", start.Show(Decompose));
			Assert.Contains("lb_name label=\"Fire Knight\"", start.Show(Decompose + "/cardStorage"));
			// the decompose tab's button, then the warning's OK
			start.host.Send(Decompose, "OnClickDecompose", Decompose + "/buttonDecompose");
			start.host.Send("MainContainer/RootPanel/confirmDialogPanel", "OnClickOK", null);
			start.host.Wait(0.5f);
			// Once the warning is confirmed, the sacrifice goes out for card 104.
			Assert.Contains("tarCardGid=104", start.Sent("CardDecompositionService.sacrifice"));
			Assert.Contains("lab_DecomposeLeftTimes label=\"@_cardsacrifice.tips.1 (2)\"", start.Show(Decompose));
			start.Home();
		}

		[Fact]
		public void ExtractSendsTheEvolvedCardDraggedIn()
		{
			const string Decompose = "MainContainer/RootPanel/cardDecomposeView";
			OpenUpgrade(6);
			// the extract tab's first press opens the tab, its second extracts
			start.host.Send(Decompose, "OnClickExtract", Decompose + "/buttonExtract");
			// The first card of the page (107) is the evolved card that goes into the slot. Its
			// extraction costs 1500 gold.
			start.host.Drag(Cards("cardDecomposeView/prefabCardPage(Clone)") + "[0]", Decompose + "/colliderDetect");
			Assert.Contains("labGoldCostCount label=\"1500\"", start.Show(Decompose));
			start.host.Send(Decompose, "OnClickExtract", Decompose + "/buttonExtract");
			start.host.Send("MainContainer/RootPanel/confirmDialogPanel", "OnClickOK", null);
			start.host.Wait(0.5f);
			// Confirming the warning sends the extraction for card 107.
			Assert.Contains("tarCardGid=107", start.Sent("CardDecompositionService.extraction"));
			// the extracted card has left the slot
			Assert.Contains("labGoldCostCount label=\"-\"", start.Show(Decompose));
			start.Home();
		}

		[Fact]
		public void SellSendsTheCardsDraggedIn()
		{
			OpenUpgrade(7);
			start.host.Drag(Cards("sellCardView/cardPagePrefab(Clone)") + "[0]", "MainContainer/RootPanel/sellCardView/detectionAreaCollider");
			// the sale total: the card's gold; the slot shows the card
			Assert.Contains("lb_cost label=\"+50\"", start.Show("MainContainer/RootPanel/sellCardView"));
			Assert.Contains("lb_name label=\"Slime\"", start.Show("MainContainer/RootPanel/sellCardView/storage"));
			// a card already taken for sale is not taken again
			start.host.Drag(Cards("sellCardView/cardPagePrefab(Clone)") + "[0]", "MainContainer/RootPanel/sellCardView/detectionAreaCollider");
			// the screen's own sell button (the side bar's stays grey)
			start.host.Send("MainContainer/RootPanel/sellCardView", "HandleSell", null);
			start.host.Wait(0.5f);
			// The "&" right after 105 shows the card went into the sale once, even though it was
			// dragged twice.
			Assert.Contains("cards=105&", start.Sent("CardService.sellCards"));
			// The dialog that opens after the sale shows the success key.
			Assert.Contains("@_upgrade.sell.succeed", start.Show("MainContainer/RootPanel/confirmDialogPanel/desc"));
			start.host.Send("MainContainer/RootPanel/confirmDialogPanel", "OnClickOK", null);
			start.Home();
		}

		/** The event centre, opened by the home screen's banner with the events of the album overlay, goes to the event at the index. */
		void GoToAlbumEvent(int index)
		{
			// start.Answer puts the album overlay's event-centre answer in place of the file in
			// the data folder. The finally block writes the earlier text back, even when going
			// home or opening the centre fails, so later tests get the default events again.
			string file = System.IO.Path.Combine(start.data, "GameService.getEventCenterInfo.json");
			string before = System.IO.File.ReadAllText(file);
			start.Answer("GameService.getEventCenterInfo", System.IO.File.ReadAllText(System.IO.Path.Combine(Player.Host.SourceRoot(), "stubs", "GameServer", "overlays", "album", "GameService.getEventCenterInfo.json")));
			try
			{
				start.Home();
				start.host.Send("MainContainer/RootPanel/homePanel", "OnEventCenterClick", null);
				start.host.Wait(0.5f);
			}
			finally
			{
				System.IO.File.WriteAllText(file, before);
			}
			// The event centre is already open on the album events. Index 0 is the donation event
			// and index 1 the bingo, then goNow opens the chosen one.
			Press("MainContainer/RootPanel/eventCenterPanel/table/eventItemPrefab(Clone)[" + index + "]");
			Press("MainContainer/RootPanel/eventCenterPanel/goNow");
		}

		[Fact]
		public void DonationOpensFromItsEventAndDonatesToAStartedCard()
		{
			const string Donate = "MainContainer/RootPanel/donateView/cardItems0";
			GoToAlbumEvent(0);
			// The first slot has had one donation of its three.
			Assert.Contains("lab_nonateTimes label=\"1 / 3\"", start.Show(Donate));
			Press(Donate + "/go_donateBtn");
			// The donate button sends the slot's card, card 1, and the count then reads 2 / 3.
			Assert.Contains("cardId=1", start.Sent("DonateCardsService.donate"));
			Assert.Contains("lab_nonateTimes label=\"2 / 3\"", start.Show(Donate));
			start.Home();
		}

		[Fact]
		public void DonationStartsAnEmptySlotWithAnAlbumCard()
		{
			const string Donate = "MainContainer/RootPanel/donateView";
			GoToAlbumEvent(0);
			// go_plus marks the second slot as empty.
			Assert.Contains("go_plus", start.Show(Donate + "/cardItems1"));
			// the empty slot's tap shows the album's cards, a card's tap starts the slot with it
			Press(Donate + "/cardItems1/go_card");
			Assert.Contains("lb_name label=\"Ice Archer\"", start.Show(Donate + "/infoCards0"));
			Press(Donate + "/infoCards0");
			// The album's first card (card 2) starts the empty slot at position 1, and the plus
			// mark goes away.
			Assert.Contains("cardId=2&pos=1", start.Sent("DonateCardsService.start"));
			Assert.DoesNotContain("go_plus", start.Show(Donate + "/cardItems1"));
			// the started card takes donations
			Press(Donate + "/cardItems1/go_donateBtn");
			Assert.Contains("cardId=2&", start.Sent("DonateCardsService.donate"));
			start.Home();
		}

		[Fact]
		public void DonationAfterTheCountDownClaimsAFinishedCardAndOpensTheRepairView()
		{
			const string Donate = "MainContainer/RootPanel/donateView";
			string file = System.IO.Path.Combine(start.data, "DonateCardsService.getCards.json");
			string before = System.IO.File.ReadAllText(file);
			// The count-down is 0 and finishTimes is 3. Card 1 is at now 3 of 3, so it is
			// finished; card 2 is at 1 of 3, and the third slot is null. This answer reaches the
			// donate view only through the event opened below.
			start.Answer("DonateCardsService.getCards", "{\"success\": true, \"endCountDown\": 0, \"finishTimes\": 3, \"donateCards\": [{\"cardId\": 1, \"now\": 3, \"gems\": 10, \"claimed\": 0}, {\"cardId\": 2, \"now\": 1, \"gems\": 10, \"claimed\": 0}, null]}");
			try
			{
				// Opening the event sits inside the try, so the getCards file is restored even
				// when the opening fails.
				GoToAlbumEvent(0);
			}
			finally
			{
				System.IO.File.WriteAllText(file, before);
			}
			// the finished card is claimed, and then tells it is claimed
			Press(Donate + "/cardItems0/go_donateBtn");
			Assert.Contains("cardId=1", start.Sent("DonateCardsService.claim"));
			Assert.Contains("carddonate.hint.claim", start.Show("MainContainer/RootPanel/confirmDialogPanel/desc"));
			start.host.Send("MainContainer/RootPanel/confirmDialogPanel", "OnClickOK", null);
			// A second press on the claimed card asks nothing new. It only shows the claimed key.
			Press(Donate + "/cardItems0/go_donateBtn");
			Assert.Contains("dailyquest.main.claimed", start.Show("MainContainer/RootPanel/confirmDialogPanel/desc"));
			start.host.Send("MainContainer/RootPanel/confirmDialogPanel", "OnClickOK", null);
			// the ended count-down shows the side bar's refund and repair button
			Assert.Contains("@_donate_cards_show_refund_repair", start.Show(Bar + "[0]"));
			Press(Bar + "[0]");
			Assert.NotNull(start.Sent("DonateCardsService.getRepairInfo"));
			Assert.Contains("go_repair", start.Show(Donate));
			start.Home();
		}

		[Fact]
		public void BingoGivesTheCardDraggedInToTheTappedCell()
		{
			const string Bingo = "MainContainer/RootPanel/cardsBingoView";
			GoToAlbumEvent(1);
			Press(Bingo + "/cellItems0");
			Assert.NotNull(start.Sent("CardsBingoService.getCaptureInfo"));
			// No index is given, so the drag starts from the page's card path as it is. The
			// confirm then sends the capture of card 102 into cell 0.
			start.host.Drag(Cards("cardsBingoView/captureView/cardPagePrefab(Clone)"), Bingo + "/captureView/chooseBox");
			start.host.Send("MainContainer/RootPanel/confirmDialogPanel", "OnClickOK", null);
			Assert.Contains("pos=0&gid=102", start.Sent("CardsBingoService.capture"));
			// the capture made a reward to claim
			Assert.Contains("@_cards_bingo_mediator_claim_reward", start.Show(Bar + "[1]"));
			// the event stays open for its time after the capture
			start.host.Wait(5f);
			Assert.Contains("cellItems0", start.Show(Bingo));
			start.Home();
		}

		[Fact]
		public void ComboEditorFindsTheCardsThatCompleteACombo()
		{
			OpenDeckManager();
			Press(Deck + "/squadList/template(Clone)[0]/editBtn");
			start.host.Wait(1f);
			// the sort button's second press shows the combos the squad can still make
			Press(Bar + "[2]");
			Press(Bar + "[2]");
			// Tapping the first combo filters the editor's card page to the cards that complete
			// it. Wind Mage and Earth Golem stay, and Slime goes.
			Press("MainContainer/RootPanel/comboeditormediator/m_cooboTable/muliteComboTablePrefab(Clone)/dragpage/0/comboItemPrefab(Clone)[0]");
			string page = start.Show("MainContainer/RootPanel/newDeckEditPanelView/cardPage");
			Assert.Contains("lb_name label=\"Wind Mage\"", page);
			Assert.Contains("lb_name label=\"Earth Golem\"", page);
			Assert.DoesNotContain("Slime", page);
			start.Home();
		}

		[Fact]
		public void FoilScreenOpensFromHomeAtLevel15AndFoilsThePickedCard()
		{
			// a level-15 player with foil marks of the second clan (overlays/foil)
			string signin = System.IO.File.ReadAllText(System.IO.Path.Combine(start.data, "UserService.signin.json"));
			// StartingWith runs the checks in a game started with the edited sign-in answer: level
			// 1 becomes 15, and clan 2 gets 20 common and 20 rare foil marks.
			start.StartingWith(() =>
			{
				// At level 15 the home bar's [3] is the foil module.
				Assert.Contains("@_module_evolve_foil", start.Show(Bar + "[3]"));
				Press(Bar + "[3]");
				Assert.Contains("foil=true", start.Sent("CardService.getCards"));
				Assert.Contains("lb_name label=\"Ice Archer\"", start.Show("MainContainer/RootPanel/CardFoilView"));
				// the picked card costs its star's marks
				Press(Cards("CardFoilView/picker") + "[1]");
				Press("MainContainer/RootPanel/CardFoilView/EvolveTrigger");
				start.host.Wait(1f);
				// Foiling card 102 takes 3 common and 2 rare marks.
				Assert.Contains("target=102&commonCount=3&rareCount=2", start.Sent("FoilService.foil"));
				Assert.Contains("lb_hp label=\"88\"", start.Show("MainContainer/RootPanel/foilCardAnimPanel"));
			}, "UserService.signin", signin.Replace("\"level\": 1,", "\"level\": 15, \"foilItems\": [{\"clan\": 2, \"commonItemCount\": 20, \"rareItemCount\": 20}],"));
		}

		[Fact]
		public void PrayerScreenChoosesACardAndPraysForAGuildMate()
		{
			const string Pray = "MainContainer/RootPanel/prayerView";
			start.Home();
			start.host.Send("MainContainer/RootPanel/homePanel", "OnCardPrayerClick", null);
			start.host.Wait(1f);
			// The player has two prays; inviting the guild mate uses one, leaving 1.
			Assert.Contains("lab_prayTimes label=\"2\"", start.Show(Pray));
			Assert.Contains("lab_playerName label=\"Guild Mate\"", start.Show(Pray + "/inviteGrid"));
			Press(Pray + "/inviteGrid/inviteItemPrefab(Clone)/imgBtn_Invite");
			Assert.Contains("inviteId=1", start.Sent("PrayService.sendPray"));
			Assert.Contains("lab_prayTimes label=\"1\"", start.Show(Pray));
			Press(Pray + "/btn_choose");
			// The second card of the prayer card list (card 2) is chosen and then prayed with.
			Press(Pray + "/prayerCardsView/03_Content/00_cardPanel/root/PrayerCardCollector/cardPrefab(Clone)[1]");
			Press(Pray + "/prayerCardsView/imgBtn_pary");
			Assert.Contains("cardId=2", start.Sent("PrayService.sendPrayerCard"));
			// The candle count starts again at 0 of 5 after the prayer card is sent.
			Assert.Contains("lab_candle label=\"0/5\"", start.Show(Pray));
			// praying, guild mates may be invited
			Press(Pray + "/btn_invite");
			Assert.NotNull(start.Sent("GuildService.getMembersFromUid"));
			// The invite button opens the invite view after the guild members are fetched.
			Assert.True(MainContainer._instance.prayerView.inviteView.gameObject.activeInHierarchy);
			start.Home();
		}

		[Fact]
		public void CombosAreTheSkillsThatCardsShare()
		{
			// Card 1 is in one combo: skill 101, made with card 2 (Ice Archer), and card 4 is in
			// none.
			List<ComboItemVO> combos = DeckProxy.GetComboListByCardID(1, false);
			Assert.Single(combos);
			Assert.Equal(101, combos[0].skill);
			Assert.Equal(new List<int> { 1, 2 }, combos[0].cards);
			Assert.Equal("Ice Archer", combos[0].deckItems[1].Name);
			Assert.Empty(DeckProxy.GetComboListByCardID(4, false));
			DeckProxy proxy = ApplicationFacade.Instance.RetrieveProxy(DeckProxy.NAME) as DeckProxy;
			DeckItemVO knight = GDSProxy.Instance.gds_GetDeckItemVO(1);
			DeckItemVO archer = GDSProxy.Instance.gds_GetDeckItemVO(2);
			// A null in the list is passed over, since the knight and the archer still make their
			// combo around it.
			Assert.Single(proxy.CaculateCombos(new List<DeckItemVO> { knight, null, archer }, 4));
			// The knight with card 3 alone makes no combo.
			Assert.Empty(proxy.CaculateCombos(new List<DeckItemVO> { knight, GDSProxy.Instance.gds_GetDeckItemVO(3) }, 4));
			// With the second argument at 1, the four cards still yield a single combo.
			Assert.Single(proxy.CaculateCombos(new List<DeckItemVO> { knight, archer, GDSProxy.Instance.gds_GetDeckItemVO(3), GDSProxy.Instance.gds_GetDeckItemVO(5) }, 1));
		}

		[Fact]
		public void UpgradeCostsFollowTheStarAndLevelTables()
		{
			DeckItemVO leader = GDSProxy.Instance.gds_GetDeckItemVO(1);
			DeckItemVO feeder = GDSProxy.Instance.gds_GetDeckItemVO(4);
			// merge: star 3 base 30 + level 1 target 20 + feeder 10; nothing to feed costs nothing
			Assert.Equal(60, GDSProxy.Instance.CalcEnhanceCost(leader, new List<DeckItemVO> { feeder }));
			Assert.Equal(0, GDSProxy.Instance.CalcEnhanceCost(leader, new List<DeckItemVO>()));
			// evolve: star 3 base 300 + father's level 100 + mother's level 50
			Assert.Equal(450, GDSProxy.Instance.calcEvolveCost(leader, GDSProxy.Instance.gds_GetDeckItemVO(1)));
			// foil: per tier and star; tier 4 recast is the fifth entry
			int common = 0, rare = 0;
			// Tier 2 at star 3 without recast gives 6 common and 4 rare through the ref arguments.
			GDSProxy.Instance.GetFoilCost(3, 2, false, ref common, ref rare);
			Assert.Equal(6, common);
			Assert.Equal(4, rare);
			Assert.Equal(15, GDSProxy.Instance.GetFoilCost(false, 3, 4, true));
			// Tier 0 without recast costs nothing.
			Assert.Equal(0, GDSProxy.Instance.GetFoilCost(false, 3, 0, false));
		}

		[Fact]
		public void EnhancePreviewGivesTheFeedersExpAndLevels()
		{
			DeckItemVO leader = GDSProxy.Instance.gds_GetDeckItemVO(1);
			DeckItemVO feeder = GDSProxy.Instance.gds_GetDeckItemVO(4);
			// a star-1 feeder of evolve level 1 gives 10 * 1 exp; level 1 of a star-3 card needs 30
			Assert.Equal(10f, GDSProxy.Instance.CalculateCardExp(feeder));
			// Four feeders give 4 × 10 = 40 exp. Level 1 takes 30, so the preview ends at level 2
			// with 10 exp left over.
			DeckItemVO preview = GDSProxy.Instance.CalcEnhancedPreview(leader, new List<DeckItemVO> { feeder, feeder, feeder, feeder });
			Assert.Equal(2, preview.level);
			Assert.Equal(10, preview.exp);
			Assert.Equal(110, preview.HP);
			// The preview is a separate card: the leader stays at level 1.
			Assert.Equal(1, leader.level);
			// the last level stops the feeding
			leader.level = 5;
			Assert.Equal(5, GDSProxy.Instance.CalcEnhancedPreview(leader, new List<DeckItemVO> { feeder }).level);
		}
	}
}
