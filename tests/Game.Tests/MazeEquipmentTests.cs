/*
 * Exercises the maze, the secret area, the magic forest, and the equipment and class screens
 * through the shared start fixture. Helpers reach each module the way a player would: Link opens
 * one through an event centre answer holding a single event, EnterMazeRoom, EnterSecretMap and
 * EnterForest go from home into their module, and OpenEquipment opens the fit screen from the home
 * toolbar. The facts then click toolbar slots by index, send method names to views, and check the
 * recorded requests, the shown text and view states. Answers changed with start.Answer are written
 * back from the data file after the case, some in finally blocks. Nearly every test ends at
 * start.Home, so the next one starts from the home screen.
 */
using System;
using Fenverix.MagicForest;
using Xunit;

namespace Game.Tests
{
	/** The maze, secret area and magic forest, and the equipment and class screens. */
	[Collection("Start")]
	public class MazeEquipmentTests : IDisposable
	{
		const string Root = "MainContainer/RootPanel/";
		/// <summary>
		/// The toolbar's slots are cloned templates picked by index; what a slot does depends on
		/// the open screen (for example, [6] opens the equipment screen from home, and [1]
		/// refreshes inside the maze).
		/// </summary>
		const string Bar = Root + "toolBarPanel/train/template(Clone)";
		const string Maze = Root + "mazeView/";
		const string Map = Root + "secretAreaMapViewObj/";
		const string Fit = Root + "equipmentViewObj/";

		readonly StartFixture start;

		public MazeEquipmentTests(StartFixture start)
		{
			this.start = start;
			// Clears errors recorded by earlier tests so they are not carried into this one.
			start.errors.seen.Clear();
			// the player's items as the server has them (other tests' answers replace them)
			((ItemProxy)ApplicationFacade.Instance.RetrieveProxy("ItemProxy")).GetItemsManifest(null, null);
			// Gives the manifest answer a moment to be applied before the test starts.
			start.host.Wait(0.1f);
		}

		/** A request that found no answer in the data fails the test. */
		public void Dispose()
		{
			// xUnit calls this after each test, including a failing one.
			start.CheckAnswers();
		}

		/** A server link: the home screen's event centre with one event whose "go now" leads to the name (the maze and forest have no other opener). */
		void Link(string name)
		{
			string file = System.IO.Path.Combine(start.data, "GameService.getEventCenterInfo.json");
			string before = System.IO.File.ReadAllText(file);
			// Replaces the event centre with one always-on event whose direct field is the module
			// name, so its "go now" opens that module.
			start.Answer("GameService.getEventCenterInfo", "{\"success\":true,\"action\":\"GameService.getEventCenterInfo\",\"EventItems\":[{\"id\":6,\"name\":\"Link\",\"isAlways\":true,\"direct\":\"" + name + "\"}]}");
			start.host.Send(Root + "homePanel", "OnEventCenterClick", null);
			start.host.Wait(0.5f);
			// The panel already holds the single event, so the stock answer goes back before goNow
			// is clicked and later openings get the data file.
			start.Answer("GameService.getEventCenterInfo", before);
			start.host.Click(Root + "eventCenterPanel/goNow");
			start.host.Wait(0.5f);
		}

		void Ok()
		{
			// Confirms whatever the confirm dialog is asking, then lets the result run.
			start.host.Send(Root + "confirmDialogPanel", "OnClickOK", null);
			start.host.Wait(0.5f);
		}

		bool Shown(string path)
		{
			try
			{
				// A null result and an ArgumentException from the lookup both count as not shown,
				// so a test can assert that a view is gone.
				return Player.Host.Find(path) != null;
			}
			catch (System.ArgumentException)
			{
				return false;
			}
		}

		void EnterMazeRoom()
		{
			start.Home();
			Link("maze_module_entrance");
			// The golden room enters the gold maze, sent as type=1.
			start.host.Click(Maze + "entrancePrefab(Clone)/go_goldenRoom");
			start.host.Wait(0.5f);
		}

