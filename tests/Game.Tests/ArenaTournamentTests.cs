/*
 * Drives the arena, tournament, duel, random arena and replay screens end to end through one
 * shared start fixture. Each fact clicks, sends a method name to, drags or types into a named UI
 * object, and waits for frames to run. It then checks the request the client sent with start.Sent
 * and the text a screen shows with start.Show. Helpers such as OpenModeSelection, OpenSmallArena
 * and OpenTournament chain the same steps from home, and most facts end with start.Home() so the
 * next fact, which gets the same fixture, starts from the home screen. Where a fact needs another
 * server answer, it reads the stored data file, answers with an edited copy and puts the file's
 * text back once the screen has asked.
 */
using System.Collections.Generic;
using Xunit;

namespace Game.Tests
{
	/** The jobs of the arena, tournament, duel and replay screens, run as the player starts them; then the rules they rest on. */
	[Collection("Start")]
	public class ArenaTournamentTests : System.IDisposable
	{
		/// <summary>
		/// Every UI path below starts under this root panel.
		/// </summary>
		const string ROOT = "MainContainer/RootPanel/";
		/// <summary>
		/// The toolbar's cloned buttons, told apart by a bracketed index. What one index does
		/// depends on the open screen: [0] refreshes the small arena, starts the fight on the
		/// versus screen and refreshes tournament rivals.
		/// </summary>
		const string BAR = ROOT + "toolBarPanel/train/template(Clone)";
		/// <summary>
		/// One fixture for the whole "Start" collection, so its canned answers, its request log and
		/// the game's screen state carry over from fact to fact. xUnit runs the facts of one
		/// collection one at a time, which this sharing needs.
		/// </summary>
		readonly StartFixture start;

		/// <summary>
		/// xUnit builds a new instance for every fact and hands in the same fixture each time.
		/// </summary>
		public ArenaTournamentTests(StartFixture start)
		{
			this.start = start;
			// Errors the fixture saw in an earlier fact are dropped, so only this fact's own
			// errors count against it.
			start.errors.seen.Clear();
		}

		/** A request that found no answer in the data fails the test. */
		public void Dispose()
		{
			// xUnit calls this after every fact in the class, whether the fact passed or failed.
			start.CheckAnswers();
		}

		/** home -> the side bar's arena button -> the PvP mode selection */
		void OpenModeSelection()
		{
			// Going home first makes the toolbar the home screen's, where [3] is the arena button.
			start.Home();
			start.host.Click(BAR + "[3]");
			// Half a second lets the screen open before the next step looks for its objects.
			start.host.Wait(0.5f);
		}

		void OpenSmallArena()
		{
			OpenModeSelection();
			// Send calls the named method on the object directly, with a null argument, instead of
			// clicking a button.
			start.host.Send(ROOT + "arenaModeSelectionViewObj", "OnSelectArena", null);
			start.host.Wait(0.5f);
			start.host.Click(ROOT + "arenaLobby/enterButton");
			start.host.Wait(0.5f);
		}

		/// <summary>
		/// Enters the first league of the tournament list. OpenTeamLeague and OpenRandomArena use
		/// the rows [1] and [2] of the same list.
		/// </summary>
		void OpenTournament()
		{
			OpenModeSelection();
			start.host.Send(ROOT + "arenaModeSelectionViewObj", "OnSelectTournament", null);
			start.host.Wait(0.5f);
			start.host.Send(ROOT + "tournamentSelectionViewObj/listTable/itemTemplate(Clone)", "OnClickEnter", null);
			start.host.Wait(0.5f);
		}

		[Fact]
		public void ArenaButtonOpensTheModeSelection()
		{
			OpenModeSelection();
			Assert.True(MainContainer._instance.arenaModeSelectionViewObj.gameObject.activeInHierarchy);
			// The BP shown here is the 10 that AnswerParty measures decks against.
			Assert.Contains("lb_bp label=\"10/10\"", start.Show(ROOT + "arenaModeSelectionViewObj"));
			start.Home();
		}

		[Fact]
		public void ArenaLobbyShowsTheRoomsOfTheBigArena()
		{
			OpenModeSelection();
			start.host.Send(ROOT + "arenaModeSelectionViewObj", "OnSelectArena", null);
			start.host.Wait(0.5f);
			// A non-null result only proves the lobby asked for the big arena; the rooms it lists
			// come from that answer.
			Assert.NotNull(start.Sent("ArenaService.getBigArena"));
			string shown = start.Show(ROOT + "arenaLobby/grid");
			Assert.Contains("lb_name label=\"Bronze Arena\"", shown);
			Assert.Contains("lb_playerCount label=\"8\"", shown);
			start.Home();
		}

		[Fact]
		public void SmallArenaShowsTheRoomAndItsRivals()
		{
			OpenSmallArena();
			// The enter button sends the room the lobby shows: big arena 1, child room 11.
			Assert.Contains("bigArena=1&childArena=11", start.Sent("ArenaService.enterSmallArena"));
			string shown = start.Show(ROOT + "smallArenaView");
			Assert.Contains("lb_points label=\"120\"", shown);
			Assert.Contains("lb_name label=\"Rival Two\"", shown);
			Assert.Contains("lb_cost label=\"-5\"", shown);
			start.host.Click(BAR + "[0]");
			start.host.Wait(0.5f);
			// The trailing "&" pins the end of the value: "childArena=110&" would not match
			// "childArena=11&".
			Assert.Contains("bigArena=1&childArena=11&", start.Sent("ArenaService.refreshSmallArena"));
			Assert.Contains("lb_name label=\"New Rival\"", start.Show(ROOT + "smallArenaView/go_list"));
			// a refresh with more rivals than the room had shows them all
			string file = System.IO.Path.Combine(start.data, "ArenaService.refreshSmallArena.json");
			string kept = System.IO.File.ReadAllText(file);
			// Splices a rival in after Rival Two's name. "...\"name\":\"Rival Two\",rest}" becomes
			// "...\"name\":\"Rival Two\"},{\"uid\":2003,\"serverId\":1,\"name\":\"Rival
			// Three\",rest}". Rival Two keeps only the fields before its name, and Rival Three
			// takes the rest.
			start.Answer("ArenaService.refreshSmallArena", kept.Replace("\"name\":\"Rival Two\"", "\"name\":\"Rival Two\"},{\"uid\":2003,\"serverId\":1,\"name\":\"Rival Three\""));
			start.host.Click(BAR + "[0]");
			start.host.Wait(0.5f);
			// The data file's answer is put back right after the refresh has been answered, before
			// the list is read.
			start.Answer("ArenaService.refreshSmallArena", kept);
			Assert.Contains("lb_name label=\"Rival Three\"", start.Show(ROOT + "smallArenaView/go_list"));
			start.Home();
		}

