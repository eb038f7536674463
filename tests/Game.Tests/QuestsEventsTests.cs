/*
 * Drives the game through its quest map, quest stages, city events, auto explore, daily and login
 * rewards, event centre, survey, seasonal events and zodiac screens, and checks both the requests
 * each screen sends and the labels it shows. A test reaches a screen by clicking a path or by
 * sending a handler name to a path under the root panel. It then reads the screen as text with
 * Show and the request made for an action with Sent. Server answers come from JSON files in the
 * fixture's data folder: Answering swaps one file for the length of some steps, and StartWithHome
 * restarts the game with an overlaid home answer. The fixture is shared, so many tests end by
 * going back home.
 */
using System.Collections.Generic;
using System.IO;
using Xunit;

namespace Game.Tests
{
	/** The jobs of the quest, reward and event screens (areas quests_rewards and events), and the rules they rest on. */
	[Collection("Start")]
	public class QuestsEventsTests : System.IDisposable
	{
		/// <summary>
		/// Root of every UI path. Click, Send and Show put it in front of their argument, so the
		/// paths in the tests start below the root panel.
		/// </summary>
		const string R = "MainContainer/RootPanel/";
		/// <summary>
		/// Shared by the whole "Start" collection, so anything a test changes on it stays for the
		/// next test unless it is put back.
		/// </summary>
		readonly StartFixture start;

		public QuestsEventsTests(StartFixture start)
		{
			this.start = start;
			// Drops the errors recorded by an earlier test, so that checks on errors.seen see only
			// this test's errors.
			start.errors.seen.Clear();
		}

		/** A request that found no answer in the data fails the test. */
		public void Dispose()
		{
			// xUnit builds a new instance for each test and disposes it afterwards, so the answer
			// check runs once at the end of every test.
			start.CheckAnswers();
		}

		void Click(string path)
		{
			// Waits half a second after the click so the game can act on it before the next step
			// reads the screen or the requests.
			start.host.Click(R + path);
			start.host.Wait(0.5f);
		}

		void Send(string path, string method)
		{
			// Invokes the named method on the object at the path with no argument, then waits half
			// a second as Click does.
			start.host.Send(R + path, method, null);
			start.host.Wait(0.5f);
		}

		string Show(string path)
		{
			// Returns the subtree as text, in which the tests look for pairs such as name
			// label="...".
			return start.Show(R + path);
		}

		/** Runs the steps with the server answering the action so, then gives the action its answer back. */
		void Answering(string action, string json, System.Action steps)
		{
			// The answer file is named after the action, e.g. GameService.getEventCenterInfo.json
			// in the data folder.
			string file = Path.Combine(start.data, action + ".json");
			string before = File.Exists(file) ? File.ReadAllText(file) : null;
			start.Answer(action, json);
			steps();
			// A null before means no answer file existed, so the file is deleted rather than
			// written back, and the data folder ends as it began.
			if (before == null)
			{
				File.Delete(file);
			}
			else
			{
				File.WriteAllText(file, before);
			}
		}

		/** The game started again with the home answer of the overlay, as at a returning player's next start; the steps run on it. */
		void StartWithHome(string overlay, System.Action steps)
		{
			// Restarts the game with UserService.loadInfo answered by that action's answer under
			// the overlay's name, and runs the steps in the restarted game.
			start.StartingWith(steps, "UserService.loadInfo", start.Overlay(overlay, "UserService.loadInfo"));
		}

		/** The event center opened from the home screen's event banner, with these events. */
		void OpenEventCenter(string events)
		{
			// The home banner's handler requests the event centre, so the answer must be swapped
			// before the send. The events text is spliced into the EventItems array, so callers
			// pass comma-separated JSON objects.
			Answering("GameService.getEventCenterInfo", "{\"success\":true,\"action\":\"GameService.getEventCenterInfo\",\"EventItems\":[" + events + "]}",
				() => Send("homePanel", "OnEventCenterClick"));
		}

		void OpenQuestMap()
		{
			start.Home();
			// From the home screen, side bar button 0 opens the quest map. The same index means
			// other things inside the quest map and the stage.
			Click("toolBarPanel/train/template(Clone)[0]");
		}

