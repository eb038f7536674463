/*
 * Drives the guild screens in the running game: each test starts on the home screen, opens a view,
 * then clicks, types or sends messages to objects found by path. It checks the text the host shows
 * and the requests that went out. The StartFixture holds the host, the server's answers by action
 * name, and the record of requests. An answer a test swaps in stays on the fixture, so some tests
 * put the default data back at their end.
 */
using System.IO;
using PureMVC.Patterns;
using Xunit;

namespace Game.Tests
{
	[Collection("Start")]
	public class GuildTests : System.IDisposable
	{
		/// <summary>
		/// Paths name objects below the root panel, joined with "/", as Click, Send, Input and Show
		/// take them; a "[n]" suffix picks the nth clone.
		/// </summary>
		const string ROOT = "MainContainer/RootPanel";
		const string GATE = ROOT + "/guildGateView";
		const string MAIN = ROOT + "/guildMainView";
		const string MEMBERS = MAIN + "/membersPageView";
		const string OPTIONS = MAIN + "/optionsPageView";
		const string CREST = ROOT + "/guildEditCrestView";
		const string CONFIRM = ROOT + "/confirmDialogPanel";
		/// <summary>
		/// A player with no guild: status 0, creation costs 5000 gold, and joinNeedLevel 3 is above
		/// the player's level 1.
		/// </summary>
		const string GUILDLESS = "{\"success\":true,\"action\":\"GuildService.getGuild\",\"status\":0,\"needLevel\":1,\"needGold\":5000,\"joinNeedLevel\":3,\"playerInfo\":{\"uid\":1001,\"name\":\"Player\",\"level\":1,\"gems\":100,\"gold\":1000,\"fte\":1,\"deckRank\":\"\",\"curBP\":10,\"maxBP\":10}}";

		readonly StartFixture start;

		public GuildTests(StartFixture start)
		{
			this.start = start;
			// Drops the errors left by an earlier test and returns home, so every test opens its
			// view from the same screen.
			start.errors.seen.Clear();
			start.Home();
		}

		/** A request that found no answer in the data fails the test. */
		public void Dispose()
		{
			start.CheckAnswers();
		}

		/** the side bar's guild button, with the server's getGuild answer (the default data's when null) */
		void OpenGuild(string getGuild = null)
		{
			// The answer is set before the click, as the click sends the request; the 0.2 s wait
			// lets the view come up.
			start.Answer("GuildService.getGuild", getGuild ?? Data("GuildService.getGuild"));
			// Index 5 of the tool bar's cloned templates is the guild button.
			start.host.Click(ROOT + "/toolBarPanel/train/template(Clone)[5]");
			start.host.Wait(0.2f);
		}

		static string Data(string action)
		{
			// Reads the stub server's default answer for an action: the JSON file named after it
			// under stubs/GameServer/data in the source tree.
			return File.ReadAllText(Path.Combine(Player.Host.SourceRoot(), "stubs", "GameServer", "data", action + ".json"));
		}

		void Members()
		{
			OpenGuild();
			// Opens the guild, switches to the members page by message and waits 0.2 s for it.
			start.host.Send(MAIN, "OnMembersPageClicked", "true");
			start.host.Wait(0.2f);
		}

		void Options()
		{
			OpenGuild();
			start.host.Send(MAIN, "OnOptionsPageClicked", "true");
			start.host.Wait(0.2f);
		}

		void Confirm()
		{
			// Presses OK on the confirm dialog raised by the promote, kick, leave, disband and buy
			// flows.
			start.host.Send(CONFIRM, "OnClickOK", null);
			start.host.Wait(0.2f);
		}

		[Fact]
		public void SideBarGuildOpensTheGateWithoutAGuild()
		{
			OpenGuild(GUILDLESS);
			Assert.NotNull(start.Sent("GuildService.getGuild"));
			string shown = start.Show(GATE);
			// The join button stays disabled because the player's level 1 is below joinNeedLevel
			// 3.
			Assert.Contains("levelRestrLabel label=\"@_guild.new.joinlevelrestriction (1)\"", shown);
			Assert.False(MainContainer._instance.guildGateView.joinButton.isEnabled);
			Assert.False(MainContainer._instance.guildMainView.gameObject.activeSelf);
		}