		[Fact]
		public void RivalBattleGoesThroughTheVersusScreenToTheFightAndItsResult()
		{
			OpenSmallArena();
			start.host.Send(ROOT + "smallArenaView/go_list/rivalPrefab(Clone)", "OnClickBattle", null);
			// Two seconds let the versus screen come up before its toolbar button is pressed.
			start.host.Wait(2f);
			// The rival's uid 2001 goes out as player here, and as rival in the battle request
			// below.
			Assert.Contains("player=2001&bigArena=1&childArena=11&rivalServerId=1&", start.Sent("VSService.getVSInfo"));
			Assert.Contains("RightName label=\"Rival One\"", start.Show(ROOT + "versusAnimPanel"));
			start.host.Click(BAR + "[0]");
			// The 6 seconds here and the 9 below add up to the 15 that
			// FoughtBattleIsSavedInAReplaySlot waits for the same fight's result.
			start.host.Wait(6f);
			Assert.Contains("rival=2001&rivalServerId=1&bigArena=1&childArena=11&", start.Sent("ArenaService.battle"));
			// the answer's sides while the rounds play: the rival's name and cards, the player's squad's HP after the rival's blow
			string fight = start.Show(ROOT + "playerFightingPanel");
			Assert.Contains("labelName label=\"Rival One\"", fight);
			Assert.Contains("lb_name label=\"Wind Mage\"", fight);
			Assert.Contains("lb_hp label=\"223\"", fight);
			start.host.Wait(9f);
			Assert.Contains("go_victory", start.Show(ROOT + "playerFightingPanel/go_result/resultPrefab(Clone)"));
			// Leaving the result through go_exit opens the PvP result view with the might and
			// streak totals.
			start.host.Click(ROOT + "playerFightingPanel/go_result/resultPrefab(Clone)/go_exit");
			start.host.Wait(2f);
			string shown = start.Show(ROOT + "pvpResultView");
			Assert.Contains("lb_totalMight label=\"18\"", shown);
			Assert.Contains("lb_streakBonus label=\"(+10%)\"", shown);
			start.Home();
		}

		[Fact]
		public void RivalBattleIsSkippedToItsResult()
		{
			OpenSmallArena();
			start.host.Send(ROOT + "smallArenaView/go_list/rivalPrefab(Clone)", "OnClickBattle", null);
			start.host.Wait(2f);
			start.host.Click(BAR + "[0]");
			start.host.Wait(2f);
			// The skip comes only 2 seconds into the fight, while the rounds still play.
			start.host.Click(ROOT + "playerFightingPanel/btnSkip");
			start.host.Wait(3f);
			// The skip request names the rival by type and uid, not by arena and room.
			Assert.Contains("rivalType=rivalUser&rivalId=2001&", start.Sent("BIService.battleSkip"));
			Assert.Contains("go_victory", start.Show(ROOT + "playerFightingPanel/go_result/resultPrefab(Clone)"));
			start.host.Click(ROOT + "playerFightingPanel/go_result/resultPrefab(Clone)/go_exit");
			start.host.Wait(2f);
			start.Home();
		}

		[Fact]
		public void TournamentListShowsTheLeaguesAndTheirPeriods()
		{
			OpenModeSelection();
			start.host.Send(ROOT + "arenaModeSelectionViewObj", "OnSelectTournament", null);
			start.host.Wait(0.5f);
			Assert.NotNull(start.Sent("ArenaService.getTournamentArena"));
			string shown = start.Show(ROOT + "tournamentSelectionViewObj/listTable");
			Assert.Contains("nameLabel label=\"Bronze League\"", shown);
			// Localised labels appear as their key, with any arguments in brackets, as in
			// "@_ga.require.level (10)" below.
			Assert.Contains("label3v3 label=\"Season 1: @_teamleague.status.enroll\"", shown);
			start.host.Send(ROOT + "tournamentSelectionViewObj/listTable/itemTemplate(Clone)", "OnClickShowRequirement", null);
			start.host.Wait(0.2f);
			Assert.Contains("@_ga.require.level (10)", start.Show(ROOT + "tournamentSelectionViewObj/listTable/itemTemplate(Clone)"));
			start.Home();
		}

		[Fact]
		public void TournamentLeagueShowsThePlayerAndTheRivals()
		{
			OpenTournament();
			Assert.Contains("arenaId=league_1&", start.Sent("ArenaService.enterTournamentArena"));
			string shown = start.Show(ROOT + "tournamentArenaViewObj");
			// 3/5 is the fight count in the stored enter answer. The enrol and reset facts later
			// see 5/5.
			Assert.Contains("labelFightCount label=\"3/5\"", shown);
			Assert.Contains("lb_name label=\"League Rival\"", shown);
			start.Home();
		}

		[Fact]
		public void DuelScreenShowsTheComingMatchesAndTheRankingRewards()
		{
			start.Home();
			start.host.Click(BAR + "[4]");
			start.host.Wait(0.5f);
			Assert.NotNull(start.Sent("DuelService.notStartGame"));
			Assert.Contains("lab_leftName label=\"Duelist A\"", start.Show(ROOT + "playerBattleView"));
			// Only requests logged after this count are searched, so duel list requests from the
			// screen's opening are left out.
			int before = start.requests.Count;
			start.host.Click(BAR + "[2]");
			start.host.Wait(0.5f);
			// the first page (honour) alone is asked for: only it starts checked
			Assert.Contains("type=0&", Assert.Single(start.requests.GetRange(before, start.requests.Count - before), r => r.Contains("action=DuelService.getDuelList")));
			Assert.Contains("lab_playerName label=\"Duelist B\"", start.Show(ROOT + "playerBattleView/rewardView"));
			start.Home();
		}

		[Fact]
		public void SmallArenaRankingMightPoolAndRewardsShow()
		{
			OpenSmallArena();
			// In the small arena the toolbar's [1] opens the ranking, [3] the might pool and [2]
			// the rewards.
			start.host.Click(BAR + "[1]");
			start.host.Wait(0.5f);
			Assert.Contains("bigArena=1&childArena=11&", start.Sent("ArenaService.getRankList"));
			string shown = start.Show(ROOT + "smallArenaView/rankingPrefab(Clone)");
			Assert.Contains("l_name label=\"Top Player\"", shown);
			Assert.Contains("l_point label=\"120\"", shown);
			start.host.Click(BAR + "[3]");
			start.host.Wait(0.5f);
			Assert.Contains("lb_value label=\"300/1000\"", start.Show(ROOT + "smallArenaView/mightPoolPrefab(Clone)"));
			start.host.Click(BAR + "[2]");
			start.host.Wait(0.2f);
			shown = start.Show(ROOT + "smallArenaView/rewardPrefab(Clone)/rewardRoot");
			Assert.Contains("lb_might_name label=\"Silver Tier\"", shown);
			Assert.Contains("lb_might_num label=\"200\"", shown);
			// No wait follows: the rank tip is already set when the rewards are read again.
			start.host.Send(ROOT + "smallArenaView/rewardPrefab(Clone)", "OnArenaRankClick", null);
			// The (4, 10) arguments are the rank range of a reward tier.
			Assert.Contains("lb_rankTip label=\"@_arena.rankreq (4, 10)\"", start.Show(ROOT + "smallArenaView/rewardPrefab(Clone)/rewardRoot"));
			start.Home();
		}