		[Fact]
		public void QuestMapOpensFromTheSideBarWithItsMapsAndAMapsAreas()
		{
			OpenQuestMap();
			Assert.Contains("mapName label=\"@_quest.map.name.3\"", Show("questPanel/mapGrid"));
			Click("questPanel/mapGrid/mapItemPrefab(Clone)[0]");
			Assert.Contains("id=1", start.Sent("QuestService.getAreas"));
			string areas = Show("questPanel/areaList");
			Assert.Contains("percent label=\"40%\"", areas);
			Assert.Contains("actionCost label=\"-3\"", areas);
			start.Home();
		}

		[Fact]
		public void NightmareModeAsksForTheNightmareMaps()
		{
			OpenQuestMap();
			Click("questPanel/nightmareModeButton");
			Assert.Contains("id=2", start.Sent("QuestService.getMaps"));
			// Nightmare mode asks for maps with id=2. The normal mode button then shows, and
			// clicking it asks with id=0, so the mode travels as that id.
			Assert.True(MainContainer._instance.questPanel.normalModeButton.activeSelf);
			Click("questPanel/normalModeButton");
			Assert.Contains("id=0", start.Sent("QuestService.getMaps"));
			start.Home();
		}

		[Fact]
		public void QuestStageWalksStepByStepAndShowsTheDrops()
		{
			OpenQuestMap();
			Click("questPanel/mapGrid/mapItemPrefab(Clone)[0]");
			Click("questPanel/areaList/areaListItemPrefab(Clone)[0]");
			// The stage shows the 60% from its answer before any step is taken.
			Assert.Contains("progress label=\"60%\"", Show("questingPanel"));
			// Inside a stage, side bar button 0 is the step button. Each press sends one
			// QuestService.move for 1_1.
			Click("toolBarPanel/train/template(Clone)[0]");
			Assert.Contains("id=1_1", start.Sent("QuestService.move"));
			// Calls the end handler of the walk animation directly instead of waiting for it.
			// After that the drop (+12) and the new progress of 100% are shown.
			Send("questingPanel", "OnAniBgEnd");
			string shown = Show("questingPanel");
			Assert.Contains("itemCount1 label=\"+12\"", shown);
			Assert.Contains("progress label=\"100%\"", shown);
			Send("questingPanel", "OnDropItemAnimEnd");
			// The eight-second wait lets the stage settle after the drop animation's end handler,
			// before the next move is counted.
			start.host.Wait(8f);
			// Counts every move sent so far. The next press must add exactly one, e.g. 1 before
			// gives 2 after, so a press that sends nothing or sends twice fails.
			int moves = start.requests.FindAll(r => r.Contains("action=QuestService.move")).Count;
			Click("toolBarPanel/train/template(Clone)[0]");
			Assert.Equal(moves + 1, start.requests.FindAll(r => r.Contains("action=QuestService.move")).Count);
			Send("questingPanel", "OnAniBgEnd");
			Send("questingPanel", "OnDropItemAnimEnd");
			start.host.Wait(8f);
			start.Home();
		}

		[Fact]
		public void FullCompletionRewardIsClaimedOnce()
		{
			OpenQuestMap();
			Click("questPanel/mapGrid/mapItemPrefab(Clone)[0]");
			// The claim button is shown before the claim and hidden after it, so the screen offers
			// no second claim.
			Assert.True(MainContainer._instance.questPanel.claimRewardButton.activeSelf);
			Click("questPanel/claimRewardButton");
			Assert.Contains("id=1", start.Sent("QuestService.claimFullReward"));
			Assert.False(MainContainer._instance.questPanel.claimRewardButton.activeSelf);
			start.Home();
		}