		void EnterSecretMap()
		{
			start.Home();
			// the map's return asks for the entrance (SecretAreaEntranceMediator.OnModuleReturned); nothing else opens it
			((SecretAreaProxy)ApplicationFacade.Instance.RetrieveProxy("SecretAreaProxy")).RequestEntrance();
			start.host.Wait(0.5f);
			// The entrance button shows the cost prompt, whose enter button starts the entry.
			start.host.Send(Root + "secretAreaEntranceViewObj", "OnEnterClick", null);
			start.host.Send(Root + "secretAreaEntranceViewObj/costPrompt", "OnButtonEnterClick", null);
			// no ticket left: the ticket is bought first
			start.host.Click(Root + "useItemPromptPanel/useButton");
			start.host.Wait(0.5f);
		}

		void EnterForest()
		{
			start.Home();
			Link("magicforest_enter");
			start.host.Wait(1f);
			// On the forest entrance, the first slot starts an exploration, which Ok confirms.
			start.host.Click(Bar + "[0]");
			Ok();
			start.host.Wait(1f);
		}

		void OpenEquipment()
		{
			start.Home();
			// From home, the seventh toolbar slot opens the equipment fit screen.
			start.host.Click(Bar + "[6]");
			start.host.Wait(0.5f);
		}

		[Fact]
		public void MazeEntranceEntersTheGoldMazeAndAMoveCollectsTheRoomReward()
		{
			EnterMazeRoom();
			// "type=1&" is the gold maze chosen by the golden room.
			Assert.Contains("action=MazeService.enter&type=1&", start.Sent("MazeService.enter"));
			Assert.Contains("lab_goldenItem label=\"2\"", start.Show(Maze + "topbar"));
			// The first door arrow is sent to the server as direct=1.
			start.host.Click(Maze + "roomPrefab(Clone)/arr_directions0");
			start.host.Wait(1f);
			Assert.Contains("direct=1&", start.Sent("MazeService.move"));
			Assert.True(MainContainer._instance.gachaSummary.gameObject.activeInHierarchy);
			// The room's reward, one of item 10203, shows in the gacha summary.
			Assert.Contains("itemsLabel label=\"@_item.name.10203 x1\"", start.Show(Root + "gachaSummary"));
			start.Home();
		}

		[Fact]
		public void MazeRefreshAsksFirstAndGoesBackToTheEntrance()
		{
			EnterMazeRoom();
			// Inside the maze, the second slot asks for a refresh, and Ok confirms it.
			start.host.Click(Bar + "[1]");
			Ok();
			Assert.NotNull(start.Sent("MazeService.refresh"));
			// After the refresh the entrance is shown again and the room is gone.
			Assert.True(Shown(Maze + "entrancePrefab(Clone)"));
			Assert.False(Shown(Maze + "roomPrefab(Clone)"));
			start.Home();
		}

		[Fact]
		public void MazeBossListShowsTheMazeBosses()
		{
			EnterMazeRoom();
			// Inside the maze, the first slot opens the maze boss list.
			start.host.Click(Bar + "[0]");
			start.host.Wait(0.5f);
			Assert.NotNull(start.Sent("MazeService.getBossList"));
			Assert.Contains("bossLv label=\"12\"", start.Show(Root + "bossListPanel"));
			start.Home();
		}

		[Fact]
		public void SecretAreaEntranceShowsTheTicketsAndEntersTheMap()
		{
			EnterSecretMap();
			// The ticket was bought by EnterSecretMap because none was left.
			Assert.Contains("itemId=10205&itemCount=1&", start.Sent("ItemService.buyItem"));
			Assert.NotNull(start.Sent("MysteriesService.enter"));
			string map = start.Show(Root + "secretAreaMapViewObj");
			Assert.Contains("labelItemNum label=\"1\"", map);
			// The first drop label shows item 10206's count of 4 from the enter answer.
			Assert.Contains("itemsLabel0 label=\"4\"", map);
			start.Home();
		}