		[Fact]
		public void CreateSendsTheNameAndJoinTypeAndGoesOnToTheCrestEditor()
		{
			OpenGuild(GUILDLESS);
			start.host.Click(GATE + "/createButton");
			Assert.Contains("costLabel label=\"5000\"", start.Show(ROOT + "/guildCreateView"));
			start.host.Input(ROOT + "/guildCreateView/nameInput", "Wolves");
			start.host.Click(ROOT + "/guildCreateView/joinTypeItem/requestJoinCheckbox");
			start.host.Click(ROOT + "/guildCreateView/createButton");
			// Ticking requestJoinCheckbox is expected to send type=2, and the empty description
			// still goes out as description=.
			Assert.Contains("name=Wolves&description=&type=2", start.Sent("GuildService.createGuild"));
			Assert.True(MainContainer._instance.guildEditCrestView.gameObject.activeSelf);
			Assert.False(MainContainer._instance.guildCreateView.gameObject.activeSelf);
		}

		[Fact]
		public void JoinListsTheFoundGuildsAndJoiningOneOpensTheGuild()
		{
			// Lowering joinNeedLevel to the player's level 1 enables the join button.
			OpenGuild(GUILDLESS.Replace("\"joinNeedLevel\":3", "\"joinNeedLevel\":1"));
			start.host.Click(GATE + "/joinButton");
			Assert.Contains("searchType=4", start.Sent("GuildService.lookupGuild"));
			// Row 1 of the found guilds is expected to be Red Foxes, which joins as guildId=9.
			start.host.Click(ROOT + "/guildJoinView/grid/scrollViewItemPrefab(Clone)[1]");
			Assert.Contains("joinGuildName label=\"Red Foxes\"", start.Show(ROOT + "/guildJoinView"));
			start.host.Click(ROOT + "/guildJoinView/detail/joinBtn");
			Assert.Contains("guildId=9", start.Sent("GuildService.join"));
			Assert.True(MainContainer._instance.guildMainView.gameObject.activeSelf);
		}

		[Fact]
		public void MainPageShowsTheGuildAndTheLeaderEditsTheAnnouncement()
		{
			OpenGuild();
			Assert.Contains("memberLabel label=\"2/30\"", start.Show(MAIN + "/guildMainInfo"));
			Assert.Contains("annuLabel label=\"War at eight\"", start.Show(MAIN + "/mainPageView"));
			start.host.Send(MAIN + "/mainPageView", "OnDescSubmit", "War at nine");
			// The sent text is checked in two parts: the guild id with the first word, then the
			// second word on its own.
			Assert.Contains("guildId=7&announcement=War", start.Sent("GuildService.editAnnouncement"));
			Assert.Contains("nine", start.Sent("GuildService.editAnnouncement"));
		}

		[Fact]
		public void CrestEditorSavesTheCrestAndReturnsToTheGuild()
		{
			OpenGuild();
			start.host.Send(MAIN + "/guildMainInfo", "OnEditCrestClicked", null);
			Assert.True(MainContainer._instance.guildEditCrestView.gameObject.activeSelf);
			start.host.Click(CREST + "/primaryColBtn");
			// Picking tint 1 is expected to set crestPrimaryColor to 3, while style, base colour
			// and emblem stay 1; the click on cheeckBG comes after saveBtn.
			start.host.Click(CREST + "/primaryColPopupWnd/grid/tintPrefab(Clone)[1]");
			start.host.Click(CREST + "/saveBtn");
			start.host.Click(CREST + "/cheeckBG");
			Assert.Contains("crestStyleId=1&crestBaseColor=1&crestPrimaryColor=3&crestEmblem=1", start.Sent("GuildService.editCrest"));
			Assert.True(MainContainer._instance.guildMainView.gameObject.activeSelf);
		}