		[Fact]
		public void CityEventShowsItsStandingAndLeaderboardAndEntersAnArea()
		{
			OpenQuestMap();
			// Map entry 2 is the city event. It asks CityEventService for its areas by eventId=3,
			// not QuestService.
			Click("questPanel/mapGrid/mapItemPrefab(Clone)[2]");
			Assert.Contains("eventId=3", start.Sent("CityEventService.getAreas"));
			Assert.Contains("rankLabel label=\"5\"", Show("questPanel/cityEventDetails"));
			Assert.Contains("Name label=\"Orchard\"", Show("questPanel/areaList"));
			Click("questPanel/leaderboardButton");
			Assert.Contains("l_name label=\"Ranger\"", Show("questPanel/rankingDialog/go_list"));
			Click("questPanel/areaList/areaListItemPrefab(Clone)[0]");
			// Entering area 0 and moving inside it both send id=3_1, so enter and move address the
			// same area.
			Assert.Contains("id=3_1", start.Sent("CityEventService.enter"));
			Assert.Contains("questName label=\"Harvest Festival\"", Show("questingPanel"));
			Click("toolBarPanel/train/template(Clone)[0]");
			Assert.Contains("id=3_1", start.Sent("CityEventService.move"));
			Send("questingPanel", "OnAniBgEnd");
			Send("questingPanel", "OnDropItemAnimEnd");
			start.host.Wait(3f);
			start.Home();
		}

		[Fact]
		public void CityEventSweepStartsStopsAndCollects()
		{
			OpenQuestMap();
			Click("questPanel/mapGrid/mapItemPrefab(Clone)[2]");
			Click("questPanel/areaList/sweepItemPrefabe(Clone)");
			Assert.Contains("costLabel label=\"50\"", Show("cityEventSweepViewObj/planGrid"));
			// The second plan in the grid (index 1) goes out as plan=2. The first plan shows the
			// cost of 50.
			Click("cityEventSweepViewObj/planGrid/planItemPrefab(Clone)[1]");
			Assert.Contains("plan=2", start.Sent("CityEventService.startSweeping"));
			Assert.True(MainContainer._instance.cityEventSweepViewObj.stopButton.activeSelf);
			Click("cityEventSweepViewObj/stopButton");
			// Stopping needs the stop view's OK. The stop view then closes and the sweep view
			// shows the x15 gathered.
			Click("cityEventSweepStopViewObj/okButton");
			Assert.NotNull(start.Sent("CityEventService.stopSweeping"));
			Assert.False(MainContainer._instance.cityEventSweepStopViewObj.gameObject.activeSelf);
			Assert.Contains("number label=\"x15\"", Show("cityEventSweepViewObj"));
			// Collecting asks for the sweep rewards and returns to the area list, which the active
			// areaRoot shows.
			Click("cityEventSweepViewObj/collectButton");
			Assert.Contains("eventId=3", start.Sent("CityEventService.getSweepingRewards"));
			Assert.True(MainContainer._instance.questPanel.areaRoot.activeSelf);
			start.Home();
		}

		[Fact]
		public void CityEventRankRewardsListTheirTiers()
		{
			OpenQuestMap();
			Click("questPanel/mapGrid/mapItemPrefab(Clone)[2]");
			Click("questPanel/rankRewardsButton");
			Assert.Contains("eventId=3", start.Sent("CityEventService.getRankRewards"));
			string shown = Show("questPanel/rewardDialog");
			// The tier label passes its rank range (4, 10) into the localized rank text. The
			// tier's reward shows x2000.
			Assert.Contains("lb_rankTip label=\"@_arena.rankreq (4, 10)\"", shown);
			Assert.Contains("l_num label=\"x2000\"", shown);
			Send("questPanel/rewardDialog", "onCloseClick");
			start.Home();
		}

		[Fact]
		public void AutoExploreRunsAPlanPreviewsItsRewardsAndStops()
		{
			// Paths inside the auto explore module, which is cloned directly under the root panel.
			const string M = "QuestAutoExploreModule(Clone)/";
			OpenQuestMap();
			// With the quest map open, side bar button 0 opens auto explore.
			Click("toolBarPanel/train/template(Clone)[0]");
			Assert.Contains("lb_name label=\"Deck 1\"", Show(M + "deckOption"));
			Click(M + "itemList0");
			// Picking item 0 and then plan 1, and confirming, starts a run whose single request
			// carries duration=7200 and map 0_1.
			Click(M + "planItems1");
			Send("confirmDialogPanel", "OnClickOK");
			Assert.Contains("duration=7200&map=0_1", start.Sent("QuestService.startAuto"));
			// Round button 2 previews the run's rewards (x4). Round button 1 asks to stop, and
			// after OK the stop request is sent and the rewards view shows x10.
			Click(M + "roundButtons2");
			Assert.Contains("number label=\"x4\"", Show(M + "rewardsList0"));
			Click(M + "roundButtons1");
			Send("confirmDialogPanel", "OnClickOK");
			Assert.NotNull(start.Sent("QuestService.stopAuto"));
			Assert.Contains("number label=\"x10\"", Show(M + "rewardsView"));
			start.Home();
		}