		[Fact]
		public void TournamentHistoryListsPastSeasonsAndTheirFinalRanking()
		{
			OpenModeSelection();
			start.host.Send(ROOT + "arenaModeSelectionViewObj", "OnSelectTournament", null);
			start.host.Wait(0.5f);
			// On the tournament list the toolbar's [0] opens the history of past seasons.
			start.host.Click(BAR + "[0]");
			start.host.Wait(0.5f);
			// The action name is spelled as the client sends it.
			Assert.NotNull(start.Sent("ArenaService.getAllGolbalArena"));
			Assert.Contains("l_name label=\"Season 0 Bronze\"", start.Show(ROOT + "tournamentSelectionViewObj/historyPrefab(Clone)"));
			// Viewing a past season asks for that season's ranking, arena 91.
			start.host.Send(ROOT + "tournamentSelectionViewObj/historyPrefab(Clone)/go_list/itemPrefab(Clone)", "onViewClick", null);
			start.host.Wait(0.5f);
			Assert.Contains("arenaId=91&", start.Sent("ArenaService.getGlobalArenaRankList"));
			Assert.Contains("l_name label=\"League Champion\"", start.Show(ROOT + "tournamentSelectionViewObj/rankingPrefab(Clone)"));
			start.Home();
		}

		[Fact]
		public void TournamentEnrolSendsTheLeagueAndShowsItsRivals()
		{
			string file = System.IO.Path.Combine(start.data, "ArenaService.enterTournamentArena.json");
			string kept = System.IO.File.ReadAllText(file);
			// An answer with the player outside the league and no rivals, so the screen opens
			// ready to enrol.
			start.Answer("ArenaService.enterTournamentArena", "{\"success\":true,\"action\":\"ArenaService.enterTournamentArena\",\"id\":\"league_1\",\"name\":\"Bronze League\",\"remainTime\":86400,\"isInLeague\":false,\"rivals\":[],\"rewards\":{\"daily\":[],\"season\":[]}}");
			OpenTournament();
			// The data file's answer is put back once the screen has asked, so requests after the
			// enrolment get it again.
			start.Answer("ArenaService.enterTournamentArena", kept);
			start.host.Send(ROOT + "tournamentArenaViewObj", "OnClickEnroll", null);
			start.host.Wait(0.5f);
			Assert.Contains("arenaId=league_1&", start.Sent("ArenaService.enrollParty"));
			// After enrolment the count reads 5/5, where the stored enter answer gives 3/5.
			Assert.Contains("labelFightCount label=\"5/5\"", start.Show(ROOT + "tournamentArenaViewObj"));
			start.Home();
		}

		[Fact]
		public void TournamentRivalsAreRefreshedFoughtAndTheBattlesBoughtBack()
		{
			OpenTournament();
			start.host.Click(BAR + "[0]");
			start.host.Wait(0.5f);
			Assert.Contains("arenaId=league_1&", start.Sent("ArenaService.refreshGlobalArena"));
			Assert.Contains("lb_name label=\"Fresh Rival\"", start.Show(ROOT + "tournamentArenaViewObj/rivalParent"));
			// Buying the battles back resets the count from 3/5 to 5/5.
			start.host.Send(ROOT + "tournamentArenaViewObj", "OnResetBattle", null);
			start.host.Wait(0.5f);
			Assert.Contains("arenaId=league_1&", start.Sent("ArenaService.clearCountTime"));
			Assert.Contains("labelFightCount label=\"5/5\"", start.Show(ROOT + "tournamentArenaViewObj"));
			start.host.Send(ROOT + "tournamentArenaViewObj/rivalParent/rivalPrefab(Clone)", "OnClickBattle", null);
			start.host.Wait(3f);
			// Tournament fights send the league's id as arenaId and childArena 0, where the small
			// arena sends its big and child room numbers.
			Assert.Contains("player=3002&arenaId=league_1&childArena=0&rivalServerId=2&", start.Sent("VSService.getVSInfo"));
			start.host.Click(BAR + "[0]");
			start.host.Wait(3f);
			// The order of the parameters matters to this assert because it matches a substring.
			// The random arena's battle sends them the other way round.
			Assert.Contains("isTournament=1&arenaId=league_1&", start.Sent("ArenaService.battleTournamentArena"));
			start.Home();
		}

		[Fact]
		public void TournamentRankingAndRewardsShow()
		{
			OpenTournament();
			// In the tournament the toolbar's [1] opens the ranking and [2] the rewards.
			start.host.Click(BAR + "[1]");
			start.host.Wait(0.5f);
			Assert.Contains("arenaId=league_1&", start.Sent("ArenaService.getGlobalArenaRankList"));
			Assert.Contains("l_name label=\"League Champion\"", start.Show(ROOT + "tournamentArenaViewObj"));
			start.host.Click(BAR + "[2]");
			start.host.Wait(0.2f);
			string rewards = start.Show(ROOT + "tournamentArenaViewObj/rewardPrefab(Clone)/rewardRoot");
			// The title's argument 7 is the rank shown in the rewards' heading.
			Assert.Contains("lb_title label=\"@_pvp.rewards.title.rank (7)\"", rewards);
			Assert.Contains("lb_rankTip label=\"@_arena.rankreq (4, 10)\"", rewards);
			start.Home();
		}

		void OpenTeamLeague()
		{
			OpenModeSelection();
			start.host.Send(ROOT + "arenaModeSelectionViewObj", "OnSelectTournament", null);
			start.host.Wait(0.5f);
			// Row [1] of the tournament list is the team league.
			start.host.Send(ROOT + "tournamentSelectionViewObj/listTable/itemTemplate(Clone)[1]", "OnClickEnter", null);
			start.host.Wait(0.5f);
		}

		[Fact]
		public void TeamLeagueEnrolsWithTheTeamNameAndInvitesGuildMembers()
		{
			OpenTeamLeague();
			Assert.NotNull(start.Sent("PvpFightingService.getEnrollInfo"));
			Assert.Contains("nameLabel label=\"Guild Mate\"", start.Show(ROOT + "tournament3v3Obj/enrollView"));
			// The team name is typed into the input field before the enrol is submitted.
			start.host.Input(ROOT + "tournament3v3Obj/enrollView/inputName", "Team Blue");
			start.host.Send(ROOT + "tournament3v3Obj/enrollView", "OnClickSubEnroll", null);
			start.host.Wait(0.5f);
			// The typed name is sent URL-escaped: the space goes out as %20.
			Assert.Contains("name=Team%20Blue&", start.Sent("PvpFightingService.enroll"));
			// Grid row [1] is the member with uid 4002; row [0] is 4001, as the next fact shows.
			start.host.Send(ROOT + "tournament3v3Obj/enrollView/grid/itemPrefab(Clone)[1]", "OnClickInvite", null);
			start.host.Wait(0.5f);
			Assert.Contains("inviteUid=4002&", start.Sent("PvpFightingService.invite"));
			Assert.Contains("labelInvite label=\"@_teamleague.button.invited\"", start.Show(ROOT + "tournament3v3Obj/enrollView/grid/itemPrefab(Clone)[1]"));
			start.Home();
		}

