/*
 * Drives the running game through the shared StartFixture to test the guild base, the guild-war
 * battleground, the strongholds and the castle siege. A test reaches a screen by going Home and
 * then clicking scene paths, sending messages or calling GvGProxy, with simulated waits between
 * steps. It then asserts on the request text that start.Sent returns for an action and on the view
 * dumps from start.Show. A test that changes a canned answer puts the default back before it ends.
 * Dispose checks the answers and restarts the game after any test that used the castle message.
 */
using System.Linq;
using PureMVC.Patterns;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/** The guild-war (GvG) and castle siege screens. The strongholds open from the guild main page's enter button; the guild base and battleground only from GuildNewMain, an earlier version's main page that the guild screen no longer holds: a test calls the proxy request that its buttons call. */
	[Collection("Start")]
	public class GvgCastleTests : System.IDisposable
	{
		/// <summary>
		/// The fixture is shared by every test in the "Start" collection, so game state carries
		/// over from one test to the next. That is why most tests end with start.Home().
		/// </summary>
		readonly StartFixture start;

		public GvgCastleTests(StartFixture start)
		{
			this.start = start;
			// xUnit builds a new instance for each test, so the fixture's seen errors are emptied
			// here at the start of every test.
			start.errors.seen.Clear();
		}

		/** Whether the test followed the castle's secretary message, which the game keeps among its messages. */
		bool castleMessage;

		/** A request that found no answer in the data fails the test; the next test starts on a game without the castle's message. */
		public void Dispose()
		{
			// The finally block runs the restart even when CheckAnswers throws, so a failing check
			// cannot leave the castle message in place for the next test.
			try
			{
				start.CheckAnswers();
			}
			finally
			{
				if (castleMessage)
				{
					start.Restart();
				}
			}
		}

		/// <summary>
		/// Paths into the scene hierarchy, used by host.Click, host.Send and start.Show.
		/// </summary>
		const string Panels = "MainContainer/RootPanel/";
		const string Base = Panels + "gvgBaseView/";

		static GvGProxy Gvg
		{
			// The proxy is looked up again on each access, so it is the current one even after
			// start.Restart.
			get { return ApplicationFacade.Instance.RetrieveProxy(GvGProxy.NAME) as GvGProxy; }
		}

		/** The guild base, as the guild main screen's base tab opens it; then its first building's menu. */
		void OpenBaseBuilding()
		{
			start.Home();
			Gvg.EnterGvGBase();
			// The wait gives the base view time to appear before its first cloned building is
			// clicked by index.
			start.host.Wait(1f);
			start.host.Click(Base + "buildingRoot/buildingPrefab(Clone)[0]");
		}

		[Fact]
		public void GuildBaseShowsTheGuildRecordAndBuildings()
		{
			OpenBaseBuilding();
			Assert.NotNull(start.Sent("GuildBaseService.getGuildBaseInfo"));
			string shown = start.Show(Panels + "gvgBaseView");
			Assert.Contains("lblGuildName label=\"Lions\"", shown);
			Assert.Contains("lblRecord label=\"3 / 1\"", shown);
			Assert.True(MainContainer._instance.RootPanel.transform.Find("gvgBaseView/buildingMenu").gameObject.activeSelf);
			start.Home();
		}

		[Fact]
		public void BuildingUpgradesOpenAndTheirDonationIsSent()
		{
			OpenBaseBuilding();
			start.host.Click(Base + "UpgradeBtn");
			start.host.Wait(1f);
			// The trailing "&" makes the match exact on the value, so buildId=110 would not pass
			// as 11.
			Assert.Contains("buildId=11&", start.Sent("DonateService.getUpgrades"));
			string upgrade = Base + "DropPanel/upgradePrefab(Clone)/";
			Assert.Contains("nameLabel label=\"@_gvg.building.castle\"", start.Show(upgrade + "nameLabel"));
			start.host.Click(upgrade + "itemClone(Clone)[0]/btn");
			start.host.Wait(1f);
			Assert.Contains("buildId=11&donateId=1&", start.Sent("DonateService.getOneUpgrade"));
			// one more gold, then donated
			string gold = Base + "DropPanel/donatePrefab(Clone)/grid/itemPrefab(Clone)[2]/";
			start.host.Click(gold + "btn_plus");
			start.host.Click(Base + "DropPanel/donatePrefab(Clone)/btnDonate");
			start.host.Wait(1f);
			// This matches the whole parameter order of the request, not each field alone.
			Assert.Contains("gold=1&action=DonateService.doDonate&items=&buildId=11&donateId=1&", start.Sent("DonateService.doDonate"));
			Assert.Contains("@_gvg.donate.text.donated130", start.Show(Base + "DropPanel/donatePrefab(Clone)/grid"));
			start.Home();
		}

		const string Castle = Panels + "castleEnterStateView";

		/** The castle siege map, as the link of the secretary's castle message opens it (overlays/castle); the story comes first until it was read. */
		void OpenCastleMap(bool storyRead = true)
		{
			// The default messages answer is read before the overlay replaces it, so finally can
			// put it back.
			string messages = System.IO.File.ReadAllText(System.IO.Path.Combine(start.data, "MessageService.getMsg.json"));
			start.Answer("MessageService.getMsg", start.Overlay("castle", "MessageService.getMsg"));
			// The flag is set before Restart, so Dispose restarts the game even if Restart or the
			// message link throws.
			castleMessage = true;
			try
			{
				// The restart comes after the overlaid answer is in place, so the new game gets
				// the castle message. The default answer goes back in finally, but the running
				// game still holds that message.
				start.Restart();
				(ApplicationFacade.Instance.RetrieveProxy("PlayerPrefsProxy") as PlayerPrefsProxy).CastleStoryRead = storyRead;
				// CastleStoryRead is set after the restart and before the link is followed, so it
				// decides whether the story view opens first.
				start.FollowSecretaryMessage();
			}
			finally
			{
				start.Answer("MessageService.getMsg", messages);
			}
		}

		[Fact]
		public void CastleLinkOpensTheStoryThenTheMapOfTheCastles()
		{
			// With storyRead false the story view opens first, and the castles are only fetched
			// once it closes.
			OpenCastleMap(false);
			Assert.Contains("factionLabel label=\"@_castle.factionname_0", start.Show(Panels + "CastleStoryViewObj"));
			start.host.Click(Panels + "CastleStoryViewObj/closeButton");
			start.host.Wait(1f);
			Assert.NotNull(start.Sent("CastleService.getCastles"));
			string map = start.Show(Panels + "castleWorldMapView");
			Assert.Contains("castle_3", map);
			Assert.Contains("castleTimer label=\"0@_arena.listitem.downcount.day 23:59\"", map);
			start.Home();
		}

		[Fact]
		public void MarchGoesToThePickedCastleAndBackToTheMap()
		{
			OpenCastleMap();
			// The castle is picked on the map first; the side bar's first button then opens the
			// march towards it.
			start.host.Click(Panels + "castleWorldMapView/castleRoot/castle_3");
			start.host.Click(Panels + "toolBarPanel/train/template(Clone)[0]");
			start.host.Wait(1f);
			Assert.Contains("destinationLabel label=\"@_redcliff\"", start.Show(Panels + "castleMarchingView"));
			start.host.Click(Panels + "castleMarchingView/marchButton");
			start.host.Wait(2f);
			// The march goes from castle 2, where the marcher stands, to the picked castle 3.
			Assert.Contains("from=2&to=3&destination=3&", start.Sent("CastleService.move"));
			Assert.True(MainContainer._instance.castleWorldMapView.gameObject.activeSelf);
			start.Home();
		}

		/** The castle the marcher stands at, entered with the map's enter button; the answer is the castle's state. */
		void EnterCastle(string state = null)
		{
			// A null state keeps the enter answer already set, which is the default unless an
			// earlier step changed it.
			if (state != null)
			{
				start.Answer("CastleService.enter", File(state));
			}
			OpenCastleMap();
			start.host.Click(Panels + "toolBarPanel/train/template(Clone)[1]");
			start.host.Wait(1f);
		}

		/** The default castle answer with some fields changed. */
		static string File(string changes)
		{
			// The default enter data is read fresh from the source tree on every call, so each set
			// of changes starts from the unchanged file.
			string json = System.IO.File.ReadAllText(System.IO.Path.Combine(Player.Host.SourceRoot(), "stubs", "GameServer", "data", "CastleService.enter.json"));
			// Changes are "old>new" pairs separated by ';'. For example,
			// "\"status\":2>\"status\":0" turns every "status":2 into "status":0. Because of
			// RemoveEmptyEntries, File("") applies no change and returns the default, which the
			// tests use to restore the answer.
			foreach (string change in changes.Split(';', System.StringSplitOptions.RemoveEmptyEntries))
			{
				string[] parts = change.Split('>');
				json = json.Replace(parts[0], parts[1]);
			}
			return json;
		}

		[Fact]
		public void CastleEnteredShowsItsStateAndWarIsDeclared()
		{
			// The castle entered with its status changed from 2 to 0. The answer must be set
			// before the enter button is clicked.
			EnterCastle("\"status\":2>\"status\":0");
			Assert.Contains("castleId=2&", start.Sent("CastleService.enter"));
			string shown = start.Show(Castle);
			Assert.Contains("guildName label=\"@_castle.view.occupiedby (Lions)\"", shown);
			Assert.Contains("pvpNumLabel label=\"120\"", shown);
			start.host.Send(Castle, "Declare", null);
			start.host.Wait(1f);
			Assert.Contains("castleId=2&", start.Sent("CastleService.declareWar"));
			// The default enter answer goes back so that later tests in the shared fixture see the
			// unchanged castle.
			start.Answer("CastleService.enter", File(""));
			start.Home();
		}

		[Fact]
		public void ConqueredCastleIsClaimed()
		{
			// Two changes: the status becomes 4 and ownGuild becomes 0. With this answer the
			// castle shows its claim view.
			EnterCastle("\"status\":2>\"status\":4;\"ownGuild\":31>\"ownGuild\":0");
			Assert.Contains("claimButton", start.Show(Castle + "/claimView"));
			start.host.Send(Castle, "Claim", null);
			start.host.Wait(1f);
			Assert.Contains("castleId=2&", start.Sent("CastleService.claim"));
			start.Answer("CastleService.enter", File(""));
			start.Home();
		}

		/** A castle of the player's side, out of combat: its defences are upgraded. */
		const string Friendly = "\"status\":2>\"status\":0;\"friendly\":false>\"friendly\":true";

		[Fact]
		public void FriendlyCastleWallIsUpgraded()
		{
			EnterCastle(Friendly);
			// the wall item, as its button message sends it
			MainContainer._instance.castleEnterStateView.SendMessage("DealWall", MainContainer._instance.castleEnterStateView.upgradeCombatView.defenseItems[0].gameObject);
			start.host.Wait(1f);
			Assert.Contains("nextLevelHp label=\"1200\"", start.Show(Castle + "/upgradeInfoView"));
			// the player has the gold, stone and wood: the enhance button is enabled
			Assert.Contains("sprite=button_nest_gree", start.Show(Castle + "/upgradeInfoView/enhanceButton"));
			start.host.Send(Castle + "/upgradeInfoView", "Enhance", null);
			start.host.Wait(1f);
			Assert.Contains("castleId=2&defenseType=1&", start.Sent("CastleService.upgrade"));
			start.Answer("CastleService.enter", File(""));
			start.Home();
		}

		[Fact]
		public void FriendlyCastleTakesThePlayerAsGarrison()
		{
			EnterCastle(Friendly);
			start.host.Send(Castle, "DealGarrison", null);
			start.host.Wait(1f);
			Assert.Contains("buttonText label=\"@_castle.view.garrison\"", start.Show(Castle + "/garrisonInfoView"));
			start.host.Send(Castle + "/garrisonInfoView", "Garrison", null);
			start.host.Wait(1f);
			Assert.Contains("castleId=2&", start.Sent("CastleService.garrison"));
			start.Answer("CastleService.enter", File(""));
			start.Home();
		}

		/** The castle's wall against its guard, at the second difficulty's button, as its button message sends it. */
		void FightWallAtTheSecondDifficulty()
		{
			EnterCastle();
			MainContainer._instance.castleEnterStateView.SendMessage("DealWall", MainContainer._instance.castleEnterStateView.upgradeCombatView.defenseItems[0].gameObject);
			start.host.Wait(1f);
			// The second button ([1]) is the one that sends difficulty=2 in getVSInfo, as the next
			// test asserts.
			MainContainer._instance.castleSelectDifficultView.SendMessage("SelectDifficulty", MainContainer._instance.castleSelectDifficultView.difficultyButtons[1]);
			start.host.Wait(3f);
		}

		[Fact]
		public void CastleWallIsFoughtAtTheChosenDifficulty()
		{
			FightWallAtTheSecondDifficulty();
			Assert.Contains("castleId=2&defenseType=1&difficulty=2&", start.Sent("VSService.getVSInfo"));
			Assert.True(MainContainer._instance.versusAnimPanel.gameObject.activeInHierarchy);
			start.host.Click(Panels + "toolBarPanel/train/template(Clone)[0]");
			start.host.Wait(5f);
			// The wall fight uses castleBattle0; the garrison fight uses castleBattle1 and the
			// boss fight castleBattle2.
			Assert.NotNull(start.Sent("CastleService.castleBattle0"));
			Assert.True(MainContainer._instance.playerFightingPanel.gameObject.activeInHierarchy);
			// the fight left through its result, as the player leaves it (its mode would otherwise stay for the next fight)
			start.host.Wait(10f);
			start.host.Click(Panels + "playerFightingPanel/go_result/resultPrefab(Clone)/go_exit");
			start.host.Wait(1f);
			// the fight's points, then back to the castle
			Assert.Contains("lb_totalMight label=\"25\"", start.Show(Panels + "pvpResultView"));
			start.host.Click(Panels + "toolBarPanel/train/template(Clone)[0]");
			start.host.Wait(1f);
			Assert.True(MainContainer._instance.castleEnterStateView.gameObject.activeInHierarchy);
			start.Home();
		}

		[Fact]
		public void CastleWallFightIsLeftBeforeItStarts()
		{
			FightWallAtTheSecondDifficulty();
			// The request count before the retreat lets the later check accept only a castle enter
			// sent after it.
			int before = start.requests.Count;
			// the versus screen's retreat
			start.host.Click(Panels + "toolBarPanel/train/template(Clone)[2]");
			start.host.Wait(1f);
			Assert.Contains("rivalType=rivalCastleNpc&rivalId=9001&", start.Sent("BIService.battleRetreat"));
			// back to the wall's difficulties, the castle asked again
			Assert.True(start.requests.FindLastIndex(r => r.Contains("action=CastleService.enter&")) >= before);
			Assert.True(MainContainer._instance.castleSelectDifficultView.gameObject.activeInHierarchy);
			start.Home();
		}

		[Fact]
		public void CastleBossChatPopupTalksInTheGuildRoom()
		{
			const string Chat = Panels + "chatPanel";
			EnterCastle();
			start.host.Send(Castle, "DealBoss", null);
			start.host.Wait(1f);
			// The test plays an ally in the guild room over a raw socket to the host's chat port.
			// It joins the room before the pop-up opens, so the player's line reaches it.
			using (System.Net.Sockets.TcpClient ally = new System.Net.Sockets.TcpClient("localhost", start.host.chat.Port))
			{
				System.IO.StreamWriter writer = new System.IO.StreamWriter(ally.GetStream());
				writer.AutoFlush = true;
				System.IO.StreamReader reader = new System.IO.StreamReader(ally.GetStream());
				// After this timeout ReadLine throws instead of blocking, so a line that is never
				// sent fails the test within five seconds.
				ally.ReceiveTimeout = 5000;
				writer.WriteLine("{\"type\":\"chat_join\",\"data\":{\"room\":\"1:alliance_7\",\"player_id\":\"1002\"}}");
				start.host.Send(Panels + "castleBossView", "OnGuildChat", null);
				start.host.Wait(1f);
				Assert.NotNull(start.Sent("GuildService.getGuild"));
				// a line typed in the pop-up and sent
				start.host.Input(Chat + "/input", "hold the gate");
				start.host.Click(Chat + "/btn_send");
				string line = reader.ReadLine();
				Assert.Contains("\"room\":\"1:alliance_7\"", line);
				Assert.Contains("hold the gate", line);
				writer.WriteLine("{\"type\":\"chat_message\",\"data\":{\"room\":\"1:alliance_7\",\"message\":\"on my way\",\"player_id\":\"1002\",\"sender_name\":\"Ally\",\"sender_level\":3,\"time\":1765411200}}");
				string shown = start.Show(Chat);
				// The loop polls at most 40 times, each with a 25 ms real sleep and 0.3 s of game
				// time, until the ally's line shows. If the line never shows, the assertions below
				// fail.
				for (int i = 0; i < 40 && !shown.Contains("on my way"); i++)
				{
					System.Threading.Thread.Sleep(25);
					start.host.Wait(0.3f);
					shown = start.Show(Chat);
				}
				Assert.Contains("Label label=\"Player : hold the gate\"", shown);
				Assert.Contains("Label label=\"Ally : on my way\"", shown);
			}
			start.Home();
		}

		[Fact]
		public void CastleBossIsViewedAndFought()
		{
			EnterCastle();
			start.host.Send(Castle, "DealBoss", null);
			start.host.Wait(1f);
			Assert.Contains("castleId=2&", start.Sent("CastleService.viewBoss"));
			Assert.Contains("sumBlood_percents label=\"60%\"", start.Show(Panels + "castleBossView"));
			start.host.Click(Panels + "castleBossView/childBoss0");
			// the boss as the fight leaves it, viewed again after the result
			string view = start.Overlay(null, "CastleService.viewBoss");
			start.Answer("CastleService.viewBoss", view.Replace("\"HP\":3000", "\"HP\":2500"));
			start.host.Wait(15f);
			// The default is restored only after the wait, because the view is fetched again after
			// the result within those 15 seconds.
			start.Answer("CastleService.viewBoss", view);
			Assert.Contains("castleId=2&difficulty=1&continue=0&", start.Sent("CastleService.castleBattle2"));
			Assert.Contains("sumBlood_percents label=\"50%\"", start.Show(Panels + "castleBossView"));
			start.Home();
		}

		[Fact]
		public void CastleRankingListsThePlayers()
		{
			OpenCastleMap();
			// The ranking dialog must be absent before the button is clicked, so the next check
			// proves the click is what opened it.
			Assert.DoesNotContain("rankingDialog", start.Show(Panels + "castleWorldMapView"));
			start.host.Click(Panels + "castleWorldMapView/rankButton");
			start.host.Wait(1f);
			Assert.NotNull(start.Sent("CastleService.getRankList"));
			Assert.Contains("l_name label=\"Aria\"", start.Show(Panels + "castleWorldMapView/rankingDialog"));
			start.Home();
		}

		/** The marching screen towards castle 3, from the map. */
		void OpenMarching()
		{
			OpenCastleMap();
			start.host.Click(Panels + "castleWorldMapView/castleRoot/castle_3");
			start.host.Click(Panels + "toolBarPanel/train/template(Clone)[0]");
			start.host.Wait(1f);
		}

		[Fact]
		public void MinimapChangesTheMarchDestination()
		{
			OpenMarching();
			start.host.Click(Panels + "castleMarchingView/minimapButton");
			start.host.Wait(1f);
			Assert.NotNull(start.Sent("CastleService.getCastleStatus"));
			string minimap = Panels + "castleMarchingView/minimap/";
			Assert.Contains("itemPrefab(Clone)", start.Show(minimap + "grid"));
			// the second castle touched
			start.host.Click(minimap + "grid/itemPrefab(Clone)[1]");
			// the touched castle alone shows its highlight
			string grid = start.Show(minimap + "grid");
			// IndexOf equals LastIndexOf only when there is at most one highlight. The next check
			// then proves one exists and that it comes after the first castle's label.
			Assert.Equal(grid.IndexOf("highBG"), grid.LastIndexOf("highBG"));
			Assert.True(grid.IndexOf("highBG") > grid.IndexOf("@_redcliff"));
			start.host.Click(minimap + "okBtn");
			// the screen's mask covers it for the fade's time
			Assert.Contains("ScreenMask", start.Show("MainContainer"));
			start.host.Wait(1.5f);
			Assert.DoesNotContain("ScreenMask", start.Show("MainContainer"));
			Assert.Contains("from=2&to=3&destination=3&", start.Sent("CastleService.saveDest"));
			Assert.Contains("destinationLabel label=\"@_redcliff\"", start.Show(Panels + "castleMarchingView"));
			start.Home();
		}

		/// <summary>
		/// A move answer with moveSucc true and an encounter object, which sends the march to the
		/// versus screen instead of arriving.
		/// </summary>
		const string Encounter = "{\"success\":true,\"action\":\"CastleService.move\",\"baseStatus\":0,\"moveSucc\":true,\"userCastle\":{\"from\":\"2\",\"to\":\"3\",\"destination\":\"3\",\"step\":1,\"totalSteps\":2,\"totalMovedSteps\":1,\"totalStepsToDest\":2,\"moveType\":1,\"subEvent\":\"\"},"
			+ "\"encounter\":{\"name\":\"Player\",\"newSelf\":[{\"uid\":\"1001\",\"name\":\"Party\",\"totalCost\":5,\"hero\":{\"id\":1,\"baseId\":61,\"imgID\":61,\"ATK\":100,\"HP\":300,\"speed\":5}}],"
			+ "\"rivalCastle\":{\"uid\":\"3005\",\"name\":\"Raider\",\"totalCost\":5,\"hero\":{\"id\":2,\"baseId\":22,\"imgID\":22,\"ATK\":90,\"HP\":250,\"speed\":4}}}}";

		[Fact]
		public void EnemyMetOnTheMarchIsFoughtOrFled()
		{
			start.Answer("CastleService.move", Encounter);
			OpenMarching();
			start.host.Click(Panels + "castleMarchingView/marchButton");
			start.host.Wait(3f);
			Assert.True(MainContainer._instance.versusAnimPanel.gameObject.activeInHierarchy);
			// On the versus screen the third side-bar button ([2]) retreats and the first ([0])
			// fights. This test does both, one after the other.
			start.host.Click(Panels + "toolBarPanel/train/template(Clone)[2]");
			start.host.Wait(1f);
			Assert.NotNull(start.Sent("CastleService.encounterRetreat"));
			start.host.Click(Panels + "castleMarchingView/marchButton");
			start.host.Wait(3f);
			start.host.Click(Panels + "toolBarPanel/train/template(Clone)[0]");
			start.host.Wait(3f);
			Assert.Contains("deckId=", start.Sent("CastleService.encounterBattle"));
			Assert.True(MainContainer._instance.playerFightingPanel.gameObject.activeInHierarchy);
			// the fight left through its result, as the player leaves it (its mode would otherwise stay for the next fight)
			start.host.Wait(10f);
			start.host.Click(Panels + "playerFightingPanel/go_result/resultPrefab(Clone)/go_exit");
			start.host.Wait(1f);
			// The default move answer is restored from its data file for later tests.
			start.Answer("CastleService.move", System.IO.File.ReadAllText(System.IO.Path.Combine(Player.Host.SourceRoot(), "stubs", "GameServer", "data", "CastleService.move.json")));
			start.Home();
		}

		[Fact]
		public void CastleGarrisonIsFought()
		{
			EnterCastle();
			start.host.Send(Castle, "DealGarrison", null);
			start.host.Wait(3f);
			// The garrison fight is asked for with defenseType 5 and an empty difficulty, unlike
			// the wall's 1 and 2.
			Assert.Contains("castleId=2&defenseType=5&difficulty=&", start.Sent("VSService.getVSInfo"));
			start.host.Click(Panels + "toolBarPanel/train/template(Clone)[0]");
			start.host.Wait(3f);
			Assert.Contains("castleId=2&rivalUid=3003&", start.Sent("CastleService.castleBattle1"));
			// the fight left through its result, as the player leaves it (its mode would otherwise stay for the next fight)
			start.host.Wait(10f);
			start.host.Click(Panels + "playerFightingPanel/go_result/resultPrefab(Clone)/go_exit");
			start.host.Wait(1f);
			start.Home();
		}

		const string Ground = Panels + "GVGBattleGround(Clone)/";

		/** The battleground, as the guild main screen's war tab opens it. */
		void OpenBattleground()
		{
			start.Home();
			// The argument 1 is the value that appears as CompletedData=1 in the war base request.
			Gvg.GetBattleGroundData(1);
			start.host.Wait(1f);
		}

		[Fact]
		public void BattlegroundShowsBothGuildsScoresAndPoints()
		{
			OpenBattleground();
			Assert.Contains("CompletedData=1&", start.Sent("GuildBaseService.getWarGuildBaseInfo"));
			string shown = start.Show(Panels + "GVGBattleGround(Clone)");
			Assert.Contains("guildName1 label=\"Wolves\"", shown);
			Assert.Contains("guildScore0 label=\"120\"", shown);
			Assert.Contains("actionValue label=\"5/10\"", shown);
			Assert.Contains("lpValue label=\"80/100\"", shown);
			start.Home();
		}

		/** The enemy's second building, clicked: its drop-down of attackers and defenders. */
		void OpenEnemyBuilding()
		{
			OpenBattleground();
			start.host.Click(Ground + "EnemySide/BuildingsRoot/BuildingPrefab(Clone)[1]");
			start.host.Wait(1f);
		}

		[Fact]
		public void EnemyBuildingDefenderIsFought()
		{
			OpenEnemyBuilding();
			Assert.Contains("buildId=11&status=1&", start.Sent("GuildBaseService.getWarBuildInfo"));
			string info = Ground + "DropPanel/mGvGBuildingInfoPrefab(Clone)/";
			Assert.Contains("buildingLifepointValue label=\"400/500\"", start.Show(info + "buildingLifepointValue"));
			// the attackers' tab and the defenders', each again after the other, a touch each
			start.host.Click(info + "togAttack");
			start.host.Click(info + "togDefend");
			start.host.Click(info + "togAttack");
			Assert.DoesNotContain("defendListRoot", start.Show(info.TrimEnd('/')));
			start.host.Click(info + "togDefend");
			Assert.DoesNotContain("attackListRoot", start.Show(info.TrimEnd('/')));
			start.host.Click(info + "defendListRoot/itemPrefab(Clone)/texIcon");
			start.host.Wait(3f);
			Assert.Contains("rival=3002&", start.Sent("GVGService.getVSInfo"));
			start.host.Click(Panels + "toolBarPanel/train/template(Clone)[0]");
			start.host.Wait(3f);
			Assert.Contains("rival=3002&deckId=", start.Sent("GVGService.battle"));
			Assert.True(MainContainer._instance.playerFightingPanel.gameObject.activeInHierarchy);
			// the fight over, its result: damage and the guilds' scores
			start.host.Wait(10f);
			start.host.Click(Panels + "playerFightingPanel/go_result/resultPrefab(Clone)/go_exit");
			start.host.Wait(1f);
			string result = start.Show(Panels + "GVGAttackResultViewObj");
			Assert.Contains("damageDealt label=\"250\"", result);
			Assert.Contains("guildScore label=\"130\"", result);
			start.Home();
		}

		[Fact]
		public void EnemyBuildingWithoutDefendersIsAttacked()
		{
			// The war building answer with lifePoint 90 changed to 0. The default is read again
			// and restored before the test ends.
			start.Answer("GuildBaseService.getWarBuildInfo", System.IO.File.ReadAllText(System.IO.Path.Combine(Player.Host.SourceRoot(), "stubs", "GameServer", "data", "GuildBaseService.getWarBuildInfo.json")).Replace("\"lifePoint\":90", "\"lifePoint\":0"));
			OpenEnemyBuilding();
			start.host.Click(Ground + "DropPanel/mGvGBuildingInfoPrefab(Clone)/btnAttackBuilding");
			start.host.Wait(3f);
			Assert.Contains("rivalBuildId=11&", start.Sent("GVGService.battleBuild"));
			start.Answer("GuildBaseService.getWarBuildInfo", System.IO.File.ReadAllText(System.IO.Path.Combine(Player.Host.SourceRoot(), "stubs", "GameServer", "data", "GuildBaseService.getWarBuildInfo.json")));
			start.Home();
		}

		[Fact]
		public void BattlegroundPotionHealsAfterTheConfirmation()
		{
			OpenBattleground();
			// The message opens the confirmation. Only its OK sends useHealthPack, after which the
			// points go from 80/100 to 100/100.
			start.host.Send(Ground + "TopBar", "OnClickLPProgress", null);
			start.host.Click(Panels + "confirmDialogPanel/buttonOk");
			start.host.Wait(1f);
			Assert.NotNull(start.Sent("GVGService.useHealthPack"));
			Assert.Contains("lpValue label=\"100/100\"", start.Show(Ground + "TopBar"));
			start.Home();
		}

		[Fact]
		public void BattlegroundReportShowsTheMvps()
		{
			OpenBattleground();
			// the side bar's MVP button
			ApplicationFacade.Instance.SendNotification("sideBarClick", "notification_gvg_mvp");
			start.host.Wait(1f);
			Assert.Contains("mid=1&", start.Sent("GuildService.getGVGResult"));
			string report = start.Show(Panels + "GVGBattleResultViewObj");
			Assert.Contains("rightGuildName label=\"Wolves\"", report);
			Assert.Contains("Name label=\"Aria\"", report);
			start.Home();
		}

		/** The guild main page's enter button in a guild war period (3: preparing, 5: the battle), as overlays/gvg_prepare and gvg_battle answer. */
		void EnterGuildWar(string overlay)
		{
			start.Home();
			// The overlay only serves the guild fetch made when the guild screen opens from the
			// sixth tool-bar button. The default goes back before the enter button is used.
			start.Answer("GuildService.getGuild", start.Overlay(overlay, "GuildService.getGuild"));
			start.host.Click(Panels + "toolBarPanel/train/template(Clone)[5]");
			start.host.Wait(1f);
			start.Answer("GuildService.getGuild", start.Overlay(null, "GuildService.getGuild"));
			start.host.Send(Panels + "guildMainView/mainPageView", "OnButtonEnterClick", null);
			start.host.Wait(1f);
		}

		[Fact]
		public void OwnStrongholdsListAndTheirDefendersAreRemoved()
		{
			EnterGuildWar("gvg_prepare");
			Assert.NotNull(start.Sent("GVGService.getMyBuildingInfo"));
			Assert.Contains("nameLabel label=\"gvg.stronghold.tower 1\"", start.Show(Panels + "buildingOwnViewObj/grid"));
			start.host.Click(Panels + "buildingOwnViewObj/defendersButton");
			start.host.Wait(1f);
			Assert.NotNull(start.Sent("GVGService.getMyAllMember"));
			Assert.Contains("nameLabel label=\"Aria gvg.stronghold.keep\"", start.Show(Panels + "buildingEditViewObj/grid"));
			// A defender row's name carries the member uid and the building id, which come back as
			// memUid=2002 and buildingId=201.
			start.host.Click(Panels + "buildingEditViewObj/grid/defender_2002_201/button");
			start.host.Wait(1f);
			Assert.Contains("buildingId=201&memUid=2002&", start.Sent("GVGService.delMyMember"));
			start.Home();
		}

		[Fact]
		public void StrongholdDefencePartyShowsTheDeployedCardsAndSavesAChange()
		{
			EnterGuildWar("gvg_prepare");
			start.host.Click(Panels + "buildingOwnViewObj/grid/building_201/button");
			start.host.Wait(1f);
			Assert.Contains("buildingId=201&", start.Sent("GVGService.getMyDeployedParty"));
			Assert.Contains("totalHP label=\"121\"", start.Show(Panels + "deckManagerPanel/tops15"));
			Assert.Contains("lb_name label=\"Fire Knight\"", start.Show(Panels + "deckManagerPanel/deckTable"));
			// a card dragged into the squad's empty slot in the deck editor, back to the deck manager
			start.host.Click(Panels + "deckManagerPanel/squadList/template(Clone)[0]/editBtn");
			start.host.Wait(2f);
			// OnAniEnd is sent by hand to end the editor's opening animation before the drag, and
			// again after leaving the editor.
			start.host.Send(Panels + "newDeckEditPanelView", "OnAniEnd", null);
			start.host.Drag(Panels + "newDeckEditPanelView/cardPage/dragPage/New Game Object/itemPrefab(Clone)", Panels + "newDeckEditPanelView/detectionAreaCollider");
			start.host.Click(Panels + "toolBarPanel/train/template(Clone)[0]");
			start.host.Wait(1f);
			start.host.Send(Panels + "newDeckEditPanelView", "OnAniEnd", null);
			start.host.Wait(1f);
			Assert.Contains("totalATK label=\"120\"", start.Show(Panels + "deckManagerPanel/tops15"));
			// the guild war top bar's button saves the party
			start.host.Send(Panels + "deckManagerPanel/tops15", "HandleBackHome", null);
			start.host.Wait(1f);
			// deckInfoStr is percent-encoded [101,102,0,0], four slots of which the last two are
			// empty.
			Assert.Contains("buildingId=201&deckInfoStr=%5B101%2C102%2C0%2C0%5D&", start.Sent("GVGService.deployBuildingParty"));
			Assert.True(MainContainer._instance.homePanel.gameObject.activeSelf);
		}

		[Fact]
		public void EnemyStrongholdIsPickedExploredAndItsGuardFoughtForTheReward()
		{
			// The guard's getVSInfo is answered with the gvg_battle overlay until it has been
			// asserted, then with the default again.
			start.Answer("GVGService.getVSInfo", start.Overlay("gvg_battle", "GVGService.getVSInfo"));
			EnterGuildWar("gvg_battle");
			Assert.NotNull(start.Sent("GVGService.getTarBuildingInfo"));
			start.host.Click(Panels + "buildingOppViewObj/defenceButton");
			start.host.Wait(1f);
			Assert.NotNull(start.Sent("GVGService.getSelfDefenceInfo"));
			Assert.Contains("building_202", start.Show(Panels + "buildingOppViewObj/defenceGrid"));
			start.host.Click(Panels + "buildingOppViewObj/grid/building_301/button");
			start.host.Wait(1f);
			Assert.Contains("tarBuilding=301&", start.Sent("GVGService.enterBuilding"));
			Assert.Contains("matrialNum label=\"5\"", start.Show(Panels + "gvgQuestingViewObj"));
			// the side bar's walk
			start.host.Click(Panels + "toolBarPanel/train/template(Clone)[0]");
			start.host.Wait(3f);
			// The move request must carry ignoreRetry=true before its action name.
			Assert.Contains("tarBuilding=301&ignoreRetry=true&action=GVGService.move", start.Sent("GVGService.move"));
			// the walk's and the drop's animations end: the guard appears
			start.host.Send(Panels + "gvgQuestingViewObj", "OnAniBgEnd", null);
			start.host.Wait(1f);
			start.host.Send(Panels + "gvgQuestingViewObj", "OnDropItemAnimEnd", null);
			start.host.Wait(5f);
			Assert.Contains("buildingId=301&", start.Sent("GVGService.getVSInfo"));
			start.Answer("GVGService.getVSInfo", start.Overlay(null, "GVGService.getVSInfo"));
			start.host.Click(Panels + "toolBarPanel/train/template(Clone)[0]");
			start.host.Wait(5f);
			// This matches the endpoint path too, so the battle must go to api/gvg/battle.php with
			// the building id first.
			Assert.Contains("api/gvg/battle.php action=GVGService.battle&buildingId=301&deckId=", start.Sent("GVGService.battle"));
			start.host.Wait(10f);
			start.host.Click(Panels + "playerFightingPanel/go_result/resultPrefab(Clone)/go_exit");
			start.host.Wait(1f);
			Assert.Contains("mScore label=\"20\"", start.Show(Panels + "gvgBattleResultViewNewObj/mItemsRoot"));
			// the side bar's OK: back to the stronghold
			start.host.Click(Panels + "toolBarPanel/train/template(Clone)[0]");
			start.host.Wait(1f);
			Assert.True(MainContainer._instance.gvgQuestingViewObj.gameObject.activeInHierarchy);
			start.Home();
		}

		[Fact]
		public void BuildingMembersAreListedAndOneIsAssigned()
		{
			OpenBaseBuilding();
			start.host.Click(Base + "InforBtn");
			start.host.Wait(1f);
			Assert.Contains("buildId=11&", start.Sent("GuildBaseService.getBuildInfo"));
			string info = Base + "DropPanel/buildingInfoPrefab(Clone)/";
			Assert.Contains("buildingDefendValue label=\"2\"", start.Show(info + "buildingDefendValue"));
			start.host.Click(info + "btnEditMembers");
			start.host.Wait(1f);
			Assert.Contains("index=11&slotType=1&", start.Sent("GuildBaseService.getGuildMembers"));
			Assert.Contains("label=\"Bran  Lv.9\"", start.Show(Base + "DropPanel/editMembersPrefab(Clone)/grid"));
			// The third row ([2]) is the member sent as playerId=2004 into slot type 1 of building
			// 11.
			start.host.Click(Base + "DropPanel/editMembersPrefab(Clone)/grid/rowPrefab(Clone)[2]");
			start.host.Wait(1f);
			Assert.Contains("index=11&playerId=2004&slotType=1&", start.Sent("GuildBaseService.playerIntoBuild"));
			start.Home();
		}

		[Fact]
		public void LeaderSwapsTwoBuildingsAndSavesTheBase()
		{
			start.Home();
			Gvg.EnterGvGBase();
			start.host.Wait(1f);
			string side = Panels + "toolBarPanel/train/template(Clone)";
			// The first side button starts moving buildings, two clicks swap the first two
			// buildings, and the second side button saves.
			start.host.Click(side + "[0]");
			start.host.Click(Base + "buildingRoot/buildingPrefab(Clone)[0]");
			start.host.Click(Base + "buildingRoot/buildingPrefab(Clone)[1]");
			start.host.Click(side + "[1]");
			start.host.Wait(1f);
			// each moved building as index:x:y
			Assert.Contains("baseInfo=11%3A3%3A0%2C13%3A1%3A0%2C&", start.Sent("GuildBaseService.saveBase"));
			start.Home();
		}

		[Fact]
		public void BaseHelpShowsTheBasePages()
		{
			start.Home();
			Gvg.EnterGvGBase();
			start.host.Wait(1f);
			start.host.Click(Panels + "toolBarPanel/train/template(Clone)[3]");
			string help = start.Show(Panels + "towerMapHelpView");
			Assert.Contains("title label=\"Guild Base\"", help);
			Assert.Contains("currPage label=\"1 / 2\"", help);
			// onClose must hide the help view at once, since no wait follows it.
			start.host.Send(Panels + "towerMapHelpView", "onClose", null);
			Assert.False(MainContainer._instance.towerMapHelpView.gameObject.activeSelf);
			start.Home();
		}
	}
}