		[Fact]
		public void SecretAreaWalkingOntoATreasureOpensIt()
		{
			EnterSecretMap();
			// Clicking the third cell walks the player there; the wait covers the walk before the
			// treasure opens.
			start.host.Click(Map + "mapBuilder/origin/prefabCell(Clone)[2]");
			start.host.Wait(1.5f);
			Assert.NotNull(start.Sent("MysteriesService.openTreasure"));
			Assert.Contains("itemsLabel0 label=\"2\"", start.Show(Map + "popupView"));
			start.Home();
		}

		[Fact]
		public void SecretAreaSettlementClaimsTheRewardsAndGoesBackToTheEntrance()
		{
			EnterSecretMap();
			// On the map, the second slot starts the settlement, and the popup's confirm draws all
			// the rewards.
			start.host.Click(Bar + "[1]");
			start.host.Send(Map + "popupView", "OnClickButtonConfirm", null);
			start.host.Wait(0.5f);
			Assert.NotNull(start.Sent("MysteriesService.drawAllRewards"));
			Assert.True(MainContainer._instance.secretAreaEntranceViewObj.gameObject.activeInHierarchy);
			start.Home();
		}

		[Fact]
		public void SecretAreaBackSavesThePlaceAndReturnsToTheEntrance()
		{
			EnterSecretMap();
			// Counts the status requests so far, so only the one made by going back is measured.
			int asked = start.requests.FindAll(r => r.Contains("action=MysteriesService.getStatus")).Count;
			// The fourth slot leaves the map, saving the place as a move to target=0.
			start.host.Click(Bar + "[3]");
			start.host.Wait(0.5f);
			Assert.Contains("target=0&", start.Sent("MysteriesService.move"));
			Assert.True(MainContainer._instance.secretAreaEntranceViewObj.gameObject.activeInHierarchy);
			// Returning to the entrance asks for the status exactly once more.
			Assert.Equal(asked + 1, start.requests.FindAll(r => r.Contains("action=MysteriesService.getStatus")).Count);
			start.Home();
		}

		[Fact]
		public void ForestEntranceShowsTheForestsAndStartsAnExploration()
		{
			start.Home();
			Link("magicforest_enter");
			start.host.Wait(1f);
			Assert.Contains("name label=\"Forest herb\"", start.Show("MainContainer/RootPanel"));
			start.host.Click(Bar + "[0]");
			Ok();
			start.host.Wait(1f);
			Assert.Contains("forestType=forestOne&", start.Sent("ForestCollectService.setCollectInfo"));
			// Shows the started exploration's expected take, 3 of item 10208.
			Assert.Contains("@_item.name.10208, 3", start.Show("MainContainer/RootPanel"));
			start.Home();
		}

		[Fact]
		public void ForestWithoutASavedPartySavesTheDeckManagersParty()
		{
			string info = System.IO.File.ReadAllText(System.IO.Path.Combine(start.data, "ForestCollectService.getcollectInfo.json"));
			// With isPartyNotSaved set and no cards or deck held, starting an exploration first
			// opens the deck manager.
			start.Answer("ForestCollectService.getcollectInfo", info.Replace("\"isPartyNotSaved\":0", "\"isPartyNotSaved\":1"));
			string cards = System.IO.File.ReadAllText(System.IO.Path.Combine(start.data, "CardService.getCards.json"));
			start.Answer("CardService.getCards", "{\"success\":true,\"action\":\"CardService.getCards\",\"cards\":[],\"deck\":[]}");
			start.Home();
			Link("magicforest_enter");
			start.host.Wait(1f);
			start.host.Click(Bar + "[0]");
			Assert.True(MainContainer._instance.deckManagerPanel.gameObject.activeInHierarchy);
			// Saving the empty deck sends editParty with an empty deck value.
			start.host.Send(Root + "deckManagerPanel", "OnSave", "");
			start.host.Wait(0.5f);
			Assert.Contains("action=ForestCollectService.editParty&deck=", start.Sent("ForestCollectService.editParty"));
			// Both stock answers go back so later tests get the saved party and the player's
			// cards.
			start.Answer("ForestCollectService.getcollectInfo", info);
			start.Answer("CardService.getCards", cards);
			start.Home();
		}