		[Fact]
		public void TeamLeagueAcceptsTheInvitationOfAGuildMember()
		{
			string file = System.IO.Path.Combine(start.data, "PvpFightingService.getEnrollInfo.json");
			string kept = System.IO.File.ReadAllText(file);
			// Changes the invite value of the member at level 20 from 0 to 3, so the first row of
			// the grid offers to accept an invitation.
			start.Answer("PvpFightingService.getEnrollInfo", kept.Replace("\"level\":20,\"invite\":0", "\"level\":20,\"invite\":3"));
			OpenTeamLeague();
			// The data file's answer is put back once the enrol view has asked.
			start.Answer("PvpFightingService.getEnrollInfo", kept);
			string inviter = ROOT + "tournament3v3Obj/enrollView/grid/itemPrefab(Clone)[0]";
			Assert.Contains("labelInvite label=\"@_teamleague.button.acceptinvitation\"", start.Show(inviter));
			start.host.Send(inviter, "OnClickInvite", null);
			start.host.Wait(0.5f);
			// Accepting sends the inviter's uid, 4001, through the same OnClickInvite that sends
			// invitations.
			Assert.Contains("inviteUid=4001&", start.Sent("PvpFightingService.acceptInvite"));
			Assert.Contains("labelDesc label=\"@_teamleague.description.enrolled\"", start.Show(ROOT + "tournament3v3Obj/enrollView"));
			Assert.Contains("labelInvite label=\"@_teamleague.button.invitationaccepted\"", start.Show(inviter));
			start.Home();
		}

		[Fact]
		public void TeamLeaguePartyAndRewardsShowInTheDeployPeriod()
		{
			string file = System.IO.Path.Combine(start.data, "ArenaService.getTournamentArena.json");
			string kept = System.IO.File.ReadAllText(file);
			// Setting arena3v3 to 2 instead of the data file's 1 opens the team league on its
			// party view rather than its enrol view.
			start.Answer("ArenaService.getTournamentArena", kept.Replace("\"arena3v3\":1", "\"arena3v3\":2"));
			// the third squad in edit (2) locks the others: it is the one edited
			string party = System.IO.File.ReadAllText(System.IO.Path.Combine(start.data, "PvpFightingService.getParty.json"));
			// The party answer is changed too and only put back at the end of the fact, because
			// the editor's save below depends on it.
			start.Answer("PvpFightingService.getParty", party.Replace("[0,1,1]", "[0,1,2]"));
			OpenTeamLeague();
			start.Answer("ArenaService.getTournamentArena", kept);
			Assert.NotNull(start.Sent("PvpFightingService.getParty"));
			Assert.True(MainContainer._instance.tournament3v3Obj.gameObject.activeInHierarchy);
			// The label counts squads from 1, so the third squad shows as 3.
			Assert.Contains("squadIndex label=\"3\"", start.Show(ROOT + "tournament3v3Obj/partyView"));
			start.host.Click(BAR + "[1]");
			start.host.Wait(0.5f);
			Assert.NotNull(start.Sent("PvpFightingService.getRewards"));
			// The rewards panel is closed before the toolbar's [0] opens the party editor.
			start.host.Send(ROOT + "tournament3v3Obj/rewardPrefab(Clone)", "onCloseClick", null);
			start.host.Click(BAR + "[0]");
			start.host.Wait(1f);
			Assert.NotNull(start.Sent("PvpFightingService.editParty"));
			Assert.True(MainContainer._instance.newDeckEditPanelView.gameObject.activeInHierarchy);
			// the card dragged into the squad is saved as its leader
			string editor = ROOT + "newDeckEditPanelView";
			start.host.Send(editor, "OnAniEnd", null);
			// Drags the first card of the editor's page into the squad's drop area.
			start.host.Drag(editor + "/cardPage/dragPage/New Game Object/itemPrefab(Clone)", editor + "/detectionAreaCollider");
			start.host.Click(BAR + "[1]");
			start.host.Wait(1f);
			// squad=2 is the third squad counted from 0. The party decodes to [101,0,0,0], so card
			// 101 leads and the other places stay empty.
			Assert.Contains("squad=2&party=%5B101%2C0%2C0%2C0%5D&", start.Sent("PvpFightingService.saveParty"));
			// The data file's party answer is put back only after the save has gone out.
			start.Answer("PvpFightingService.getParty", party);
			start.Home();
		}

		void OpenDuel()
		{
			start.Home();
			// From home, the toolbar's [4] opens the duel screen.
			start.host.Click(BAR + "[4]");
			start.host.Wait(0.5f);
		}

		/** the server's party: the default one costs 12 BP, over the player's 10; two cards cost 9 */
		string AnswerParty(bool withinBP)
		{
			string kept = System.IO.File.ReadAllText(System.IO.Path.Combine(start.data, "CardService.getCards.json"));
			// Turns "[101, 102, 103, 0," into "[101, 102, 0, 0,", dropping card 103. The pattern
			// must match the data file's spacing exactly, or the answer stays the default party.
			start.Answer("CardService.getCards", withinBP ? kept.Replace("\"deck\": [101, 102, 103, 0,", "\"deck\": [101, 102, 0, 0,") : kept);
			return kept;
		}

		[Fact]
		public void DuelShowsMyChallengesReportsAndAPlayersHistory()
		{
			OpenDuel();
			// On the duel screen the toolbar's [1] opens the player's own challenges.
			start.host.Click(BAR + "[1]");
			start.host.Wait(0.5f);
			Assert.NotNull(start.Sent("DuelService.myGame"));
			Assert.Contains("lab_name label=\"Bold Challenger\"", start.Show(ROOT + "playerBattleView/collect"));
			start.host.Click(ROOT + "playerBattleView/tab_mine2");
			start.host.Wait(0.5f);
			// The report tab asks for the player's own uid, 1001.
			Assert.Contains("playerId=1001&", start.Sent("DuelService.myWarReport"));
			Assert.Contains("lab_rightName label=\"Player\"", start.Show(ROOT + "playerBattleView/collect"));
			start.host.Click(ROOT + "playerBattleView/collect/matchInfoPrefab(Clone)/btn_leftHead");
			start.host.Wait(0.5f);
			// Sent gives the latest request for the action, so this reads the 2001 sent by the
			// head button, not the earlier 1001.
			Assert.Contains("playerId=2001&", start.Sent("DuelService.myWarReport"));
			Assert.True(MainContainer._instance.playerBattleView.historyView.gameObject.activeInHierarchy);
			start.Home();
		}