		[Fact]
		public void DailyQuestsAreClaimedAndRefreshed()
		{
			start.Home();
			Send("homePanel", "OnDailyQuestButtonClick");
			Assert.Contains("completedLabel label=\"1/3\"", Show("DailyQuestViewObj"));
			// Row 0's claim sends index=0 and marks that row claimed. Row 1's refresh sends
			// index=1, so rows are addressed by their position in the grid.
			Click("DailyQuestViewObj/grid/itemPrefab(Clone)[0]/claimButton");
			Assert.Contains("index=0", start.Sent("DailyService.claim"));
			Assert.Contains("claimedMark", Show("DailyQuestViewObj/grid/itemPrefab(Clone)[0]"));
			Click("DailyQuestViewObj/grid/itemPrefab(Clone)[1]/refreshButton");
			Assert.Contains("index=1", start.Sent("DailyService.refresh"));
			start.Home();
		}

		[Fact]
		public void NewPlayerDailyRewardIsDrawn()
		{
			start.Home();
			// The player data is kept so that it can be put back after the draw, for the later
			// tests that share the fixture.
			PlayerInfo before = PlayerInfoProxy.Instance().data;
			Send("homePanel", "OnDailyRewardClicked");
			Assert.Contains("dayLabel label=\"3\"", Show("dailyRewardViewObj"));
			Click("dailyRewardViewObj/drawButton");
			Assert.NotNull(start.Sent("GameService.drawNewPlayerDailyReward"));
			// The drawn mark replacing the draw button shows that the day 3 reward was taken.
			Assert.True(MainContainer._instance.dailyRewardViewObj.drawnMark.activeSelf);
			Assert.False(MainContainer._instance.dailyRewardViewObj.drawButton.activeSelf);
			PlayerInfoProxy.Instance().data = before;
			start.Home();
		}

		[Fact]
		public void EventCenterListsEventsAndGoNowOpensTheDailyChest()
		{
			start.Home();
			// Two events: a lasting one whose direct leads to the daily chest, and one with
			// endTime 1 and no isAlways, which the list leaves out.
			OpenEventCenter("{\"id\":1,\"name\":\"Daily Chest Week\",\"content\":\"Open a chest\",\"isAlways\":true,\"direct\":\"get_daily_chest_info\"},{\"id\":2,\"name\":\"Ended\",\"endTime\":1}");
			Assert.Contains("eventName label=\"Daily Chest Week\"", Show("eventCenterPanel"));
			Assert.DoesNotContain("Ended", Show("eventCenterPanel"));
			// Go now follows the event's direct. It closes the event centre and opens the daily
			// chest view, which shows 30 gems.
			Click("eventCenterPanel/goNow");
			Assert.False(MainContainer._instance.eventCenterPanel.gameObject.activeSelf);
			Assert.Contains("gemsLabel label=\"30\"", Show("dailyChestView"));
			Click("dailyChestView/claimButton");
			Assert.Contains("testOffset=2", start.Sent("DailyChestService.claim"));
			Click("dailyChestView/closeButton");
			Assert.False(MainContainer._instance.dailyChestView.gameObject.activeSelf);
			start.Home();
		}