		[Fact]
		public void FlagScreenSavesTheGuildFlagAndTheMainInfoShowsIt()
		{
			OpenGuild();
			start.host.Click(MAIN + "/guildMainInfo/guildFlag");
			// The screen starts on flag 1 of 20, so one press of nextButton saves id 2, which the
			// main view's data then holds.
			Assert.Contains("flagLabel label=\"1 / 20\"", start.Show(ROOT + "/flagObj"));
			start.host.Click(ROOT + "/flagObj/nextButton");
			start.host.Click(ROOT + "/flagObj/saveButton");
			Assert.Contains("id=2&", start.Sent("GuildService.setFlag"));
			Assert.Equal(2, MainContainer._instance.guildMainView.mGetVO.guildInfo.flagId);
		}

		[Fact]
		public void MembersTabListsTheMembersAndPromotesTheChosenOne()
		{
			Members();
			Assert.Contains("nameLabel label=\"Ally\"", start.Show(MEMBERS + "/table"));
			// Row 1 is the member Ally, id 1002, the target of the promote, kick, battle, mail and
			// player info actions.
			start.host.Click(MEMBERS + "/table/itemPrefab(Clone)[1]");
			start.host.Click(MEMBERS + "/promoteBtn");
			Assert.Contains("@_guild.confirm.promote (Ally)", start.Show(CONFIRM));
			Confirm();
			Assert.Contains("to=1002", start.Sent("GuildService.promote"));
			// The row's title is expected to read Officer without reopening the list.
			Assert.Contains("titleLabel label=\"Officer\"", start.Show(MEMBERS + "/table/itemPrefab(Clone)[1]"));
		}

		[Fact]
		public void InviteSendsTheTypedName()
		{
			Members();
			start.host.Click(MEMBERS + "/inviteBtn");
			start.host.Input(MEMBERS + "/inviteView/playerNameInput", "Rookie");
			start.host.Click(MEMBERS + "/inviteView/sendGO");
			Assert.Contains("name=Rookie", start.Sent("GuildService.invite"));
		}

		[Fact]
		public void BattleFightsTheChosenMemberAndComesBackToTheMembers()
		{
			// The first versus request gets the guildpk overlay's data; afterwards the default
			// answer is set again for the fight button's request.
			start.Answer("VSService.getVSInfo", File.ReadAllText(Path.Combine(Player.Host.SourceRoot(), "stubs", "GameServer", "overlays", "guildpk", "VSService.getVSInfo.json")));
			Members();
			start.host.Click(MEMBERS + "/table/itemPrefab(Clone)[1]");
			start.host.Click(MEMBERS + "/battleBtn");
			// Two seconds let the versus view load; the later 3 s and 10 s waits let the fight
			// open and reach its result.
			start.host.Wait(2f);
			Assert.Contains("guildMember=1002", start.Sent("VSService.getVSInfo"));
			start.Answer("VSService.getVSInfo", Data("VSService.getVSInfo"));
			// the versus' fight button
			start.host.Click(ROOT + "/toolBarPanel/train/template(Clone)[0]");
			start.host.Wait(3f);
			Assert.Contains("to=1002&deckId=", start.Sent("GuildService.memberPK"));
			Assert.True(MainContainer._instance.playerFightingPanel.gameObject.activeInHierarchy);
			start.host.Wait(10f);
			start.host.Click(ROOT + "/playerFightingPanel/go_result/resultPrefab(Clone)/go_exit");
			start.host.Wait(1f);
			// Exiting the result is expected to bring back the members page.
			Assert.True(MainContainer._instance.guildMainView.membersPageView.gameObject.activeInHierarchy);
		}

		[Fact]
		public void MainPageHelpShowsTheGuildWarPages()
		{
			OpenGuild();
			start.host.Send(MAIN + "/mainPageView", "OnButtonHelpClick", null);
			string help = start.Show(ROOT + "/towerMapHelpView");
			Assert.Contains("title label=\"Guild War\"", help);
			Assert.Contains("currPage label=\"1 / 2\"", help);
			start.host.Send(ROOT + "/towerMapHelpView", "onClose", null);
			start.Home();
		}