		[Fact]
		public void DuelShowsTheMatchesPlayedAndMyBets()
		{
			OpenDuel();
			start.host.Click(ROOT + "playerBattleView/tab_done");
			start.host.Wait(0.5f);
			Assert.NotNull(start.Sent("DuelService.completeGame"));
			string shown = start.Show(ROOT + "playerBattleView/collect/matchInfoPrefab(Clone)");
			Assert.Contains("lab_leftName label=\"Duelist C\"", shown);
			Assert.Contains("btn_record", shown);
			// After the played matches, the toolbar's [1] and the tab_mine1 tab open the player's
			// own bets.
			start.host.Click(BAR + "[1]");
			start.host.Wait(0.5f);
			start.host.Click(ROOT + "playerBattleView/tab_mine1");
			start.host.Wait(0.5f);
			Assert.NotNull(start.Sent("DuelService.myBetting"));
			Assert.Contains("lab_leftName label=\"Duelist A\"", start.Show(ROOT + "playerBattleView/collect"));
			start.Home();
		}

		[Fact]
		public void DuelChallengeReceivedIsFoughtWithTheParty()
		{
			OpenDuel();
			start.host.Click(BAR + "[1]");
			start.host.Wait(0.5f);
			// The lighter party is answered before the challenge opens the deck manager, so the
			// deck it loads stays within the BP.
			AnswerParty(true);
			start.host.Click(ROOT + "playerBattleView/collect/challengePrefab(Clone)/btn_battle");
			start.host.Wait(1f);
			// The default party is put back while the deck manager is already open.
			AnswerParty(false);
			Assert.Equal(DeckEditMode.DuelFight, MainContainer._instance.deckManagerPanel.editMode);
			// Leaving the deck manager through its back button is what sends the fight with the
			// deck.
			start.host.Send(ROOT + "deckManagerPanel/tops14", "HandleBackHome", null);
			start.host.Wait(1f);
			Assert.Contains("rival=2006&deckInfoStr=", start.Sent("DuelService.toFight"));
			Assert.True(MainContainer._instance.playerBattleView.gameObject.activeInHierarchy);
			// An answered challenge loses its battle button.
			Assert.DoesNotContain("btn_battle", start.Show(ROOT + "playerBattleView/collect/challengePrefab(Clone)"));
			start.Home();
		}

		[Fact]
		public void DuelReportReplaysTheBattle()
		{
			OpenDuel();
			start.host.Click(BAR + "[1]");
			start.host.Wait(0.5f);
			start.host.Click(ROOT + "playerBattleView/tab_mine2");
			start.host.Wait(0.5f);
			start.host.Click(ROOT + "playerBattleView/collect/matchInfoPrefab(Clone)/btn_record");
			start.host.Wait(1f);
			Assert.Contains("matchId=502&", start.Sent("DuelService.warReport"));
			Assert.True(MainContainer._instance.playerFightingPanel.gameObject.activeInHierarchy);
			start.Home();
		}

		[Fact]
		public void DuelKnightIsChallengedWithAPartyWithinTheBP()
		{
			OpenDuel();
			start.host.Click(ROOT + "playerBattleView/tab_knight");
			start.host.Wait(0.5f);
			Assert.Contains("lab_name label=\"Knight Errant\"", start.Show(ROOT + "playerBattleView/collect"));
			// Round 0 keeps the default party, whose 12 BP is refused. Round 1 answers the
			// two-card party of 9 BP, which is sent.
			for (int party = 0; party < 2; party++)
			{
				AnswerParty(party == 1);
				start.host.Click(ROOT + "playerBattleView/collect/playerInfoPrefab(Clone)/btn_challenge");
				start.host.Wait(0.5f);
				Assert.Contains("userId=1001&rivalId=2005&", start.Sent("DuelService.getUserRanking"));
				Assert.Contains("lab_knightLevel label=\"@_duel.silver.11\"", start.Show(ROOT + "playerBattleView/challengeView"));
				// One press of the plus button stakes one gem, which the challenge request sends
				// as gems=1.
				start.host.Click(ROOT + "playerBattleView/challengeView/numberBatGem/PlusButton");
				start.host.Click(ROOT + "playerBattleView/challengeView/go_confirm");
				start.host.Wait(1f);
				// The default party is put back right after the deck manager has loaded the cards.
				AnswerParty(false);
				Assert.Equal(DeckEditMode.DuelChallenge, MainContainer._instance.deckManagerPanel.editMode);
				start.host.Send(ROOT + "deckManagerPanel/tops13", "HandleBackHome", null);
				start.host.Wait(1f);
				if (party == 0)
				{
					Assert.Contains("deck.bp.exceed", start.Show(ROOT + "confirmDialogPanel"));
					start.host.Send(ROOT + "confirmDialogPanel", "OnClickOK", null);
					// A refused party sends no challenge at all.
					Assert.Null(start.Sent("DuelService.challenge"));
					// The duel screen and the knight tab are opened again, so the loop's second
					// round starts from the same list.
					OpenDuel();
					start.host.Click(ROOT + "playerBattleView/tab_knight");
					start.host.Wait(0.5f);
				}
			}
			// The deck decodes to [101,102,0…, the two-card party answered in round 1.
			Assert.Contains("rival=2005&gems=1&gold=0&deckInfoStr=%5B101%2C102%2C0", start.Sent("DuelService.challenge"));
			// After the challenge the list shows 6 gems.
			Assert.Contains("lab_gem label=\"6\"", start.Show(ROOT + "playerBattleView/collect"));
			start.Home();
		}

		[Fact]
		public void DuelBetSendsTheStakeOnTheChosenDuelist()
		{
			OpenDuel();
			start.host.Click(ROOT + "playerBattleView/collect/matchInfoPrefab(Clone)/btn_bat");
			start.host.Wait(0.5f);
			Assert.Contains("lab_leftPlayerGem", start.Show(ROOT + "playerBattleView/batView"));
			// the right duelist picked
			start.host.Click(ROOT + "playerBattleView/batView/rightPlayerCheckBox");
			start.host.Click(ROOT + "playerBattleView/batView/batGemNumAdjust/PlusButton");
			start.host.Click(ROOT + "playerBattleView/batView/go_ConfirmButton");
			start.host.Wait(0.5f);
			// The right duelist's uid 2002 is sent as rivalId, with match 501 and the one gem from
			// a single plus press.
			Assert.Contains("rivalId=2002&matchId=501&batGemCount=1&batGoldCount=0&", start.Sent("DuelService.betting"));
			start.Home();
		}