		[Fact]
		public void ConsumptionEventRewardIsClaimed()
		{
			start.Home();
			// Spending of 120 out of 300 is shown as 120/300. Consumption item 21 gets a claim
			// whose request sends id=21, and its label then reads claimed.
			OpenEventCenter("{\"id\":2,\"name\":\"Gem Spender\",\"isAlways\":true,\"consumptionInfo\":{\"curConsumption\":120,\"tarConsumption\":300,\"consumptionItems\":[{\"id\":21,\"limit\":100,\"status\":1,\"rewards\":[]}]}}");
			Assert.Contains("progress label=\"120/300\"", Show("eventCenterPanel/consumptionContent"));
			Send("eventCenterPanel/consumptionContent/itemRoot/itemPrefab(Clone)", "OnClickClaim");
			Assert.Contains("id=21", start.Sent("SpendGemsEventService.giveRewards"));
			Assert.Contains("labelClaim label=\"@_dailyquest.main.claimed\"", Show("eventCenterPanel/consumptionContent"));
			// This test closes the event centre itself and does not go home.
			Send("eventCenterPanel", "OnCloseClick");
			Assert.False(MainContainer._instance.eventCenterPanel.gameObject.activeSelf);
		}

		[Fact]
		public void AchievementsShowTheirProgressAndAReachedOneIsClaimed()
		{
			start.Home();
			Send("homePanel", "OnAchievementEntranceButtonClick");
			string shown = Show("Achievement(Clone)");
			Assert.Contains("lb_name label=\"Collector\"", shown);
			Assert.Contains("lb_progress label=\"12/50\"", shown);
			Click("Achievement(Clone)/grid/itemTemplate(Clone)[0]/btn_claim");
			Assert.Contains("ID=1", start.Sent("AchievementService.claim"));
			// After the claim, no claim button is left anywhere in the view.
			Assert.DoesNotContain("btn_claim", Show("Achievement(Clone)"));
			start.Home();
		}

		[Fact]
		public void FriendRewardsInvitePageCollectsAndExplains()
		{
			start.Home();
			OpenEventCenter("{\"id\":3,\"name\":\"Invite Friends\",\"isAlways\":true,\"direct\":\"module_friend_rewards_invite\"}");
			Click("eventCenterPanel/goNow");
			// The player's own invite code is shown in lower case, as k7f3qa.
			Assert.Contains("m_myCodeLb label=\"k7f3qa\"", Show("FriendRewardsViewObj"));
			Click("FriendRewardsViewObj/inviteDragPanel/InviteReward0/collectedButton");
			Assert.Contains("id=1", start.Sent("FriendService.collectReward"));
			Click("FriendRewardsViewObj/introduceButton");
			Assert.True(MainContainer._instance.FriendRewardsIntroduceViewObj.gameObject.activeSelf);
			start.Home();
		}

		[Fact]
		public void FriendRewardsInputPageSendsTheInvitersCode()
		{
			start.Home();
			OpenEventCenter("{\"id\":4,\"name\":\"Invited?\",\"isAlways\":true,\"direct\":\"module_friend_rewards_input\"}");
			Click("eventCenterPanel/goNow");
			// The code is typed in upper case and sent as code=k7f3qa, so the input is lowered
			// before the request.
			start.host.Input(R + "FriendRewardsViewObj/m_inviterCodeLb", "K7F3QA");
			Click("FriendRewardsViewObj/confirmButton");
			Assert.Contains("code=k7f3qa", start.Sent("FriendService.confirmCode"));
			start.Home();
		}

		[Fact]
		public void LoginRewardShowsAtHomeAndItsRewardIsCollected()
		{
			StartWithHome("login", () =>
			{
				// The login overlay opens the reward view at home with a x300 row. Collecting row
				// 0 sends GameService.getReward, and the detail then shows x2.
				Assert.Contains("number label=\"x300\"", Show("loginRewardView/bounsRoot"));
				Send("loginRewardView/bounsRoot/rewardItemPrefab(Clone)[0]", "RewardCollect");
				Assert.NotNull(start.Sent("GameService.getReward"));
				Assert.Contains("number label=\"x2\"", Show("loginRewardView/rewardDetial"));
				Send("loginRewardView", "OnCloseClick");
			});
		}