		[Fact]
		public void MainPageShopButtonOpensTheGuildShopAndBuysAnItem()
		{
			const string ITEM = ROOT + "/shopPanel/dragPanel_2/guildItemPrefab(Clone)";
			OpenGuild();
			start.host.Send(MAIN + "/mainPageView", "OnButtonShopClick", null);
			start.host.Wait(1f);
			// The shop asks for items with from=1, and the guild item is expected at price 200.
			Assert.Contains("from=1", start.Sent("ItemService.getItems"));
			Assert.Contains("lb_price label=\"200\"", start.Show(ITEM));
			// the item's buy button, as its button message sends it
			start.host.Send(ITEM, "Buy", null);
			Confirm();
			// Buying item 41 from shop index 2 raises a second dialog with the success text, which
			// is confirmed as well.
			Assert.Contains("itemId=41&itemCount=1&shopIndex=2", start.Sent("ItemService.buyItem"));
			Assert.Contains("@_item.buysuccess", start.Show(CONFIRM));
			Confirm();
		}

		[Fact]
		public void MailOpensTheComposerToTheChosenMember()
		{
			Members();
			start.host.Click(MEMBERS + "/table/itemPrefab(Clone)[1]");
			start.host.Click(MEMBERS + "/mailBtn");
			Assert.Contains("in_name label=\"Ally\"", start.Show(ROOT + "/composeMailView"));
		}

		[Fact]
		public void PlayerInfoShowsTheChosenMember()
		{
			Members();
			start.host.Click(MEMBERS + "/table/itemPrefab(Clone)[1]");
			start.host.Click(MEMBERS + "/playerInfoBtn");
			Assert.Contains("other=1002", start.Sent("UserService.getOtherInfo"));
			Assert.Contains("lb_guild label=\"Iron Wolves\"", start.Show(ROOT + "/playerInfoPanel"));
		}

		[Fact]
		public void OptionsSaveTheJoinTypeAndTheDescription()
		{
			Options();
			Assert.Contains("descLabel label=\"We hunt together\"", start.Show(OPTIONS));
			// Counting the requests before typing lets the last check look only at requests this
			// test sent.
			int before = start.requests.Count;
			start.host.Input(OPTIONS + "/guildDesc", "Hunters");
			Assert.Contains("guildId=7&desc=Hunters", start.Sent("GuildService.editDesc"));
			Assert.Contains("descLabel label=\"Hunters\"", start.Show(OPTIONS));
			// The join type is expected to go out only when the page is left, as saveOption with
			// joinType=2.
			start.host.Click(OPTIONS + "/joinTypeItem/requestJoinCheckbox");
			start.host.Send(MAIN, "OnMainPageClicked", "true");
			Assert.Contains("joinType=2", start.Sent("GuildService.saveOption"));
			// leaving the page sends no description that undoes the typed one
			Assert.Single(start.requests.GetRange(before, start.requests.Count - before), r => r.Contains("action=GuildService.editDesc"));
		}

		[Fact]
		public void LeavingTheGuildGoesHome()
		{
			// With memberType 3 in place of 1, the options page hides the leader controls and
			// still offers leave.
			OpenGuild(Data("GuildService.getGuild").Replace("\"memberType\":1", "\"memberType\":3"));
			start.host.Send(MAIN, "OnOptionsPageClicked", "true");
			Assert.False(MainContainer._instance.guildMainView.optionsPageView.leaderContrl.activeSelf);
			start.host.Click(OPTIONS + "/leaveBtn");
			Confirm();
			Assert.NotNull(start.Sent("GuildService.leave"));
			Assert.True(MainContainer._instance.homePanel.gameObject.activeSelf);
		}