		[Fact]
		public void ForestClaimOfAFinishedExplorationGivesTheRewardsAndShowsTheEntrance()
		{
			EnterForest();
			// The exploration from EnterForest is already over, so the first slot claims it rather
			// than starting another.
			start.host.Click(Bar + "[0]");
			start.host.Wait(1f);
			Assert.Contains("forestType=forestOne&", start.Sent("ForestCollectService.claimReward"));
			Assert.Contains("m_labTitle", start.Show("MainContainer/RootPanel"));
			start.Home();
		}

		[Fact]
		public void ForestRaidFindsTheExplorersAndAttacksThePickedOne()
		{
			string set = System.IO.File.ReadAllText(System.IO.Path.Combine(start.data, "ForestCollectService.setCollectInfo.json"));
			// an exploration that started when the game's clock did runs six hours
			start.Answer("ForestCollectService.setCollectInfo", set.Replace("\"updateStatuesTime\":1000", "\"updateStatuesTime\":1765411200"));
			EnterForest();
			// The second slot raids: it asks for the explorers through enterBattle.
			start.host.Click(Bar + "[1]");
			start.host.Wait(1f);
			Assert.NotNull(start.Sent("ForestCollectService.enterBattle"));
			string battle = start.Show(Root + "magicforestbattlemediator");
			Assert.Contains("m_PredatorTimesLabel label=\"@_enchanted_forest.description.23 : 2 / 3\"", battle);
			// Picks the first listed enemy, the one with uid 1002, before fighting.
			start.host.Click(Root + "magicforestbattlemediator/m_Enemys0");
			start.host.Send(Root + "magicforestbattlemediator", "OnFightClick", null);
			start.host.Wait(0.5f);
			Assert.Contains("rivalUid=1002&selfUid=1001&forestType=forestOne", start.Sent("ForestCollectService.battle"));
			start.Answer("ForestCollectService.setCollectInfo", set);
			start.Home();
		}

		[Fact]
		public void EquipmentOpensWithTheFittedSetAndSavesItOnLeaving()
		{
			OpenEquipment();
			Assert.NotNull(start.Sent("EquipmentService.getEquips"));
			// The torch resistance shows +10 for the fitted set.
			Assert.Contains("lb_number label=\"+10\"", start.Show(Fit + "torchResistance"));
			Assert.Contains("number label=\"@_eq.upgrade.level2\"", start.Show(Fit + "fitTable"));
			// the storage's two-star equipment (gid 15, part 1) fitted in place of gid 12
			start.host.Drag(Fit + "pageNode/pagePrefab(Clone)/pages/storageTable(Clone)/slotRoot/itemPrefab(Clone)(Clone)", Fit + "fitTableDetector");
			start.host.Wait(0.5f);
			// Clicking the equipment slot again leaves the screen, which saves the fitted set.
			start.host.Click(Bar + "[6]");
			start.host.Wait(0.5f);
			// Commas are URL-encoded as %2C, with a trailing one; 15 now stands where 12 stood.
			Assert.Contains("gid=11%2C13%2C14%2C15%2C&", start.Sent("EquipmentService.upPartyEquip"));
			Assert.True(MainContainer._instance.homePanel.gameObject.activeInHierarchy);
		}

		const string Upgrade = Root + "equipmentUpgradeViewObj";
		const string Resolve = Root + "EquipResolve(Clone)";

		/** The upgrade screen from the fit screen's side bar, the storage's fifth equipment (gid 15) dragged into the upgrade slot. */
		void OpenUpgradeWithAnEquipment()
		{
			OpenEquipment();
			// From the fit screen, the second slot opens the upgrade screen.
			start.host.Click(Bar + "[1]");
			start.host.Wait(0.5f);
			// "[4]" is the fifth equipment in the storage table.
			start.host.Drag(Upgrade + "/pageNode/pagePrefab(Clone)/pages/storageTable(Clone)/slotRoot/itemPrefab(Clone)(Clone)[4]", Upgrade + "/fitTableDetector");
			start.host.Wait(0.5f);
		}