		[Fact]
		public void SurveyShowsAtHomeAndSendsTheAnswer()
		{
			StartWithHome("survey", () =>
			{
				Assert.Contains("lab_Title label=\"@_questionnaire.ask.01\"", Show("questionView"));
				// with nothing picked the commit is off
				Click("questionView/go_commitButton");
				Assert.Null(start.Sent("UserService.subSurvey"));
				// Box 1 is sent as ans=2 and box 0 below is sent as ans=1, so the answer number is
				// one more than the box index.
				Click("questionView/Choose/Content/ChooseBoxItem1");
				Assert.Contains("ChooseBoxItem1 checked=True", Show("questionView/Choose"));
				Click("questionView/go_commitButton");
				Assert.Contains("qId=1&ans=2", start.Sent("UserService.subSurvey"));
				// the second answer leads to the second question, whose first answer ends the survey
				Assert.Contains("lab_Title label=\"@_questionnaire.ask.02\"", Show("questionView"));
				Click("questionView/Choose/Content/ChooseBoxItem0");
				Click("questionView/go_commitButton");
				// a tap more while the survey closes has no question to answer
				Click("questionView/go_commitButton");
				start.host.Wait(1f);
				Assert.Contains("qId=2&ans=1", start.Sent("UserService.subSurvey"));
				Assert.False(MainContainer._instance.questionView.gameObject.activeSelf);
				// asked again on the way home, the survey stays until it is answered
				Click("toolBarPanel/train/template(Clone)[1]");
				start.Home();
				start.host.Wait(3f);
				Assert.True(MainContainer._instance.questionView.gameObject.activeSelf);
			});
		}

		[Fact]
		public void ChestItemOpenedInTheInventoryShowsItsBonusRewards()
		{
			start.Home();
			// Three answers are swapped by nesting: the item config makes item 7 a usable chest,
			// the inventory holds two of it, and using it adds 500 of type 1, subtype 1. They are
			// restored innermost first. The asserts that follow read requests already recorded and
			// the dialog still on screen.
			Answering("ItemService.getItemConfig", "{\"success\":true,\"action\":\"ItemService.getItemConfig\",\"items\":[{\"itemId\":7,\"itemType\":\"chest\",\"stack\":99,\"inventoryUse\":1}]}", () =>
			Answering("ItemService.getPrivateInventoryEx", "{\"success\":true,\"action\":\"ItemService.getPrivateInventoryEx\",\"slotNum\":20,\"properties\":[{\"extra\":{\"type\":1,\"subtype\":7,\"count\":2},\"count\":2}],\"numbersOfGlobal\":[0]}", () =>
			Answering("ItemService.useItemEx", "{\"success\":true,\"action\":\"ItemService.useItemEx\",\"added\":[{\"type\":1,\"subtype\":1,\"count\":500}]}", () =>
			{
				Send("homePanel", "OnInventoryButtonClick");
				Click("InventoryViewObj/UseItemTrigger");
			})));
			Assert.Contains("itemId=7", start.Sent("ItemService.useItemEx"));
			// The added count of 500 is shown as "x 500", with a space.
			Assert.Contains("itemCount label=\"x 500\"", Show("ChestAdditionalRewardsDialogPrefab(Clone)"));
			Click("ChestAdditionalRewardsDialogPrefab(Clone)/OKBtn");
			start.Home();
		}

		[Fact]
		public void AnniversaryGiftIsClaimedWhenItsCountdownEndsAndOpened()
		{
			StartWithHome("gifts", () =>
			{
				// the home screen claims the gift a second after the load information
				start.host.Wait(1f);
				Assert.NotNull(start.Sent("MailService.claimSpecialGifts"));
				Click("anniversaryGiftPrefab(Clone)");
				// Clicking the gift and waiting four seconds lets it open and show the x1000
				// reward.
				start.host.Wait(4f);
				Assert.Contains("number label=\"x1000\"", Show("anniversaryGiftPrefab(Clone)"));
				// the reward's confirmation closes the gift by itself after its ten seconds
				start.host.Wait(10f);
				Assert.False(MainContainer._instance.confirmDialogPanel.gameObject.activeInHierarchy);
			});
		}