		[Fact]
		public void DisbandShowsTheCountdownAndUndisbandTakesItBack()
		{
			Options();
			start.host.Click(OPTIONS + "/disbandBtn");
			Confirm();
			Assert.NotNull(start.Sent("GuildService.disband"));
			// After the disband, unDisandGO shows; undisband brings disbandGO back.
			Assert.True(MainContainer._instance.guildMainView.optionsPageView.unDisandGO.activeSelf);
			start.host.Click(OPTIONS + "/undisbandBtn");
			Assert.NotNull(start.Sent("GuildService.undisband"));
			Assert.True(MainContainer._instance.guildMainView.optionsPageView.disbandGO.activeSelf);
		}

		[Fact]
		public void LeaderboardListsTheGuildsAndARowShowsItsProfile()
		{
			OpenGuild();
			start.host.Send(MAIN, "OnLeaderboardPageClicked", "true");
			// Searches every recorded request for a lookupGuild with searchType=5.
			Assert.Contains(start.Requests, r => r.Contains("action=GuildService.lookupGuild") && r.Contains("searchType=5"));
			Assert.Contains("nameLabel label=\"Night Owls\"", start.Show(MAIN + "/leaderboardPageView/warPage/table"));
			start.host.Click(MAIN + "/leaderboardPageView/warPage/table/itemPrefab(Clone)[1]");
			// Row 1 of the war table opens the profile, which is expected to show Red Foxes.
			Assert.Contains("Red Foxes", start.Show(MAIN + "/leaderboardPageView/warPage/guildProfile"));
		}

		[Fact]
		public void GiftTabListsTheChestsAndCollectingOneShowsWhatItGave()
		{
			OpenGuild();
			start.host.Send(MAIN, "OnGiftPageClicked", "true");
			Assert.NotNull(start.Sent("GuildService.getChests"));
			// The first chest's collect button sends its id, 31, and the gift view then shows the
			// amount given as x 500.
			start.host.Click(MAIN + "/giftPageView/giftGrid/itemPrefab(Clone)/collectButton");
			Assert.Contains("id=31", start.Sent("GuildService.collectChest"));
			Assert.Contains("x 500", start.Show(MAIN + "/giftPageView/chestGiftView"));
		}

		[Fact]
		public void EnterInTheEnrollingPeriodEnrollsAtTheGuildsBattleTime()
		{
			// Replaces the idle gvgInfo with period 1, an hour left, the guild's timeID 2 and
			// three battle times, so the main page shows the enroll state.
			OpenGuild(Data("GuildService.getGuild").Replace("\"gvgInfo\":{\"period\":0,\"remainTime\":0}", "\"gvgInfo\":{\"period\":1,\"remainTime\":3600,\"timeID\":2,\"battleTimeZone\":"
				+ "[{\"timeID\":1,\"battleStartTime\":\"2_12_0\"},{\"timeID\":2,\"battleStartTime\":\"3_12_0\"},{\"timeID\":3,\"battleStartTime\":\"5_12_0\"}]}"));
			Assert.Contains("mLabelState label=\"@_gvg.main.status.desc.enroll\"", start.Show(MAIN + "/mainPageView"));
			start.host.Send(MAIN + "/mainPageView", "OnButtonEnterClick", null);
			// the times at noon on their days (the hour as the machine's time zone shows it), the guild's own checked
			string entry = start.Show(ROOT + "/guildBattleEntryViewObj");
			// The rows are expected in timeID order with the guild's own timeID 2 checked; each
			// match spans the dump's line break and indent.
			Assert.Contains("mCheckboxList checked=False\n      text label=\"@_gvg.time.tues", entry);
			Assert.Contains("mCheckboxList checked=True\n      text label=\"@_gvg.time.wed", entry);
			Assert.Contains("mCheckboxList checked=False\n      text label=\"@_gvg.time.fri", entry);
			// The box under mCheckboxList2 is the third time, so OK sends timeID=3 and the dialog
			// names the Friday time.
			start.host.Click(ROOT + "/guildBattleEntryViewObj/mCheckboxList2/mCheckboxList");
			start.host.Click(ROOT + "/guildBattleEntryViewObj/mOkBtn");
			Assert.Contains("timeID=3", start.Sent("GVGService.attendGVG"));
			Assert.Contains("@_gvg.timesetting.01 (@_gvg.time.fri", start.Show(CONFIRM));
			Confirm();
			Assert.False(MainContainer._instance.guildBattleEntryViewObj.gameObject.activeSelf);
		}