		[Fact]
		public void EquipmentUpgradeOpensFromTheFitWithTheMaterials()
		{
			OpenUpgradeWithAnEquipment();
			// The fit was saved on the way out to the upgrade screen.
			Assert.NotNull(start.Sent("EquipmentService.upPartyEquip"));
			Assert.Contains("\"@_eq.main.title.enchant\"", start.Show(Root + "equipmentUpgradeViewObj"));
			Assert.Contains("number label=\"@_eq.upgrade.level1\"", start.Show(Upgrade + "/fitTable/slotRoot/template(Clone)"));
			// the common material's slider moved to its end, then the upgrade button
			start.host.Send(Upgrade + "/commonProgressNode/progressItemPrefab(Clone)/sliProgress", "set_sliderValue", "1");
			// The slider at its end takes the 10 the level still needs.
			Assert.Contains("lblProgress label=\"10/10\"", start.Show(Upgrade + "/commonProgressNode"));
			start.host.Send(Upgrade, "OnUpgradeClicked", null);
			start.host.Wait(0.5f);
			Assert.Contains("gid=15&deltaCommonProgress=10&deltaRareProgress=0&", start.Sent("EquipmentService.upgradeEquip"));
			// the answer's progress back at 0: a level up, shown as the result
			Assert.True(MainContainer._instance.equipmentUpgradeViewObj.upgradeResultDialog.gameObject.activeInHierarchy);
			start.Home();
		}

		[Fact]
		public void EquipmentResolveOpensFromTheFit()
		{
			OpenEquipment();
			start.host.Click(Bar + "[2]");
			start.host.Wait(0.5f);
			// The resolve screen shows 50 of material A held.
			Assert.Contains("lb_RawMaterialA label=\"50\"", start.Show(Root + "EquipResolve(Clone)"));
			// the unfitted equipment dragged into the resolve table adds its level's shards
			start.host.Drag(Resolve + "/CandidatesPagesRoot/EquipmentsPoolPrefab(Clone)/pages/storageTable(Clone)/slotRoot/itemPrefab(Clone)(Clone)", Resolve + "/SacrificesAreaDetectionCollider");
			// The added shards, +5, are shown after the held count in colour markup.
			Assert.Contains("lb_RawMaterialA label=\"50[00FF00] +5\"", start.Show(Resolve + "/lb_RawMaterialA"));
			// Resolving sends the dragged gid 15 and shows the result page with the answer's
			// numbers.
			start.host.Send(Resolve, "HandleResolve", null);
			start.host.Wait(0.5f);
			Assert.Contains("gid=15%2C&", start.Sent("EquipmentService.resolveEquip"));
			Assert.Contains("ResultPageContent label=\"@_eq.disenchant.result.text (12, 1)\"", start.Show(Resolve));
			EquipmentProxy proxy = (EquipmentProxy)ApplicationFacade.Instance.RetrieveProxy(EquipmentProxy.NAME);
			// After the answer, the proxy's list holds 4 equipment.
			Assert.Equal(4, proxy.PlayersEquipments.equips.Length);
			start.host.Send(Resolve, "OnResultPageClicked", null);
			start.Home();
		}

		[Fact]
		public void EquipmentSacrificeLightsATorchWithTheFittedSet()
		{
			OpenEquipment();
			// The fit screen's sacrifice button opens the sacrifice view, which shows the next
			// resistance of 17.
			start.host.Click(Fit + "mSacrifyBtn");
			Assert.Contains("mNextResistanceValue label=\"17\"", start.Show(Root + "equipSacrifyViewObj"));
			start.host.Click(Root + "equipSacrifyViewObj/mSacrifyBtn");
			start.host.Wait(0.5f);
			// The sacrifice sends all four fitted gids, 11 to 14.
			Assert.Contains("gid=11%2C12%2C13%2C14%2C&", start.Sent("EquipmentService.strengthenEquip"));
			start.host.Click(Root + "EquipmentSacrifyResultView(Clone)/mOkBtn");
			Assert.False(MainContainer._instance.equipSacrifyViewObj.gameObject.activeInHierarchy);
			start.Home();
		}