		[Fact]
		public void FestivalButtonOpensTheChristmasGameRefreshesAndFlipsACard()
		{
			start.Home();
			Send("homePanel", "OnFestivalActivityClicked");
			Assert.Contains("labelTitle label=\"Winter Festival\"", Show("christmasPrefabObj"));
			// Inside the festival view, side bar button 0 refreshes the game. The item count then
			// reads 2.
			Click("toolBarPanel/train/template(Clone)[0]");
			Assert.NotNull(start.Sent("FestivalGameService.refreshGame"));
			Assert.Contains("labelItemCount label=\"2\"", Show("christmasPrefabObj"));
			// The second item of the second group is the card flipped, and its request carries
			// select=2.
			Send("christmasPrefabObj/drawGroup/groupPrefab(Clone)[1]/itemPrefab(Clone)[1]", "OnItemClick");
			Assert.Contains("select=2", start.Sent("FestivalGameService.playGame"));
			start.Home();
		}

		[Fact]
		public void HalloweenPumpkinOnHomeIsTappedForItsReward()
		{
			StartWithHome("halloween", () =>
			{
				// The halloween overlay makes the home screen ask for the available pumpkins
				// without any tap.
				Assert.NotNull(start.Sent("HalloweenEventService.getAvailable"));
				Click("homePanel/halloweenModulePrefab(Clone)");
				// The tap claims pumpkin 1, version 1, and shows its x800 through the same gift
				// prefab the anniversary gift uses.
				Assert.Contains("pumpkinId=1&pumpkinVersion=1", start.Sent("HalloweenEventService.claim"));
				Assert.Contains("number label=\"x800\"", Show("anniversaryGiftPrefab(Clone)"));
				Click("anniversaryGiftPrefab(Clone)");
				start.host.Wait(4f);
			});
		}

		[Fact]
		public void HomeEventIconShowsItsCountdown()
		{
			// Only the leading 359 is matched, so the later digits of the running countdown don't
			// matter.
			StartWithHome("homeevent", () => Assert.Contains("lab_text label=\"359", Show("homePanel/homeEventManager/homeEventPrefab(Clone)")));
		}

		[Fact]
		public void SnowballFightOpensFromItsEventAttacksAndShowsTheRanking()
		{
			start.Home();
			OpenEventCenter("{\"id\":5,\"name\":\"Snowball Fight\",\"isAlways\":true,\"direct\":\"snowball_fight_enter\"}");
			Click("eventCenterPanel/goNow");
			string shown = Show("snowballFightModule");
			Assert.Contains("lab_Hp label=\"80\"", shown);
			Assert.Contains("lab_weapon label=\"3\"", shown);
			start.host.Wait(5f);
			// Four taps, two of them on the first skill, and the attack request lists three
			// weapons, percent-encoded as [1,2,3].
			foreach (string skill in new[] { "0", "0", "1", "2" })
			{
				Click("snowballFightModule/go_skillPreviewContainer/skillPrefab(Clone)[" + skill + "]");
			}
			Send("snowballFightModule", "OnAttackClick");
			Assert.Contains("weapons=%5B1%2C2%2C3%5D", start.Sent("SnowFightService.attack"));
			start.host.Wait(3f);
			// HP goes from 80 to 90 once the attack's answer has been shown.
			Assert.Contains("lab_Hp label=\"90\"", Show("snowballFightModule"));
			Send("snowballFightModule", "OnRankClick");
			Assert.NotNull(start.Sent("SnowFightService.getRankList"));
			Assert.Contains("lab_playerName label=\"Ranger\"", Show("rankRewardPrefab(Clone)"));
			// Sent with the full path and without the half-second wait that Send adds.
			start.host.Send("MainContainer/RootPanel/rankRewardPrefab(Clone)", "CloseView", null);
			start.Home();
		}

