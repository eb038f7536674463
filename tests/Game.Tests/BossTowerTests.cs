/*
 * Drives the running game client through the shared start fixture to check the boss, world boss,
 * tower and dragon nest screens end to end, and calls the two tower path finders directly. Each UI
 * test moves through the screens with start.host (Send, Click, Key, Wait), reads the shown object
 * tree with start.Show, and checks outgoing requests with start.Sent or start.Requests. Server
 * answers come from stub JSON files, and some tests swap in an edited answer with start.Answer and
 * put the original back. The constructor and Dispose run around every test, and most tests end
 * with start.Home() because the same client is reused by the next test.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using NewBossTower;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// xUnit gives every class in the "Start" collection one shared StartFixture and runs those
	/// classes' tests one at a time, never in parallel.
	/// </summary>
	[Collection("Start")]
	public class BossTowerTests : System.IDisposable
	{
		/// <summary>
		/// Shared with the collection's other tests, so answers, open panels and items changed here
		/// carry over unless a test resets them.
		/// </summary>
		readonly StartFixture start;

		/// <summary>
		/// xUnit creates a new instance for each test, so this runs before every test.
		/// </summary>
		public BossTowerTests(StartFixture start)
		{
			this.start = start;
			// Forgets errors recorded during earlier tests, so each test starts with none.
			start.errors.seen.Clear();
			// the default versus answer, a boss's
			start.Answer("VSService.getVSInfo", System.IO.File.ReadAllText(System.IO.Path.Combine(Player.Host.SourceRoot(), "stubs", "GameServer", "data", "VSService.getVSInfo.json")));
		}

		/** A request that found no answer in the data fails the test. */
		public void Dispose()
		{
			// xUnit calls Dispose after each test, so this check covers only that test's requests.
			start.CheckAnswers();
		}

		/// <summary>
		/// Every panel path below is built on this prefix.
		/// </summary>
		const string Panels = "MainContainer/RootPanel/";

		[Fact]
		public void HomeBossAlertListsTheBossesAndItsFightEndsOnTheResult()
		{
			start.Home();
			// Send calls the named handler on the object at the path directly, with no click.
			start.host.Send(Panels + "homePanel", "OnBossClick", null);
			start.host.Wait(1f);
			// The boss list comes from the stub answers, whose boss shows level 10.
			Assert.Contains("bossLv label=\"10\"", start.Show(Panels + "bossListPanel"));
			start.host.Click(Panels + "bossListPanel/bossListItemPrefab(Clone)/btn_battle");
			start.host.Wait(3f);
			// the list's items are copies of a prefab: one touch asks once
			Assert.Contains("boss=501&source=bossList", Assert.Single(start.Requests, r => r.Contains("action=VSService.getVSInfo&")));
			Assert.True(MainContainer._instance.versusAnimPanel.gameObject.activeInHierarchy);
			// While the versus animation panel is up, the first toolbar button starts the fight.
			start.host.Click(Panels + "toolBarPanel/train/template(Clone)[0]");
			// Allows the whole fight to play out before the result is read.
			start.host.Wait(12f);
			// The battle request carries the boss id 501 as its battleId.
			Assert.Contains("battleId=501&finder=1001", start.Sent("PVEService.battle"));
			Assert.Contains("go_victory", start.Show(Panels + "bossFightingPanel/go_result"));
			// watched again, then left for the result screen
			start.host.Click(Panels + "bossFightingPanel/go_result/resultPrefab(Clone)/go_replay");
			start.host.Wait(12f);
			start.host.Click(Panels + "bossFightingPanel/go_result/resultPrefab(Clone)/go_exit");
			start.host.Wait(1f);
			Assert.True(MainContainer._instance.pvEResultPanel.gameObject.activeInHierarchy);
			// Goes home so the next test on the shared client starts from there.
			start.Home();
		}

		[Fact]
		public void TapBonusBattleSubmitsItsPointsAndTheResultShowsTheBonus()
		{
			// The stub battle answer is read from the source tree, so it can be edited and
			// restored.
			string battle = File.ReadAllText(Path.Combine(Player.Host.SourceRoot(), "stubs", "GameServer", "data", "PVEService.battle.json"));
			// Inserts "showClick":true after the action key. If the stub text ever differs from
			// this exact string, Replace changes nothing and the tap bonus never shows.
			start.Answer("PVEService.battle", battle.Replace("\"action\":\"PVEService.battle\"", "\"action\":\"PVEService.battle\",\"showClick\":true"));
			start.Home();
			start.host.Send(Panels + "homePanel", "OnBossClick", null);
			start.host.Wait(1f);
			start.host.Click(Panels + "bossListPanel/bossListItemPrefab(Clone)/btn_battle");
			start.host.Wait(3f);
			start.host.Click(Panels + "toolBarPanel/train/template(Clone)[0]");
			start.host.Wait(12f);
			start.host.Click(Panels + "bossFightingPanel/go_result/resultPrefab(Clone)/go_exit");
			start.host.Wait(1f);
			// Restores the plain answer before the asserts, so a failing assert doesn't leave the
			// edited answer for later tests.
			start.Answer("PVEService.battle", battle);
			// No taps were made during the fight, so the submitted count is 0.
			Assert.Contains("battleId=501&count=0&", start.Sent("PVEService.submitPoints"));
			// The result description key is shown with its two format arguments.
			Assert.Contains("newcombat.result.desc (0, 5)", start.Show(Panels + "pvEResultPanel/resultItemRoot"));
			start.Home();
		}

		/** From home: the quest map's world boss event map. */
		void OpenWorldBossMap()
		{
			// Index [3] selects the fourth map item, which in the stub data is the world boss
			// event map.
			start.Home();
			start.host.Click(Panels + "toolBarPanel/train/template(Clone)[0]");
			start.host.Wait(1f);
			start.host.Click(Panels + "questPanel/mapGrid/mapItemPrefab(Clone)[3]");
			start.host.Wait(1f);
		}

		/** The world boss event map's world boss button. */
		void OpenWorldBoss()
		{
			// Builds on OpenWorldBossMap, so it starts from home as well.
			OpenWorldBossMap();
			start.host.Click(Panels + "questPanel/worldBossButton");
			start.host.Wait(1f);
		}

		/// <summary>
		/// Every world boss panel path below is built on this prefix.
		/// </summary>
		const string WorldBoss = Panels + "worldBossPanel/";

		[Fact]
		public void BackFromTheWorldBossTheEventMapShowsItsAreasAgain()
		{
			OpenWorldBoss();
			// Escape backs out of the world boss panel to the event map.
			start.host.Key("Escape");
			start.host.Wait(2f);
			Assert.Contains("areaListItemPrefab(Clone)", start.Show(Panels + "questPanel/areaList"));
		}

		[Fact]
		public void WorldBossMapOfTheQuestMapOpensTheFoundBossesAndTheirFight()
		{
			OpenWorldBoss();
			// Both requests carry the event map's id, 7.
			Assert.Contains("id=7&", start.Sent("WorldBossService.getAreas"));
			Assert.Contains("eventId=7&", start.Sent("WorldBossService.getWorldBoss"));
			Assert.Contains("labelTicket label=\"2\"", start.Show(Panels + "worldBossPanel"));
			// The found boss's code, 4567, is shown wrapped in a colour tag.
			Assert.Contains("[FFFFFF]4567[-]", start.Show(WorldBoss + "tables0/grid/itemPrefab(Clone)/labelCode"));
			// The handler is called by name on the first listed boss rather than clicked.
			start.host.Send(WorldBoss + "tables0/grid/itemPrefab(Clone)", "OnClickBattle", null);
			start.host.Wait(3f);
			// The world boss fight asks for versus info for boss 701 with the world_boss source.
			Assert.Contains("boss=701&source=world_boss", start.Sent("VSService.getVSInfo"));
			start.host.Click(Panels + "toolBarPanel/train/template(Clone)[0]");
			start.host.Wait(12f);
			// Only checks that a battle request was sent at all.
			Assert.NotNull(start.Sent("WorldBossService.battle"));
			Assert.Contains("go_victory", start.Show(Panels + "bossFightingPanel/go_result"));
			start.Home();
		}

		[Fact]
		public void WorldBossReleaseSendsTheCheckedAudience()
		{
			OpenWorldBoss();
			// The item's OnClickRelease opens the release view. The view's own OnClickRelease
			// below sends the request.
			start.host.Send(WorldBoss + "tables0/grid/itemPrefab(Clone)", "OnClickRelease", null);
			// Checks only the world box, so the request says guild=0 and world=1.
			start.host.Click(WorldBoss + "releaseView/checkboxWorld");
			start.host.Send(WorldBoss + "releaseView", "OnClickRelease", null);
			start.host.Wait(1f);
			Assert.Contains("battleId=701&guild=0&world=1", start.Sent("WorldBossService.release"));
			// Sending the release closes the release view.
			Assert.False(MainContainer._instance.worldBossPanel.releaseView.gameObject.activeSelf);
			start.Home();
		}

		[Fact]
		public void WorldBossSearchFindsTheBossOfTheTypedPassword()
		{
			OpenWorldBoss();
			// On the world boss panel, toolbar button [3] opens the search view.
			start.host.Click(Panels + "toolBarPanel/train/template(Clone)[3]");
			string keys = WorldBoss + "searchView/numberKeyboardRoot/numberKeyboardPrefab(Clone)/";
			// Types 1, 2 and 3 on the number keyboard and confirms, so 123 is sent as the
			// password.
			foreach (string key in new[] { "objNums1", "objNums2", "objNums3", "objConfirm" })
			{
				start.host.Click(keys + key);
			}
			start.host.Wait(1f);
			Assert.Contains("password=123&", start.Sent("WorldBossService.search"));
			Assert.Contains("[FFFFFF]123[-]", start.Show(WorldBoss + "searchView/worldBossItem/labelCode"));
			start.Home();
		}

		[Fact]
		public void WorldBossRewardsAreClaimedOneOrAll()
		{
			OpenWorldBoss();
			// Toolbar button [0] here opens the rewards table, tables5.
			start.host.Click(Panels + "toolBarPanel/train/template(Clone)[0]");
			start.host.Wait(1f);
			string item = WorldBoss + "tables5/grid/itemPrefab(Clone)";
			// The closing quote in the expected text makes sure the label is exactly the claim key
			// and not the claimed one.
			Assert.Contains("@_dailyquest.main.claim\"", start.Show(item + "/labelClaim"));
			start.host.Send(item, "OnClickReward", null);
			start.host.Wait(1f);
			Assert.Contains("battleId=701&", start.Sent("WorldBossService.claimReward"));
			Assert.Contains("@_dailyquest.main.claimed", start.Show(item + "/labelClaim"));
			Assert.True(MainContainer._instance.worldBossPanel.rewardView.gameObject.activeSelf);
			// The handler name is matched exactly as the panel spells it.
			start.host.Send(Panels + "worldBossPanel", "OnCliamAllRewards", null);
			start.host.Wait(1f);
			Assert.NotNull(start.Sent("WorldBossService.claimAllRewards"));
			// The reward view is hidden by hand so it isn't left open for the next test.
			MainContainer._instance.worldBossPanel.rewardView.gameObject.SetActive(false);
			start.Home();
		}

		[Fact]
		public void WorldBossLogsShowABossBattleLog()
		{
			OpenWorldBoss();
			// Toolbar button [1] opens the logs, and tables4 lists them.
			start.host.Click(Panels + "toolBarPanel/train/template(Clone)[1]");
			start.host.Wait(1f);
			Assert.NotNull(start.Sent("WorldBossService.getLogs"));
			start.host.Send(WorldBoss + "tables4/grid/itemPrefab(Clone)", "OnClickLog", null);
			start.host.Wait(1f);
			Assert.Contains("battleId=701&", start.Sent("WorldBossService.getLog"));
			Assert.Contains("@_worldboss.information.mvpFriend", start.Show(WorldBoss + "logView"));
			// The log view is hidden by hand for the same reason as the reward view.
			MainContainer._instance.worldBossPanel.logView.gameObject.SetActive(false);
			start.Home();
		}

		[Fact]
		public void WorldBossEventMapAreaEntersItsQuesting()
		{
			OpenWorldBossMap();
			start.host.Click(Panels + "questPanel/areaList/areaListItemPrefab(Clone)");
			start.host.Wait(1f);
			// Also checks that the area id 7_1 comes first in the query, directly before the
			// action.
			Assert.Contains("id=7_1&action=WorldBossService.enter", start.Sent("WorldBossService.enter"));
			Assert.Contains("questName label=\"Dragon Plain\"", start.Show(Panels + "questingPanel"));
			start.Home();
		}

		[Fact]
		public void WorldBossEventMapWalkShowsTheStepsGains()
		{
			OpenWorldBossMap();
			start.host.Click(Panels + "questPanel/areaList/areaListItemPrefab(Clone)");
			start.host.Wait(1f);
			// Inside the questing panel, toolbar button [0] takes a step.
			start.host.Click(Panels + "toolBarPanel/train/template(Clone)[0]");
			start.host.Wait(1f);
			Assert.Contains("id=7_1&", start.Sent("WorldBossService.move"));
			// Ends the background animation by calling its handler, rather than waiting for it.
			start.host.Send(Panels + "questingPanel", "OnAniBgEnd", null);
			string shown = start.Show(Panels + "questingPanel");
			// The step's gain (+8) and the area progress (40%) come from the move answer.
			Assert.Contains("itemCount1 label=\"+8\"", shown);
			Assert.Contains("progress label=\"40%\"", shown);
			// Ends the drop animation the same way, then waits for the panel to settle.
			start.host.Send(Panels + "questingPanel", "OnDropItemAnimEnd", null);
			start.host.Wait(4f);
			start.Home();
		}

		[Fact]
		public void WorldBossAbyssBossIsChallengedWithItsTicket()
		{
			OpenWorldBoss();
			// Toolbar button [2] opens the abyss table, tables6.
			start.host.Click(Panels + "toolBarPanel/train/template(Clone)[2]");
			start.host.Wait(1f);
			string item = WorldBoss + "tables6/grid/itemPrefab(Clone)";
			// The remaining tries show as 2/3 on the abyss boss's item.
			Assert.Contains("labelTimes label=\"@_dragonnest.window.06:2/3\"", start.Show(item));
			start.host.Send(item, "OnBattleClick", null);
			start.host.Wait(3f);
			// The abyss challenge is sent first, then versus info for the same boss, 801.
			Assert.Contains("worldBossId=801&", start.Sent("WorldBossService.abyssChallenge"));
			Assert.Contains("boss=801&source=world_boss", start.Sent("VSService.getVSInfo"));
			start.host.Click(Panels + "toolBarPanel/train/template(Clone)[0]");
			// Only waits long enough for the battle request, which is all this test checks.
			start.host.Wait(5f);
			Assert.NotNull(start.Sent("WorldBossService.battle"));
			start.Home();
		}

		[Fact]
		public void WorldBossEventRankingListsTheRanksOfTheEvent()
		{
			OpenWorldBossMap();
			// OnClickRewards on the event detail opens the ranking view.
			start.host.Send(Panels + "questPanel/worldBossDetail", "OnClickRewards", null);
			start.host.Wait(1f);
			Assert.Contains(start.Requests, r => r.Contains("action=WorldBossService.getRankList&eventId=7&type=1&"));
			Assert.Contains("lab_playerName label=\"Friend\"", start.Show(Panels + "rankRewardPrefab(Clone)"));
			// reopened, it starts again on Honor and asks its page
			start.host.Send(Panels + "rankRewardPrefab(Clone)", "CloseView", null);
			// Remembers how many requests came before reopening, so the check below looks only at
			// later ones.
			int asked = start.Requests.Count;
			start.host.Send(Panels + "questPanel/worldBossDetail", "OnClickRewards", null);
			start.host.Wait(1f);
			Assert.Contains(start.Requests.GetRange(asked, start.Requests.Count - asked), r => r.Contains("action=WorldBossService.getRankList&eventId=7&type=1&"));
			Assert.Contains("go_toggleHonor checked=True", start.Show(Panels + "rankRewardPrefab(Clone)"));
			// the rewards, then the ranks again, a touch each
			start.host.Click(Panels + "rankRewardPrefab(Clone)/toggle_toggleReward");
			// The trailing newline matches the go_rank node line on its own. With the reward tab
			// on, that node is not shown.
			Assert.DoesNotContain("go_rank\n", start.Show(Panels + "rankRewardPrefab(Clone)"));
			start.host.Click(Panels + "rankRewardPrefab(Clone)/toggle_toggleRank");
			Assert.Contains("go_rank\n", start.Show(Panels + "rankRewardPrefab(Clone)"));
			// the titled tabs ask their pages
			Assert.Contains("l_title label=\"@_worldboss.button.killboss\"", start.Show(Panels + "rankRewardPrefab(Clone)/go_toggleWealth"));
			start.host.Click(Panels + "rankRewardPrefab(Clone)/go_toggleWealth");
			start.host.Wait(1f);
			Assert.Contains("eventId=7&type=2&", start.Sent("WorldBossService.getRankList"));
			Assert.Contains("lab_tips label=\"@_worldboss.rankhelp.killboss\"", start.Show(Panels + "rankRewardPrefab(Clone)"));
			// the tabs are one group: a tab touched again after another asks its page again
			start.host.Click(Panels + "rankRewardPrefab(Clone)/go_toggleBetting");
			start.host.Click(Panels + "rankRewardPrefab(Clone)/go_toggleWealth");
			start.host.Wait(1f);
			Assert.Contains("eventId=7&type=2&", start.Sent("WorldBossService.getRankList"));
			Assert.Contains("go_toggleBetting checked=False", start.Show(Panels + "rankRewardPrefab(Clone)"));
			// Closes the ranking view through its own handler before going home.
			start.host.Send(Panels + "rankRewardPrefab(Clone)", "CloseView", null);
			start.Home();
		}

		[Fact]
		public void WorldBossHelpShowsTheFeaturePages()
		{
			OpenWorldBoss();
			// Toolbar button [4] opens the help view on its first of two pages.
			start.host.Click(Panels + "toolBarPanel/train/template(Clone)[4]");
			string help = start.Show(Panels + "towerMapHelpView");
			Assert.Contains("title label=\"World Boss\"", help);
			Assert.Contains("currPage label=\"1 / 2\"", help);
			// OnRightClick turns to the second page, which holds the release text.
			start.host.Send(Panels + "towerMapHelpView", "OnRightClick", null);
			Assert.Contains("Release them to your guild", start.Show(Panels + "towerMapHelpView/content"));
			start.host.Send(Panels + "towerMapHelpView", "onClose", null);
			Assert.False(MainContainer._instance.towerMapHelpView.gameObject.activeInHierarchy);
			start.Home();
		}

		/** From home: the quest map's tower button, with the player's items as loaded (other tests change them). */
		void OpenTowerMap()
		{
			start.Home();
			(ApplicationFacade.Instance.RetrieveProxy("ItemProxy") as ItemProxy).GetItemsManifest(ApplicationVO.uid, ApplicationVO.world);
			start.host.Wait(0.2f);
			start.host.Click(Panels + "toolBarPanel/train/template(Clone)[0]");
			start.host.Wait(1f);
			start.host.Click(Panels + "questPanel/towerButton");
			start.host.Wait(1f);
		}

		/// <summary>
		/// Every tower floor path below is built on this prefix.
		/// </summary>
		const string Floor = Panels + "bossTowerViewMap/";

		/** The tower map's first floor, entered from its info. */
		void EnterFloor()
		{
			OpenTowerMap();
			// Clicking a floor shows its info. onOkClick on that info enters the floor.
			start.host.Click(Panels + "towerMapViewObj/floors0");
			start.host.Send(Panels + "towerMapViewObj/towerInfo", "onOkClick", null);
			start.host.Wait(1f);
		}

		[Fact]
		public void TowerButtonOfTheQuestMapOpensTheTowerMapAndItsFloorInfo()
		{
			OpenTowerMap();
			Assert.NotNull(start.Sent("TowerService.getTower"));
			string bar = start.Show(Panels + "towerMapViewObj/topBar");
			// The top bar shows endurance 8 of 10 and 5 tokens from the tower answer.
			Assert.Contains("enduranceNum label=\"8/10\"", bar);
			Assert.Contains("tokenNum label=\"5\"", bar);
			// the tower's keys fill the key list's last slots with the player's counts
			string keys = start.Show(Panels + "towerMapViewObj/keyList");
			// (.|\n)* lets the match span lines, so the order rewards4 x2, rewards5 x1, rewards6
			// x0 is required across the shown tree.
			Assert.Matches("rewards4(.|\n)*x2(.|\n)*rewards5(.|\n)*x1(.|\n)*rewards6(.|\n)*x0", keys);
			Assert.DoesNotContain("rewards3", keys);
			// the answer's current floor (1) shows its open door lit, the locked third floor its lock
			Assert.Contains("doorSprite sprite=door_grey", start.Show(Panels + "towerMapViewObj/floors0"));
			Assert.Contains("lockDoorSprite", start.Show(Panels + "towerMapViewObj/floors2"));
			start.host.Click(Panels + "towerMapViewObj/floors0");
			Assert.Contains("towerDesc label=\"@_bosstower.floor.desc.1\"", start.Show(Panels + "towerMapViewObj/towerInfo"));
			// The floor info is hidden by hand so it isn't left open.
			MainContainer._instance.towerMapViewObj.towerInfo.gameObject.SetActive(false);
			start.Home();
		}

		[Fact]
		public void TowerRewardFloorChestIsClaimed()
		{
			OpenTowerMap();
			// floors1 is the second floor, so the claim is sent for floorId=2.
			start.host.Click(Panels + "towerMapViewObj/floors1");
			start.host.Wait(1f);
			Assert.Contains("floorId=2&", start.Sent("TowerService.claim"));
			Assert.True(MainContainer._instance.towerMapViewObj.rewardDialog.gameObject.activeSelf);
			MainContainer._instance.towerMapViewObj.rewardDialog.gameObject.SetActive(false);
			start.Home();
		}

		[Fact]
		public void TowerEnduranceIsRestoredWithAPotion()
		{
			OpenTowerMap();
			Assert.Contains("enduranceNum label=\"8/10\"", start.Show(Panels + "towerMapViewObj/topBar"));
			start.host.Click(Panels + "towerMapViewObj/topBar/enduranceBtn");
			// The potion prompt shows 3 owned against 1 needed.
			Assert.Contains("lab_have label=\"3/1\"", start.Show(Panels + "useItemPromptPanel"));
			// the tower's state after the potion
			string tower = File.ReadAllText(Path.Combine(start.data, "TowerService.getTower.json"));
			// The refresh after the potion should see full endurance. The finally block puts the
			// original answer back even if the click throws.
			start.Answer("TowerService.getTower", tower.Replace("\"enduranceNum\":8", "\"enduranceNum\":10"));
			try
			{
				start.host.Click(Panels + "useItemPromptPanel/useButton");
				start.host.Wait(1f);
			}
			finally
			{
				start.Answer("TowerService.getTower", tower);
			}
			// The use request names the item, a count of one, and the tower map as its source.
			Assert.Contains("itemId=10038&itemCount=1&source=module_tower_map", start.Sent("ItemService.useItem"));
			Assert.Contains("enduranceNum label=\"10/10\"", start.Show(Panels + "towerMapViewObj/topBar"));
			start.Home();
		}

		[Fact]
		public void TowerFloorOpensItsMapAndAChestGivesItsReward()
		{
			EnterFloor();
			Assert.Contains("floorId=1&", start.Sent("TowerService.enter"));
			// The entered floor's map shows its entrance cell.
			Assert.Contains("0_0_Entrance", start.Show(Floor + "map"));
			start.host.Click(Floor + "map/2_0_Treasure");
			start.host.Wait(1f);
			// Clicking the treasure cell sends an interact request, and its answer raises the
			// found treasure count shown on the floor.
			Assert.Contains("from=1&to=1&target=2&", start.Sent("TowerService.interact"));
			Assert.Contains("treasureNum label=\"@_bosstower.floor.status2 (1, 1)\"", start.Show(Panels + "bossTowerViewMap"));
			start.Home();
		}

		[Fact]
		public void TowerFloorBossIsFoughtAndTheExitGivesTheFloorRewards()
		{
			// The chest answer is kept unedited, so edited copies can stand in for it and it can
			// be restored at the end.
			string chest = File.ReadAllText(Path.Combine(start.data, "TowerService.interact.json"));
			EnterFloor();
			// The same answer serves the walk and boss steps, with its type 2 changed to 0.
			start.Answer("TowerService.interact", chest.Replace("\"type\":2", "\"type\":0"));
			start.host.Click(Floor + "map/Background/1_1");
			start.host.Wait(2f);
			start.host.Click(Floor + "map/2_1_Boss");
			start.host.Wait(3f);
			// The boss cell asks the tower for versus info for target 5 on floor 1, and the battle
			// reuses that floor and target.
			Assert.Contains("floorId=1&target=5&", start.Sent("TowerService.getVSInfo"));
			start.host.Click(Panels + "toolBarPanel/train/template(Clone)[0]");
			start.host.Wait(12f);
			Assert.Contains("floorId=1&target=5&", start.Sent("TowerService.battle"));
			start.host.Click(Panels + "bossFightingPanel/go_result/resultPrefab(Clone)/go_exit");
			start.host.Wait(1f);
			// After the fight, the floor's boss count is shown as found.
			Assert.Contains("bossNum label=\"@_bosstower.floor.status3 (1, 1)\"", start.Show(Panels + "bossTowerViewMap"));

			// all found: the entrance leaves the floor with its rewards
			start.Answer("TowerService.interact", chest.Replace("\"type\":2", "\"type\":3").Replace("\"bossNum\":0", "\"bossNum\":1"));
			start.host.Click(Floor + "map/0_0_Entrance");
			start.host.Wait(1f);
			Assert.Contains("floorId=1&", start.Sent("TowerService.exitFloor"));
			// the answer's two keys
			Assert.Contains("number label=\"x2\"", start.Show(Panels + "bossTowerViewMap/bossTowerMapRewardDialogPrefab(Clone)/SingleReward"));
			// Restores the plain interact answer for later tests.
			start.Answer("TowerService.interact", chest);
			start.Home();
		}

		[Fact]
		public void DragonNestEventLinkOpensTheNestAndALostRunShowsItsResult()
		{
			start.Home();
			string file = Path.Combine(start.data, "GameService.getEventCenterInfo.json");
			string events = File.ReadAllText(file);
			// Replaces the event list with one always-on event that leads to the dragon nest
			// module.
			start.Answer("GameService.getEventCenterInfo", "{\"success\":true,\"action\":\"GameService.getEventCenterInfo\",\"EventItems\":[{\"id\":6,\"name\":\"Dragon Nest\",\"isAlways\":true,\"direct\":\"module_dragon_nest\"}]}");
			start.host.Send(Panels + "homePanel", "OnEventCenterClick", null);
			start.host.Wait(1f);
			// Writes the event file's saved text back to the file once the event center has
			// loaded.
			File.WriteAllText(file, events);
			start.host.Click(Panels + "eventCenterPanel/goNow");
			start.host.Wait(1f);
			Assert.NotNull(start.Sent("DragonService.enter"));
			// The nest window's high count reads 3 from the enter answer.
			Assert.Contains("highCountLabel label=\"@_dragonnest.window.05:3\"", start.Show(Panels + "dragonNestViewObj"));
			start.host.Click(Panels + "dragonNestViewObj/grid/itemPrefab(Clone)/fightButton");
			start.host.Wait(3f);
			Assert.Contains("boss=901&", start.Sent("VSService.getVSInfo"));
			start.host.Click(Panels + "toolBarPanel/train/template(Clone)[0]");
			start.host.Wait(12f);
			// The battle request carries the nest's source, dragon.1.
			Assert.Contains("source=dragon.1&", start.Sent("DragonService.battle"));
			start.host.Click(Panels + "bossFightingPanel/go_result/resultPrefab(Clone)/go_exit");
			start.host.Wait(1f);
			string result = start.Show(Panels + "dragonNestResultViewObj");
			// The lost run's result shows a kill count of 2 and 15 experience.
			Assert.Contains("killCountLabel label=\"@_dragonnest.window.08:2\"", result);
			Assert.Contains("expLabel label=\"15\"", result);
			start.Home();
		}

		/// <summary>
		/// Builds a column by row map of default cells, all open, with no barriers, and with each
		/// listed flat index turned into a horizontal wall. Index 4 of a 3x3 map is its middle
		/// cell, and an index past the end throws.
		/// </summary>
		static BossTowerMapVO Map(int column, int row, params int[] walls)
		{
			BossTowerMapVO map = new BossTowerMapVO { column = column, row = row, barriers = new BossTowerMapVO.Barrier[0] };
			map.map = new BossTowerMapVO.CellInfo[column * row];
			for (int i = 0; i < map.map.Length; i++)
			{
				map.map[i] = new BossTowerMapVO.CellInfo();
			}
			foreach (int w in walls)
			{
				map.map[w].type = BossTowerMapVO.CellType.WallHorizontal;
			}
			return map;
		}

		/// <summary>
		/// Formats a path as "x:y" steps joined by spaces. A null path becomes null, so the asserts
		/// can compare paths directly.
		/// </summary>
		static string Steps(Queue<BossTowerMap.Position> path)
		{
			return path == null ? null : string.Join(" ", path.Select(p => p.x + ":" + p.y));
		}

		[Fact]
		public void TowerFloorPathGoesAroundWallsAndBarriersAndStopsAtOccupiedCells()
		{
			// 3x3, the middle cell a wall: from the top left to the top right along the top row
			Assert.Equal("1:0 2:0", Steps(BossTowerMapFindPath.FindPath(Map(3, 3, 4), 0, 0, 2, 0, false)));
			// a barrier between (0,0) and (1,0) sends the way round the wall's other side
			BossTowerMapVO barred = Map(3, 3, 4);
			barred.barriers = new[] { new BossTowerMapVO.Barrier { cell1 = 0, cell2 = 1 } };
			// The barrier closes the direct step right, so the path goes down, along the bottom
			// row and back up: six steps.
			Assert.Equal("0:1 0:2 1:2 2:2 2:1 2:0", Steps(BossTowerMapFindPath.FindPath(barred, 0, 0, 2, 0, false)));
			// a boss cell is reached only when the destination is ignored as an obstacle
			BossTowerMapVO boss = Map(3, 1);
			boss.map[2].type = BossTowerMapVO.CellType.Boss;
			// The last argument lets the destination cell count as passable. Without it the boss
			// cell can't be reached.
			Assert.Null(BossTowerMapFindPath.FindPath(boss, 0, 0, 2, 0, false));
			Assert.Equal("1:0 2:0", Steps(BossTowerMapFindPath.FindPath(boss, 0, 0, 2, 0, true)));
			// walled off: no path
			Assert.Null(BossTowerMapFindPath.FindPath(Map(3, 1, 1), 0, 0, 2, 0, false));
		}

		[Fact]
		public void NewTowerPathWalksTheColumnsFirstThenTheRows()
		{
			// The new tower search takes a start, an end and a set of nodes, given here empty.
			NBT_PathSearch search = new NBT_PathSearch();
			Queue<IPathNode> path = search.GetPath(new DungeonNode(2, 0), new DungeonNode(0, 2), new HashSet<IPathNode>());
			// From (2,0) to (0,2), it moves along x first and then along y. The start is left out
			// of the path and the end is included.
			Assert.Equal("1:0 0:0 0:1 0:2", string.Join(" ", path.Select(n => n.X + ":" + n.Y)));
			DungeonNode here = new DungeonNode(1, 1);
			Assert.Null(search.GetPath(here, here, null));
			// Given the same node object as both ends, the search returns null. Given two separate
			// nodes with equal coordinates, it returns an empty path.
			Assert.Empty(search.GetPath(new DungeonNode(1, 1), new DungeonNode(1, 1), null));
		}
	}
}