		[Fact]
		public void EquipmentCleanUpReturnsTheShards()
		{
			OpenEquipment();
			start.host.Click(Fit + "mCleanUpBtn");
			// The clean-up view shows the shards it would return (20).
			Assert.Contains("(20)", start.Show(Root + "equipCleanUpViewObj"));
			start.host.Click(Root + "equipCleanUpViewObj/mCleanUpBtn");
			start.host.Wait(0.5f);
			Assert.NotNull(start.Sent("EquipmentService.decomposeEquip"));
			Ok();
			Assert.False(MainContainer._instance.equipCleanUpViewObj.gameObject.activeInHierarchy);
			start.Home();
		}

		/** The class switch: a boss's versus screen, its answer with the equipment tables; a click on the player's table. */
		void OpenSwitchClass()
		{
			string vs = System.IO.File.ReadAllText(System.IO.Path.Combine(start.data, "VSService.getVSInfo.json"));
			// Inserts an empty equipInfo before the boss, so the versus screen gets equipment
			// tables to click.
			start.Answer("VSService.getVSInfo", vs.Replace("\"boss\":{", "\"equipInfo\":{\"self\":[],\"rival\":[]},\"boss\":{"));
			start.Home();
			start.host.Send(Root + "homePanel", "OnBossClick", null);
			start.host.Wait(0.5f);
			start.host.Click(Root + "bossListPanel/bossListItemPrefab(Clone)/btn_battle");
			// The wait lets the versus animation run before the answer is put back and the
			// player's table is clicked.
			start.host.Wait(3f);
			start.Answer("VSService.getVSInfo", vs);
			start.host.Click(Root + "versusAnimPanel/leftEquipmentTabel");
			start.host.Wait(0.5f);
		}

		[Fact]
		public void SwitchClassShowsTheCurrentClassAndSetsThePickedOne()
		{
			OpenSwitchClass();
			Assert.Contains("@_class.name.warrior", start.Show(Root + "switchClassViewObj"));
			// The ranger is sent as classId=3.
			start.host.Click(Root + "switchClassViewObj/btn_ranger");
			start.host.Wait(0.5f);
			Assert.Contains("classId=3&", start.Sent("UserClassService.setCurrentClass"));
			Assert.False(MainContainer._instance.switchClassViewObj.gameObject.activeInHierarchy);
			start.Home();
		}

		[Fact]
		public void ClassViewOpensFromTheFitAndSelectsTheNextClass()
		{
			OpenEquipment();
			// From the fit screen, the fourth slot opens the class view.
			start.host.Click(Bar + "[3]");
			start.host.Wait(0.5f);
			Assert.NotNull(start.Sent("UserClassService.getClassInfo"));
			string view = start.Show(Root + "classView");
			Assert.Contains("classesCoinLabel label=\"500\"", view);
			Assert.Contains("currLvLabel label=\"@_class.classlevel.text.level (2)\"", view);
			// The right arrow moves from the current class to the next, the mage.
			start.host.Click(Root + "classView/rightBtn");
			Assert.Contains("classNameLabel label=\"@_class.name.mage\"", start.Show(Root + "classView"));
			start.host.Click(Root + "classView/selectBtn");
			start.host.Wait(0.5f);
			// The mage is sent as classId=2, and the view then shows it as chosen.
			Assert.Contains("classId=2&", start.Sent("UserClassService.switchToClass"));
			Assert.Contains("\"@_class.name.mage\"", start.Show(Root + "classView"));
			start.Home();
		}