		[Fact]
		public void MemberActionsFollowTheRanks()
		{
			GuildMembersPageView page = MainContainer._instance.guildMainView.membersPageView;
			Members();
			start.host.Click(MEMBERS + "/table/itemPrefab(Clone)[1]");
			// With the default ranks, Ally's row offers promote and kick but not demote.
			Assert.True(page.promoteBtn.activeSelf && page.kickBtn.activeSelf);
			Assert.False(page.demoteBtn.activeSelf);
			start.host.Click(MEMBERS + "/kickBtn");
			Assert.Contains("@_guild.confirm.kick (Ally)", start.Show(CONFIRM));
			Confirm();
			Assert.Contains("to=1002", start.Sent("GuildService.kick"));
			// After the kick, the list is expected to no longer show Ally.
			Assert.DoesNotContain("Ally", start.Show(MEMBERS + "/table"));

			// The promote answer, renamed to getMembers, lists Ally as already promoted, so the
			// demote button shows.
			start.Answer("GuildService.getMembers", Data("GuildService.promote").Replace("GuildService.promote", "GuildService.getMembers"));
			Members();
			start.host.Click(MEMBERS + "/table/itemPrefab(Clone)[1]");
			Assert.True(page.demoteBtn.activeSelf);
			start.host.Click(MEMBERS + "/demoteBtn");
			Confirm();
			Assert.Contains("to=1002", start.Sent("GuildService.demote"));
			Assert.Contains("titleLabel label=\"Member\"", start.Show(MEMBERS + "/table/itemPrefab(Clone)[1]"));

			// With the player's own memberType set to 2, only kick remains; the final Answer
			// restores the default list for later tests.
			start.Answer("GuildService.getMembers", Data("GuildService.getMembers").Replace("\"memberType\":1,\"joinType\"", "\"memberType\":2,\"joinType\""));
			Members();
			start.host.Click(MEMBERS + "/table/itemPrefab(Clone)[1]");
			Assert.True(page.kickBtn.activeSelf);
			Assert.False(page.promoteBtn.activeSelf || page.demoteBtn.activeSelf);
			start.Answer("GuildService.getMembers", Data("GuildService.getMembers"));
		}

		[Fact]
		public void GiftsCanBeCollectedOnlyWhenTheirPointsAreReached()
		{
			// Puts two gifts ahead of the default one, with states 0 and 2; their buttons are
			// expected to be disabled while the default gift's stays enabled.
			start.Answer("GuildService.getChests", Data("GuildService.getChests").Replace("\"gifts\":[", "\"gifts\":[{\"id\":2,\"chestid\":1,\"state\":0,\"repeat\":false,\"giftLeftTimes\":1},{\"id\":3,\"chestid\":1,\"state\":2,\"repeat\":false,\"giftLeftTimes\":0},"));
			OpenGuild();
			start.host.Send(MAIN, "OnGiftPageClicked", "true");
			GuildGiftItem[] items = MainContainer._instance.guildMainView.giftPageView.giftGrid.GetComponentsInChildren<GuildGiftItem>();
			Assert.Equal(new[] { false, false, true }, System.Array.ConvertAll(items, i => i.collectButton.isEnabled));
			Assert.Contains("@_guild.gift.needpoints (90)", start.Show(MAIN + "/giftPageView/giftGrid/itemPrefab(Clone)[0]"));
			// Restores the default chests for later tests.
			start.Answer("GuildService.getChests", Data("GuildService.getChests"));
		}