		[Fact]
		public void DuelBetOnAMatchOfThePlayersOwnIsRefusedOnTheRival()
		{
			string games = System.IO.File.ReadAllText(System.IO.Path.Combine(start.data, "DuelService.notStartGame.json"));
			// the player is the challenged one of the coming match; the bet's first pick is the challenger
			start.Answer("DuelService.notStartGame", games.Replace("\"uid\":2002", "\"uid\":1001"));
			OpenDuel();
			// The data file's answer is put back once the duel screen has loaded the matches.
			start.Answer("DuelService.notStartGame", games);
			// Counts the betting requests before the bet, so the check below does not depend on
			// bets sent by earlier facts.
			int bets = start.requests.FindAll(r => r.Contains("action=DuelService.betting")).Count;
			start.host.Click(ROOT + "playerBattleView/collect/matchInfoPrefab(Clone)/btn_bat");
			start.host.Wait(0.5f);
			start.host.Click(ROOT + "playerBattleView/batView/batGemNumAdjust/PlusButton");
			start.host.Click(ROOT + "playerBattleView/batView/go_ConfirmButton");
			Assert.Contains("desc label=\"@_error.10869\"", start.Show(ROOT + "confirmDialogPanel"));
			// The bet is refused on the client: the count of betting requests is unchanged.
			Assert.Equal(bets, start.requests.FindAll(r => r.Contains("action=DuelService.betting")).Count);
			// The error dialog is closed before going home.
			start.host.Send(ROOT + "confirmDialogPanel", "OnClickOK", null);
			start.Home();
		}

		[Fact]
		public void WheelWarPartyTakesAPresetAndIsSaved()
		{
			OpenTournament();
			start.host.Send(ROOT + "tournamentArenaViewObj", "OnClickEdit", null);
			start.host.Wait(2f);
			Assert.Contains("arenaId=league_1&", start.Sent("ArenaService.getRoundParty"));
			Assert.True(MainContainer._instance.newDeckEditPanelView.gameObject.activeInHierarchy);
			// In the wheel war editor the toolbar's [3] opens the saved presets and [2] saves the
			// party.
			start.host.Click(BAR + "[3]");
			start.host.Wait(0.5f);
			Assert.NotNull(start.Sent("ArenaService.getRoundPartyArchives"));
			Assert.True(MainContainer._instance.wheelWarArchiveView.gameObject.activeInHierarchy);
			// Loads the preset that is shown, which the editor then holds as its party.
			start.host.Send(ROOT + "wheelWarArchiveView", "OnClickLoad", null);
			start.host.Wait(1f);
			start.host.Click(BAR + "[2]");
			start.host.Wait(0.5f);
			// The party goes out as URL-encoded JSON; this piece decodes to "attackDepend":0,.
			Assert.Contains("%22attackDepend%22%3A0%2C", start.Sent("ArenaService.editRoundParty"));
			// the saved editor goes back to the tournament, which was never the party screen's
			start.host.Send(ROOT + "newDeckEditPanelView", "OnAniEnd", null);
			start.host.Wait(0.5f);
			Assert.True(MainContainer._instance.tournamentArenaViewObj.gameObject.activeInHierarchy);
			start.Home();
		}

		[Fact]
		public void WheelWarGroupIsPickedFromTheEditorsTop()
		{
			OpenTournament();
			start.host.Send(ROOT + "tournamentArenaViewObj", "OnClickEdit", null);
			start.host.Wait(2f);
			start.host.Send(ROOT + "newDeckEditPanelView", "OnAniEnd", null);
			string squad = ROOT + "newDeckEditPanelView/editor/storage/slotRoot";
			// The squad first shows the first attack group, led by Fire Knight.
			Assert.Contains("lb_name label=\"Fire Knight\"", start.Show(squad));
			// the second attack group's party
			start.host.Send(ROOT + "newDeckEditPanelView/tops7", "OnClickParty2", null);
			Assert.Contains("lb_name label=\"Ice Archer\"", start.Show(squad));
			start.Home();
		}

		[Fact]
		public void WheelWarPartyIsSavedAsAPreset()
		{
			OpenTournament();
			start.host.Send(ROOT + "tournamentArenaViewObj", "OnClickEdit", null);
			start.host.Wait(2f);
			start.host.Click(BAR + "[3]");
			start.host.Wait(0.5f);
			// the second preset, empty, takes the party
			start.host.Send(ROOT + "wheelWarArchiveView", "OnClickNext", null);
			// The empty preset has no rank, so its first rank label is blank.
			Assert.Contains("labelRanks0 label=\"\"", start.Show(ROOT + "wheelWarArchiveView/preview"));
			start.host.Send(ROOT + "wheelWarArchiveView", "OnClickSave", null);
			start.host.Wait(0.5f);
			// index=1 is the second preset, counted from 0.
			Assert.Contains("arenaId=league_1&index=1&", start.Sent("ArenaService.editRoundPartyArchive"));
			// Once saved, the preset shows the party's rank.
			Assert.Contains("labelRanks0 label=\"Rank C\"", start.Show(ROOT + "wheelWarArchiveView/preview"));
			start.Home();
		}

		[Fact]
		public void SavedReplaysAreRenamedPlayedAndDeleted()
		{
			// The body runs while MessageService.getMsg is answered with the replays overlay of
			// the same action.
			start.StartingWith(() =>
			{
				// the secretary's replays message (overlays/replays) opens the saved replays
				start.FollowSecretaryMessage();
				Assert.Contains("lb_name label=\"Arena win\"", start.Show(ROOT + "battleReplayView"));
				// a name typed on an item is sent as the screen closes
				start.host.Send(ROOT + "battleReplayView/dragPanel/itemPrefab(Clone)[0]", "OnEditClick", null);
				start.host.Input(ROOT + "battleReplayView/dragPanel/itemPrefab(Clone)[0]/nameInput", "Best win");
				start.host.Send(ROOT + "battleReplayView", "OnClickClose", null);
				start.host.Wait(0.5f);
				// The rename decodes to {"0":"Best win"}: names keyed by item index, sent only as
				// the screen closes.
				Assert.Contains("rename=%7B%220%22%3A%22Best%20win%22%7D&", start.Sent("ReplayService.rename"));
				Assert.False(MainContainer._instance.battleReplayView.gameObject.activeInHierarchy);
				// The replays are opened again through the same secretary message.
				start.FollowSecretaryMessage();
				// Clicking an item selects it for the removal and replay that follow.
				start.host.Click(ROOT + "battleReplayView/dragPanel/itemPrefab(Clone)[0]");
				start.host.Send(ROOT + "battleReplayView", "OnClickRemove", null);
				start.host.Send(ROOT + "confirmDialogPanel", "OnClickOK", null);
				start.host.Wait(0.5f);
				Assert.Contains("index=0&", start.Sent("ReplayService.delete"));
				// After the delete, the remaining replay shows the playback key with argument 1.
				Assert.Contains("lb_name label=\"@_common.button.playback (1)\"", start.Show(ROOT + "battleReplayView/dragPanel"));
				start.host.Send(ROOT + "battleReplayView", "OnClickReplay", null);
				start.host.Wait(1f);
				Assert.Contains("index=0&", start.Sent("ReplayService.load"));
				Assert.True(MainContainer._instance.playerFightingPanel.gameObject.activeInHierarchy);
			}, "MessageService.getMsg", start.Overlay("replays", "MessageService.getMsg"));
		}