		[Fact]
		public void ClassTalentUpgradeAsksAndStartsTheUpgrade()
		{
			OpenEquipment();
			start.host.Click(Bar + "[3]");
			start.host.Wait(0.5f);
			// Talent 11 of class 1; its button asks first, and Ok confirms.
			start.host.Click(Root + "classView/itemGrid/item0011/btnEvent");
			Ok();
			Assert.Contains("classId=1&talentId=11&", start.Sent("UserClassService.upgradeClassTalent"));
			// The upgrade's cost of 30 coins is taken at once: 500 - 30 = 470.
			Assert.Contains("classesCoinLabel label=\"470\"", start.Show(Root + "classView"));
			// the upgrade's minute over: the next level, and the cost of the one after
			start.host.Wait(61f);
			string talent = start.Show(Root + "classView/itemGrid/item0011");
			Assert.Contains("lvLabel label=\"@_class.talent.level (1, 3)\"", talent);
			Assert.Contains("costLabel label=\"30\"", talent);
			start.Home();
		}

		[Fact]
		public void MazeDoorsFollowTheRoomAndALockedMazeIsNotEntered()
		{
			EnterMazeRoom();
			string room = start.Show(Maze + "roomPrefab(Clone)");
			// The room answer opens doors 0 and 2, so only those two arrows exist.
			Assert.Contains("arr_directions0", room);
			Assert.Contains("arr_directions2", room);
			Assert.DoesNotContain("arr_directions1", room);
			Assert.DoesNotContain("arr_directions3", room);

			string init = System.IO.File.ReadAllText(System.IO.Path.Combine(start.data, "MazeService.init.json"));
			// Access 0 locks the gold maze.
			start.Answer("MazeService.init", init.Replace("\"gold\":{\"access\":1", "\"gold\":{\"access\":0"));
			start.Home();
			Link("maze_module_entrance");
			Assert.True(Shown(Maze + "entrancePrefab(Clone)/go_goldLocker"));
			int entered = start.requests.FindAll(r => r.Contains("action=MazeService.enter")).Count;
			start.host.Click(Maze + "entrancePrefab(Clone)/go_goldenRoom");
			// Clicking the locked golden room sends no enter request.
			Assert.Equal(entered, start.requests.FindAll(r => r.Contains("action=MazeService.enter")).Count);
			start.Answer("MazeService.init", init);
			start.Home();
		}

		[Fact]
		public void SecretAreaTooManyLossesKickOutWithHalfTheDrops()
		{
			string map = System.IO.File.ReadAllText(System.IO.Path.Combine(start.data, "MysteriesService.enter.json"));
			// three losses of three: kicked out with half of each drop, rounded up
			start.Answer("MysteriesService.enter", map.Replace("\"lose_times\":0", "\"lose_times\":3").Replace("\"10206\":4", "\"10206\":5"));
			EnterSecretMap();
			Assert.Contains("itemsLabel0 label=\"3\"", start.Show(Map + "popupView"));
			start.Answer("MysteriesService.enter", map);
			start.Home();
		}

		[Fact]
		public void ForestExplorationEndsAfterItsCollectAndSafeTimeAndThenRefusesRaids()
		{
			EnterForest();
			MagicForestProxy forest = (MagicForestProxy)ApplicationFacade.Instance.RetrieveProxy(typeof(MagicForestProxy).Name);
			// The finish time is the start (1000) plus 360 collect minutes and 5 safe minutes in
			// seconds: 1000 + 365 * 60 = 22900.
			Assert.Equal(1000 + (360 + 5) * 60, forest.CurForest.FinishedTime);
			Assert.True(forest.IsExlporeFinished());
			// A raid on a finished exploration is refused with error 10966.
			start.host.Click(Bar + "[1]");
			Assert.Contains("@_error.10966", start.Show(Root + "confirmDialogPanel"));
			Ok();
			start.Home();
		}