		[Fact]
		public void MightLeaderboardAsksEachRankTypeOnce()
		{
			const string MIGHT = MAIN + "/leaderboardPageView/mightPage";
			OpenGuild();
			start.host.Send(MAIN, "OnLeaderboardPageClicked", "true");
			// one touch on a tab shows its page
			start.host.Click(MAIN + "/leaderboardPageView/togMight");
			Assert.Contains("searchType=1", start.Sent("GuildService.lookupGuild"));
			Assert.False(MainContainer._instance.guildMainView.leaderboardPageView.warPage.gameObject.activeSelf);
			int asked = start.requests.Count;
			// Choosing weekly twice sends one request and daily sends a second, so only searchType
			// 2 and 3 follow the tab's searchType 1.
			start.host.Send(MIGHT, "OnSelectionChange", "@_guild.leaderboard.weekly");
			start.host.Send(MIGHT, "OnSelectionChange", "@_guild.leaderboard.weekly");
			start.host.Send(MIGHT, "OnSelectionChange", "@_guild.leaderboard.daily");
			string[] sent = start.requests.GetRange(asked, start.requests.Count - asked).FindAll(r => r.Contains("action=GuildService.lookupGuild")).ToArray();
			Assert.Equal(2, sent.Length);
			Assert.Contains("searchType=2", sent[0]);
			Assert.Contains("searchType=3", sent[1]);
			start.host.Click(MAIN + "/leaderboardPageView/togWar");
			Assert.True(MainContainer._instance.guildMainView.leaderboardPageView.warPage.gameObject.activeSelf);
			Assert.False(MainContainer._instance.guildMainView.leaderboardPageView.mightPage.gameObject.activeSelf);
		}

		[Fact]
		public void BossResultOffersTheRollToRankedMembersAndShowsTheRoll()
		{
			const string RESULT = ROOT + "/guildBossResultView";
			// a player with a leader card, which the result shows beside the boss
			string signin = File.ReadAllText(Path.Combine(start.data, "UserService.signin.json")).Replace("\"playerInfo\": {", "\"playerInfo\": {\"leaderCard\": {\"imgID\": 121}, ");
			// The roll answer, renamed to viewResult and given rollNum 0, so the roll number shown
			// can only come from the roll request's 57.
			string result = Data("GuildService.roll").Replace("GuildService.roll", "GuildService.viewResult").Replace("\"rollNum\":57", "\"rollNum\":0");
			// The trailing action and answer pairs set the sign-in and the first viewResult
			// answer, which has rank -1, before the body runs.
			start.StartingWith(() =>
			{
				// the result as the boss list's button asks it: an unranked player has no roll
				GuildBossProxy boss = (GuildBossProxy)ApplicationFacade.Instance.RetrieveProxy("GuildBossProxy");
				boss.GetResult(41);
				start.host.Wait(0.2f);
				string shown = start.Show(RESULT);
				Assert.Contains("myCombatRank label=\"-\"", shown);
				Assert.DoesNotContain("rollPanel", shown);
				// An answer with rank 2 makes the result show that rank and the roll panel.
				start.Answer("GuildService.viewResult", result);
				boss.GetResult(41);
				start.host.Wait(0.2f);
				shown = start.Show(RESULT);
				Assert.Contains("myCombatRank label=\"2\"", shown);
				Assert.Contains("rollPanel", shown);
				Assert.Contains("buttonTxt label=\"@_guild.boss.list_roll\"", shown);
				start.host.Send(RESULT, "OnRoll", null);
				start.host.Wait(0.2f);
				Assert.Contains("battleId=41", start.Sent("GuildService.roll"));
				Assert.Contains("rollNum label=\"57\"", start.Show(RESULT));
				Assert.Contains("buttonTxt label=\"@_guild.boss.list_viewall\"", start.Show(RESULT));
				start.host.Send(RESULT, "OnClose", null);
			}, "UserService.signin", signin, "GuildService.viewResult", result.Replace("\"my\":{\"name\":\"Player\",\"rank\":2", "\"my\":{\"name\":\"Player\",\"rank\":-1"));
		}
	}
}