		[Fact]
		public void LeaderboardErrorOpensTheWeeklyLeaderboard()
		{
			start.Home();
			// A made-up action answered as a failure with code 10328.
			start.Answer("Test.leaderboard", "{\"success\":false,\"code\":10328,\"action\":\"Test.leaderboard\"}");
			// The empty callback is never the point; the failed answer's dialog is what this fact
			// follows.
			DServerConnection.instance.Post<BaseVO>("gateway.php", new Dictionary<string, string> { { "action", "Test.leaderboard" } }, vo => { });
			start.host.Wait(0.5f);
			// Confirming the error dialog is what opens the weekly leaderboard.
			start.host.Send(ROOT + "confirmDialogPanel", "OnClickOK", null);
			start.host.Wait(1f);
			Assert.NotNull(start.Sent("LeaderboardService.getdefaultleaderboard"));
			Assert.Contains("nameLabel label=\"Mighty One\"", start.Show(ROOT + "GeneralLeaderboard(Clone)"));
			start.Home();
		}

		[Fact]
		public void FoughtBattleIsSavedInAReplaySlot()
		{
			OpenSmallArena();
			start.host.Send(ROOT + "smallArenaView/go_list/rivalPrefab(Clone)", "OnClickBattle", null);
			start.host.Wait(2f);
			start.host.Click(BAR + "[0]");
			// 15 seconds cover the whole fight up to its result, as the 6 and 9 second waits do in
			// the full battle fact.
			start.host.Wait(15f);
			// Saving from the result screen first lists the saved replays.
			start.host.Click(ROOT + "playerFightingPanel/go_result/resultPrefab(Clone)/go_save");
			start.host.Wait(0.5f);
			Assert.NotNull(start.Sent("ReplayService.getReplays"));
			Assert.Contains("lb_name label=\"Arena win\"", start.Show(ROOT + "battleReplayView"));
			// Item [1], the second slot, is picked, so the save is sent with index=1.
			start.host.Click(ROOT + "battleReplayView/dragPanel/itemPrefab(Clone)[1]");
			start.host.Send(ROOT + "battleReplayView", "OnClickSave", null);
			start.host.Wait(0.5f);
			Assert.Contains("index=1&", start.Sent("ReplayService.save"));
			// After saving, the fight panel is still the active screen.
			Assert.True(MainContainer._instance.playerFightingPanel.gameObject.activeInHierarchy);
			start.Home();
		}

		// the rules the jobs rest on

		[Fact]
		public void ArenaRewardsAreCollectedByPointsAndRankedByRange()
		{
			// With 300 points, the might tiers at 100 and 200 are reached and the one at 500 is
			// not, so 2 of 3 are collected. Rank 5 falls in the second range, 4 to 10, and not the
			// first, 1 to 3.
			SmallArenaVO arena = new SmallArenaVO
			{
				points = 300,
				rank = 5,
				limit = new ArenaReqVO[] { new ArenaReqVO { type = "level" } },
				rewards = new AllRewardsVO
				{
					might = new ArenaRewardVO[] { new ArenaRewardVO { points = 100, ratingName = "C" }, new ArenaRewardVO { points = 200, ratingName = "B" }, new ArenaRewardVO { points = 500, ratingName = "A" } },
					rank = new ArenaRewardVO[] { new ArenaRewardVO { lowRank = 1, highRank = 3 }, new ArenaRewardVO { lowRank = 4, highRank = 10 } },
				},
			};
			// FixData runs before any count, status or flag is read.
			arena.FixData();
			Assert.Equal(2, arena.GetCollectedNum());
			Assert.Equal(3, arena.GetTotalNum());
			Assert.Equal("C", arena.rewardStatus);
			Assert.False(arena.rewards.rank[0].bRankHere);
			Assert.True(arena.rewards.rank[1].bRankHere);
			Assert.True(ArenaDetail.checkMeetsRequirement(arena));
			// Locking the only limit makes the requirement fail and the arena forbidden.
			arena.limit[0].locked = true;
			Assert.False(ArenaDetail.checkMeetsRequirement(arena));
			Assert.True(arena.isForbidden());
		}

		[Fact]
		public void WheelWarPartiesNeedLeadersAndChangeWithAPreset()
		{
			// Builds three groups, each holding one card with the given gid.
			MirrorDeckItemVO[][] Party(int gid) { return new[] { new[] { new MirrorDeckItemVO { gid = gid } }, new[] { new MirrorDeckItemVO { gid = gid } }, new[] { new MirrorDeckItemVO { gid = gid } } }; }
			WheelWarDeckEditVO edit = new WheelWarDeckEditVO();
			// With only attack groups set, the leaders still count as empty.
			edit.EditAtkParty(Party(101));
			string error = null;
			Assert.True(edit.IsLeadersEmpty(ref error));
			// Once the defence groups are filled too, the leaders are no longer empty.
			edit.EditDefParty(Party(102));
			Assert.False(edit.IsLeadersEmpty(ref error));
			// unchanged parties save nothing; a preset loaded (its index) changes them
			edit.ParseResult();
			Assert.True(edit.origin.IsEqual(edit.result));
			// With nothing changed, the result's first attack entry reads -1.
			Assert.Equal(-1, edit.result.attack[0][0]);
			// Loading preset 1 with its index makes the first attack entry 0 and makes the result
			// differ from the origin.
			edit.EditAtkParty(new WheelWarArchivesVO().Get(1), 1);
			edit.ParseResult();
			Assert.False(edit.origin.IsEqual(edit.result));
			Assert.Equal(0, edit.result.attack[0][0]);
		}

		void OpenRandomArena()
		{
			OpenModeSelection();
			start.host.Send(ROOT + "arenaModeSelectionViewObj", "OnSelectTournament", null);
			start.host.Wait(0.5f);
			// Row [2] of the tournament list is the random arena.
			start.host.Send(ROOT + "tournamentSelectionViewObj/listTable/itemTemplate(Clone)[2]", "OnClickEnter", null);
			start.host.Wait(0.5f);
		}

		[Fact]
		public void RandomArenaEnrolShowsTheEntryPrice()
		{
			string file = System.IO.Path.Combine(start.data, "RandomArenaService.enter.json");
			string kept = System.IO.File.ReadAllText(file);
			// A status 0 answer with an entry price of 50 opens the enrol view, which shows that
			// price in gems.
			start.Answer("RandomArenaService.enter", "{\"success\":true,\"action\":\"RandomArenaService.enter\",\"status\":0,\"id\":\"RandomArena\",\"entrancePrice\":50}");
			OpenRandomArena();
			// The data file's answer is put back once the module has asked, so requests after the
			// enrolment get it.
			start.Answer("RandomArenaService.enter", kept);
			Assert.Contains("m_gemCostLable label=\"50\"", start.Show(ROOT + "RandomArenaModule(Clone)"));
			// The method name is used as it stands; confirming the dialog sends the enrolment paid
			// in gems.
			start.host.Send(ROOT + "RandomArenaModule(Clone)/m_enrollView", "OnEnrollWhitGemsClick", null);
			start.host.Send(ROOT + "confirmDialogPanel", "OnClickOK", null);
			start.host.Wait(0.5f);
			Assert.Contains("useGems=1&", start.Sent("RandomArenaService.enroll"));
			// the answer's clans to pick: the second one's details
			start.host.Click(ROOT + "RandomArenaModule(Clone)/MainView/ClanSelector/btn_detail1");
			// The second clan's detail shows the tip key ending in 2, with empty arguments.
			Assert.Contains("desc label=\"@_chooseclan.tips.2 ()\"", start.Show(ROOT + "confirmDialogPanel"));
			start.host.Send(ROOT + "confirmDialogPanel", "OnClickOK", null);
			start.Home();
		}