		[Fact]
		public void EquipmentSacrificeNeedsAFullSetAndTheCleanUpALitTorch()
		{
			string equips = System.IO.File.ReadAllText(System.IO.Path.Combine(start.data, "EquipmentService.getEquips.json"));
			Predicate<string> sacrifices = r => r.Contains("action=EquipmentService.strengthenEquip");
			try
			{
				// three fitted: the sacrifice is refused
				start.Answer("EquipmentService.getEquips", equips.Replace("\"part\":0,\"fitted\":true", "\"part\":0,\"fitted\":false"));
				OpenEquipment();
				start.host.Click(Fit + "mSacrifyBtn");
				// Counted after the view is open, so only the sacrifice button's own request would
				// be measured.
				int sent = start.requests.FindAll(sacrifices).Count;
				start.host.Click(Root + "equipSacrifyViewObj/mSacrifyBtn");
				start.host.Wait(0.5f);
				Assert.Equal(sent, start.requests.FindAll(sacrifices).Count);
				// no torch lit: nothing to clean up
				start.Answer("EquipmentService.getEquips", equips.Replace("\"torch\":1", "\"torch\":0"));
				OpenEquipment();
				start.host.Click(Fit + "mCleanUpBtn");
				sent = start.requests.FindAll(r => r.Contains("action=EquipmentService.decomposeEquip")).Count;
				start.host.Click(Root + "equipCleanUpViewObj/mCleanUpBtn");
				start.host.Wait(0.5f);
				Assert.Equal(sent, start.requests.FindAll(r => r.Contains("action=EquipmentService.decomposeEquip")).Count);
			}
			finally
			{
				// Runs even when an assertion fails, so later tests get the full set and the lit
				// torch.
				start.Answer("EquipmentService.getEquips", equips);
			}
			start.Home();
		}

		[Fact]
		public void EquipmentUpgradeNeedsSomeMaterialAndTheSliderTakesAsMuchAsTheLevelLacks()
		{
			OpenUpgradeWithAnEquipment();
			Predicate<string> upgrades = r => r.Contains("action=EquipmentService.upgradeEquip");
			int sent = start.requests.FindAll(upgrades).Count;
			// With no material moved, the click sends nothing and the button stays disabled.
			start.host.Send(Upgrade, "OnUpgradeClicked", null);
			start.host.Wait(0.5f);
			Assert.Equal(sent, start.requests.FindAll(upgrades).Count);
			Assert.False(MainContainer._instance.equipmentUpgradeViewObj.upgradeBtn.isEnabled);
			// half the slider: half of the 10 the level lacks (of 50 owned)
			start.host.Send(Upgrade + "/commonProgressNode/progressItemPrefab(Clone)/sliProgress", "set_sliderValue", "0.5");
			Assert.Contains("lblProgress label=\"5/10\"", start.Show(Upgrade + "/commonProgressNode"));
			Assert.True(MainContainer._instance.equipmentUpgradeViewObj.upgradeBtn.isEnabled);
			start.host.Send(Upgrade, "OnUpgradeClicked", null);
			start.host.Wait(0.5f);
			// Sends the 5 taken by half the slider, with no rare material.
			Assert.Contains("gid=15&deltaCommonProgress=5&deltaRareProgress=0&", start.Sent("EquipmentService.upgradeEquip"));
			start.Home();
		}

		[Fact]
		public void SwitchingToTheCurrentClassOnlyCloses()
		{
			OpenSwitchClass();
			Assert.Contains("@_class.name.warrior", start.Show(Root + "switchClassViewObj"));
			int sent = start.requests.FindAll(r => r.Contains("action=UserClassService.setCurrentClass")).Count;
			// Picking the current class, the warrior, only closes the view and sends no request.
			start.host.Click(Root + "switchClassViewObj/btn_warrior");
			Assert.Equal(sent, start.requests.FindAll(r => r.Contains("action=UserClassService.setCurrentClass")).Count);
			Assert.False(MainContainer._instance.switchClassViewObj.gameObject.activeInHierarchy);
			start.Home();
		}
	}
}