		[Fact]
		public void SnowballFightBuysHPWhenSpentAndASweepGoesOnToTheNextBattle()
		{
			start.Home();
			// The saved enter answer is edited so that current HP reads 0. The replace needs the
			// exact "current": 80 spacing; otherwise the answer stays unchanged.
			string spent = File.ReadAllText(Path.Combine(start.data, "SnowFightService.enter.json")).Replace("\"current\": 80", "\"current\": 0");
			Answering("SnowFightService.enter", spent, () =>
			{
				OpenEventCenter("{\"id\":5,\"name\":\"Snowball Fight\",\"isAlways\":true,\"direct\":\"snowball_fight_enter\"}");
				Click("eventCenterPanel/goNow");
				start.host.Wait(5f);
			});
			// With no HP, the module opens a confirmation to buy HP. OK sends boughtHP, and HP
			// then reads 100.
			Send("confirmDialogPanel", "OnClickOK");
			Assert.NotNull(start.Sent("SnowFightService.boughtHP"));
			start.host.Wait(2f);
			Assert.Contains("lab_Hp label=\"100\"", Show("snowballFightModule"));
			// Clearing also asks for confirmation. The five-second wait lets both clear and next
			// run, after which level 2 is shown.
			Send("snowballFightModule", "OnClearClick");
			Send("confirmDialogPanel", "OnClickOK");
			start.host.Wait(5f);
			Assert.NotNull(start.Sent("SnowFightService.clear"));
			Assert.NotNull(start.Sent("SnowFightService.next"));
			Assert.Contains("lab_title label=\"@_snowfight.map.level (2)\"", Show("snowballFightModule"));
			start.Home();
		}

		[Fact]
		public void ZodiacShowsItsStarsAndASealsCards()
		{
			start.Home();
			Send("homePanel", "OnZodiacClick");
			// The first graph's node 1 asks for the seal with zodiac=1&star=2 and shows card 41.
			Assert.Contains("iconTrigger sprite=icon_parchment_1", Show("zodiacViewObj/transRoot"));
			Send("zodiacViewObj/transRoot/prefabGraphs0(Clone)/prefabNode(Clone)[1]", "OnTrigger");
			Assert.Contains("zodiac=1&star=2", start.Sent("ZodiacService.getSeal"));
			Assert.Contains("lb_name label=\"@_card.name.41\"", Show("zodiacSealViewObj"));
			start.Home();
		}

		[Fact]
		public void ZodiacSealsGuardianIsFoughtForItsStar()
		{
			start.Home();
			Send("homePanel", "OnZodiacClick");
			Send("zodiacViewObj/transRoot/prefabGraphs0(Clone)/prefabNode(Clone)[1]", "OnTrigger");
			// The battle button asks VSService.getVSInfo for the same zodiac and star.
			Send("zodiacSealViewObj", "OnClickBattleBtn");
			start.host.Wait(3f);
			Assert.Contains("zodiac=1&star=2", start.Sent("VSService.getVSInfo"));
			// Side bar button 0 starts the fight. Twelve seconds cover the battle until the result
			// shows victory.
			Click("toolBarPanel/train/template(Clone)[0]");
			start.host.Wait(12f);
			Assert.Contains("battleId=501&finder=1001", start.Sent("ZodiacService.battle"));
			Assert.Contains("go_victory", Show("bossFightingPanel/go_result"));
			Click("bossFightingPanel/go_result/resultPrefab(Clone)/go_exit");
			start.Home();
		}

		[Fact]
		public void QuestModesUnlockByFlagAndBossesStayWithTheirMode()
		{
			// The second argument is a set of flags. With 3, nightmare stays locked; with 3 | 4,
			// which is 7, it opens. Normal is open with 3.
			Assert.False(PlayerInfoProxy.IsQuestModeLocked(QuestMode.EQM_Normal, 3));
			Assert.True(PlayerInfoProxy.IsQuestModeLocked(QuestMode.EQM_Nightmare, 3));
			Assert.False(PlayerInfoProxy.IsQuestModeLocked(QuestMode.EQM_Nightmare, 3 | 4));
			BossItemVO[] bosses = { new BossItemVO { quest = "1_2" }, new BossItemVO { quest = "2_1" }, new BossItemVO { quest = "0_3" } };
			// The array is replaced through ref. Of 1_2, 2_1 and 0_3, it keeps 1_2 and 0_3 in
			// their order and drops the entry starting with 2_.
			QuestProxy.FixBossByQuestMode(ref bosses);
			Assert.Equal(new[] { "1_2", "0_3" }, System.Array.ConvertAll(bosses, b => b.quest));
		}
	}
}