		[Fact]
		public void RandomArenaDraftChoosesAClanAComboAndSavesTheParty()
		{
			string kept = System.IO.File.ReadAllText(System.IO.Path.Combine(start.data, "RandomArenaService.enter.json"));
			string choose = System.IO.File.ReadAllText(System.IO.Path.Combine(start.data, "RandomArenaService.choose.json"));
			// A status 1 answer with three options opens the clan selector.
			start.Answer("RandomArenaService.enter", "{\"success\":true,\"action\":\"RandomArenaService.enter\",\"status\":1,\"id\":\"RandomArena\",\"options\":[{\"id\":1},{\"id\":2},{\"id\":3}]}");
			OpenRandomArena();
			start.Answer("RandomArenaService.enter", kept);
			string module = ROOT + "RandomArenaModule(Clone)/MainView/";
			// the clan's pick leads to the answer's combos
			start.Answer("RandomArenaService.choose", "{\"success\":true,\"action\":\"RandomArenaService.choose\",\"status\":3,\"id\":\"RandomArena\",\"candidates\":[10001,10002,10003],\"selected\":[10000,0,0]}");
			// Picking the second clan sends type 1 with that option's id, 2.
			start.host.Click(module + "ClanSelector/clans1");
			start.host.Wait(1.5f);
			// The data file's answer is put back before the last pick, so that pick gets the
			// stored choose answer.
			start.Answer("RandomArenaService.choose", choose);
			Assert.Contains("type=1&targetId=2&", start.Sent("RandomArenaService.choose"));
			// Combo detail [0] shows the name of the first candidate, 10001.
			start.host.Click(module + "ComboSelector/btn_detail0");
			Assert.Contains("comboName label=\"@_skill.name.10001\"", start.Show(module + "ComboSelector/ComboDesc"));
			// the last pick brings the drafted cards
			start.host.Click(module + "ComboSelector/clans0");
			start.host.Wait(1.5f);
			// The combo pick sends type 3 with the candidate's id.
			Assert.Contains("type=3&targetId=10001&", start.Sent("RandomArenaService.choose"));
			Assert.True(MainContainer._instance.newDeckEditPanelView.gameObject.activeInHierarchy);
			start.host.Click(BAR + "[0]");
			start.host.Wait(1f);
			// Saving the editor sends the drafted deck, starting 101 and 102.
			Assert.Contains("deck=%5B101%2C102%2C", start.Sent("RandomArenaService.editParty"));
			Assert.Contains("lb_name label=\"Deathmatch Foe\"", start.Show(ROOT + "tournamentArenaViewObj/rivalParent"));
			start.Home();
		}

		[Fact]
		public void RandomArenaPartyIsEditedFromTheBattlefield()
		{
			OpenRandomArena();
			// On the battlefield the enrol button opens the party editor and asks for the cards
			// first.
			start.host.Send(ROOT + "tournamentArenaViewObj", "OnClickEnroll", null);
			start.host.Wait(1f);
			Assert.NotNull(start.Sent("RandomArenaService.getCards"));
			Assert.True(MainContainer._instance.newDeckEditPanelView.gameObject.activeInHierarchy);
			start.host.Click(BAR + "[0]");
			start.host.Wait(1f);
			// The saved deck decodes to [101,102,0,….
			Assert.Contains("deck=%5B101%2C102%2C0%2C", start.Sent("RandomArenaService.editParty"));
			start.Home();
		}

		[Fact]
		public void RandomArenaRewardsPreviewShowsTheLevels()
		{
			OpenRandomArena();
			// In the random arena the toolbar's [2] opens the rewards preview and [1] the ranking.
			start.host.Click(BAR + "[2]");
			start.host.Wait(0.5f);
			Assert.NotNull(start.Sent("RandomArenaService.getrewards"));
			Assert.Contains("spr_level sprite=level_2", start.Show(ROOT + "RandomArenaRewardView(Clone)"));
			start.Home();
		}

		[Fact]
		public void RandomArenaRankingShowsTheTopAndThePlayer()
		{
			OpenRandomArena();
			start.host.Click(BAR + "[1]");
			start.host.Wait(0.5f);
			Assert.NotNull(start.Sent("RandomArenaService.getRankList"));
			string shown = start.Show(ROOT + "rankRewardPrefab(Clone)");
			Assert.Contains("lab_playerName label=\"Deathmatch Foe\"", shown);
			Assert.Contains("lab_rankCount label=\"@_deathmatch.rank.scores\"", shown);
			start.Home();
		}

		[Fact]
		public void RandomArenaBattlefieldFightsItsRivals()
		{
			OpenRandomArena();
			Assert.NotNull(start.Sent("RandomArenaService.enter"));
			Assert.Contains("lb_name label=\"Deathmatch Foe\"", start.Show(ROOT + "tournamentArenaViewObj/rivalParent"));
			start.host.Send(ROOT + "tournamentArenaViewObj/rivalParent/rivalPrefab(Clone)", "OnClickBattle", null);
			start.host.Wait(3f);
			// The random arena sends its own id as arenaId, childArena 0, and the rival's server
			// 3.
			Assert.Contains("player=6001&arenaId=RandomArena&childArena=0&rivalServerId=3&", start.Sent("VSService.getVSInfo"));
			start.host.Click(BAR + "[0]");
			start.host.Wait(3f);
			// Here arenaId comes before isTournament, the reverse of the tournament's battle
			// request.
			Assert.Contains("arenaId=RandomArena&isTournament=1&", start.Sent("RandomArenaService.battle"));
			start.Home();
		}

		[Fact]
		public void RandomArenaQuitCollectsTheRewards()
		{
			OpenRandomArena();
			// The toolbar's [0] asks to quit, and OK confirms it.
			start.host.Click(BAR + "[0]");
			start.host.Wait(0.5f);
			start.host.Send(ROOT + "confirmDialogPanel", "OnClickOK", null);
			start.host.Wait(0.5f);
			Assert.NotNull(start.Sent("RandomArenaService.quit"));
			// the answer's rewards come out of the gift box
			start.host.Click(ROOT + "anniversaryGiftPrefab(Clone)");
			start.host.Wait(2f);
			Assert.Contains("number label=\"x3\"", start.Show(ROOT + "anniversaryGiftPrefab(Clone)/rewardItems0"));
			// Three more seconds let the gift box finish before going home.
			start.host.Wait(3f);
			start.Home();
		}
	}
}
