/*
 * Drives the running game through the shared start fixture and checks the settings, account,
 * inventory, profile, tutorial and dialog flows. Each test acts through start.host (Send calls a
 * method on the object at a path, Click and Input press or type, Wait advances game time). It then
 * asserts on the text start.Show gives for a path and on the request bodies kept by start.Sent and
 * start.requests. Server answers are set with start.Answer before the action that asks for them,
 * and tests that change an answer, a preference or a static flag set it back before they end. Most
 * tests finish with start.Home() so the next test in the collection begins on the home screen.
 */
using System.Collections.Generic;
using System.Reflection;
using PureMVC.Patterns;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// xUnit runs the classes of one collection one after another and hands them the same fixture,
	/// so the game state in start carries over from test to test.
	/// </summary>
	[Collection("Start")]
	public class AccountSettingsTests : System.IDisposable
	{
		const string Root = "MainContainer/RootPanel/";
		/// <summary>
		/// The toolbar's buttons are cloned from one template; the [n] suffix, used with every path
		/// below, picks one clone by its index.
		/// </summary>
		const string SideBar = Root + "toolBarPanel/train/template(Clone)";

		/// <summary>
		/// The fixture owns the running game, the host that sends input to it, the recorded
		/// requests and the answers to them.
		/// </summary>
		readonly StartFixture start;

		public AccountSettingsTests(StartFixture start)
		{
			this.start = start;
			// Errors seen by an earlier test are cleared here so they can't fail this one.
			start.errors.seen.Clear();
		}

		/** A request that found no answer in the data fails the test. */
		public void Dispose()
		{
			// Runs after each test, so a request the test caused that had no answer fails that
			// test rather than a later one.
			start.CheckAnswers();
		}

		static Facade Game
		{
			// The facade is a process-wide singleton, so notifications sent here reach the same
			// game that the host drives.
			get { return ApplicationFacade.Instance; }
		}

		static PlayerPrefsProxy Prefs
		{
			// Looked up on each use; the as cast gives null if the registered proxy is missing or
			// has another type.
			get { return Game.RetrieveProxy(PlayerPrefsProxy.NAME) as PlayerPrefsProxy; }
		}

		void OpenSettings()
		{
			// Starts from home so the settings button exists whatever screen the last test left
			// open.
			start.Home();
			start.host.Send(Root + "homePanel", "OnSettingButtonClick", null);
			// Fails at once if the button press did not show the settings view, before any later
			// step depends on it.
			Assert.True(MainContainer._instance.settingView.gameObject.activeInHierarchy);
		}

		string Confirmation()
		{
			return start.Show(Root + "confirmDialogPanel/desc");
		}

		void CloseConfirmation()
		{
			// Closing by notification works whichever button the dialog shows; the short wait lets
			// the hide take effect before the next step.
			Game.SendNotification("hideConfirmation");
			start.host.Wait(0.1f);
		}

		/** Runs the steps on the game started with the sign-in answer that holds these fields too (after its "showTOS"). */
		void SignedInWith(string fields, System.Action steps)
		{
			// Reads the sign-in answer from the fixture's data folder each time, so a change to
			// that file reaches every test using it.
			string signin = System.IO.File.ReadAllText(System.IO.Path.Combine(start.data, "UserService.signin.json"));
			// The extra fields go in by text replacement right after the exact text "showTOS":
			// false, so fields "a": 1 gives "showTOS": false, "a": 1,. If the file spaces it
			// differently, nothing is replaced and the game starts with the plain answer.
			start.StartingWith(steps, "UserService.signin", signin.Replace("\"showTOS\": false,", "\"showTOS\": false, " + fields + ","));
		}

		/** The answer of the start's sign-in, as ApplicationProxy keeps it. */
		static UserVO SignedIn()
		{
			// Reads the private field by reflection; if it is renamed, GetField returns null and
			// the call throws instead of returning null.
			return typeof(ApplicationProxy).GetField("signUserVO", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(Game.RetrieveProxy("ApplicationProxy")) as UserVO;
		}

		[Fact]
		public void SettingsOpenFromTheHomeScreenAndKeepTheMusicChoice()
		{
			OpenSettings();
			// The first on checkbox is music and the second is sound, as the asserts below read
			// them.
			Assert.Contains("checkboxOn checked=True", start.Show(Root + "settingView/checkboxOn[0]"));
			// the music's on and off are one switch, apart from the sound's
			start.host.Click(Root + "settingView/checkboxOff[0]");
			// Pressing off for music must leave the sound preference on, which shows the two
			// switches don't share state.
			Assert.False(Prefs.Music);
			Assert.True(Prefs.Sfx);
			Assert.Contains("checkboxOn checked=False", start.Show(Root + "settingView/checkboxOn[0]"));
			Assert.Contains("checkboxOn checked=True", start.Show(Root + "settingView/checkboxOn[1]"));
			start.host.Click(Root + "settingView/checkboxOn[0]");
			Assert.True(Prefs.Music);
			// Music is turned back on first, so later tests see the preference as it was.
			start.Home();
		}

		[Fact]
		public void PrivetorLoginSendsTheFormAndShowsAFailedLogin()
		{
			OpenSettings();
			// The failing answer is set before the form is sent; code 10001 must come out as the
			// generic login error.
			start.Answer("UserService.loginPrivetor", "{\"success\":false,\"code\":10001,\"action\":\"UserService.loginPrivetor\"}");
			start.host.Input(Root + "settingView/inputPrivetorId", "a@b.example");
			start.host.Input(Root + "settingView/inputPassword", "secret12");
			start.host.Send(Root + "settingView", "login", null);
			start.host.Wait(0.2f);
			// The form is URL-encoded, so the typed @ appears as %40 in the recorded body.
			Assert.Contains("email=a%40b.example&password=secret12", start.Sent("UserService.loginPrivetor"));
			// A failed login is shown in the confirmation dialog, which is closed next so it won't
			// cover the home screen.
			Assert.Contains("error.login.generic", Confirmation());
			CloseConfirmation();
			start.Home();
		}

		[Fact]
		public void SignUpShowsItsRewardAndAFailedSignUpShowsWhy()
		{
			OpenSettings();
			start.host.Send(Root + "settingView", "signUp", null);
			start.host.Wait(0.2f);
			// Opening sign-up must first ask the server for the sign-up rewards, and the reward
			// row then shows x50.
			Assert.NotNull(start.Sent("GameService.getSignupPrivetorRewards"));
			Assert.Contains("number label=\"x50\"", start.Show(Root + "settingSignUpView/rewardParent"));
			// Code 112288 is the answer whose text the sign-up view shows in its server reply tip,
			// read below.
			start.Answer("UserService.signupPrivetor", "{\"success\":false,\"code\":112288,\"action\":\"UserService.signupPrivetor\"}");
			start.host.Input(Root + "settingSignUpView/email", "a@b.example");
			start.host.Input(Root + "settingSignUpView/password", "secret12");
			start.host.Input(Root + "settingSignUpView/confirmPassword", "secret12");
			start.host.Send(Root + "settingSignUpView", "OnClickSignup", null);
			start.host.Wait(0.2f);
			Assert.Contains("email=a%40b.example&password=secret12", start.Sent("UserService.signupPrivetor"));
			Assert.Contains("error.signup.exist", start.Show(Root + "settingSignUpView/tip_server_reply"));
			start.host.Send(Root + "settingSignUpView", "OnClickClose", null);
			// as SettingMediator has it, the next settings press after its sign-up only clears isSignUpShow
			start.Home();
			// This press only resets the sign-up flag and opens nothing, so Home below sees the
			// plain home screen.
			start.host.Send(Root + "homePanel", "OnSettingButtonClick", null);
			start.Home();
		}

		[Fact]
		public void ForgottenPasswordSendsTheEmailAndClosesWhenSent()
		{
			OpenSettings();
			// The link shown before login opens the password reset view, checked next.
			start.host.Click(Root + "settingView/BeforeLogin");
			Assert.True(MainContainer._instance.resetPwdView.gameObject.activeInHierarchy);
			start.host.Input(Root + "resetPwdView/inputEmail", "a@b.example");
			start.host.Send(Root + "resetPwdView", "OnClickConfirm", null);
			start.host.Wait(0.2f);
			Assert.Contains("email=a%40b.example", start.Sent("UserService.resetAccountPassword"));
			// The reset view closes only after the server answers, which is why the wait above
			// comes first.
			Assert.False(MainContainer._instance.resetPwdView.gameObject.activeInHierarchy);
			start.Home();
		}

		[Fact]
		public void LanguageScreenListsTheLanguagesAndAnotherOneAsksToRestart()
		{
			OpenSettings();
			// The first toolbar button on the settings screen opens the language list.
			start.host.Click(SideBar + "[0]");
			string shown = start.Show(Root + "settingLangView/uiTable");
			Assert.Contains("label=\"English\"", shown);
			Assert.Contains("label=\"Deutsch\"", shown);
			// The second row is picked and the same toolbar button then saves it, storing "de".
			start.host.Click(Root + "settingLangView/uiTable/itemPrefab(Clone)[1]");
			start.host.Click(SideBar + "[0]");
			Assert.Equal("de", Prefs.Lang);
			// Picking a language other than the one in use asks for a restart in the confirmation
			// dialog.
			Assert.Contains("restart", Confirmation());
			// English and the switch flag are put back before the restart, so the restarted game
			// and later tests run in English.
			Prefs.Lang = "en";
			Prefs.switchAppLang = false;
			start.ConfirmRestart();
		}

		[Fact]
		public void LanguageSavedUnchangedGoesBackWithoutARestart()
		{
			OpenSettings();
			// Opens the language list with the same button that saves it further down.
			start.host.Click(SideBar + "[0]");
			// English, the language in use, picked again
			start.host.Click(Root + "settingLangView/uiTable/itemPrefab(Clone)[0]");
			start.host.Click(SideBar + "[0]");
			Assert.Equal("en", Prefs.Lang);
			// Saving the language already in use leaves the switch flag unset, so no restart is
			// asked.
			Assert.False(Prefs.switchAppLang);
			Assert.False(MainContainer._instance.settingLangView.gameObject.activeInHierarchy);
			Assert.True(MainContainer._instance.settingView.gameObject.activeInHierarchy);
			// No dialog must be left open and the settings view must be back in front.
			Assert.False(MainContainer._instance.confirmDialogPanel.gameObject.activeInHierarchy);
			start.Home();
		}

		[Fact]
		public void ClearingTheCachedDataAsksFirst()
		{
			OpenSettings();
			// The sixth toolbar button asks to clear the cached data.
			start.host.Click(SideBar + "[5]");
			Assert.Contains("setting.reset.description", Confirmation());
			start.host.Send(Root + "confirmDialogPanel", "OnClickCancel", null);
			// Cancelling must leave the stored "GDS" value at "1", which shows nothing was
			// cleared.
			Assert.Equal("1", PlayerPrefs.GetString("GDS"));
			start.Home();
		}

		[Fact]
		public void PrivacyAndTermsOpenTheirPages()
		{
			OpenSettings();
			start.host.Click(Root + "settingView/privacyGO");
			start.host.Send(Root + "settingView", "OnTOSClicked", null);
			// Application.openedURLs lists each URL the game asked to open, so both pages can be
			// checked after both presses.
			Assert.Contains(SettingView.TRUSTeURL, Application.openedURLs);
			Assert.Contains(SettingView.ToSURL, Application.openedURLs);
			start.Home();
		}

		[Fact]
		public void GooglePlayShowsTheSignedInAccountOnly()
		{
			OpenSettings();
			// The fourth toolbar button shows the Google Play section; with
			// GoogleGameCenter.Authenticated false the account name stays hidden.
			start.host.Click(SideBar + "[3]");
			start.host.Send(Root + "settingView", "ClickAchievment", null);
			Assert.False(MainContainer._instance.settingView.googleUserName.gameObject.activeSelf);
			// Once signed in, the name appears after a short wait, as the view picks up the change
			// during its updates.
			GoogleGameCenter.Authenticated = true;
			start.host.Wait(0.1f);
			Assert.True(MainContainer._instance.settingView.googleUserName.gameObject.activeSelf);
			// Set back to signed out so later tests don't inherit a signed-in account.
			GoogleGameCenter.Authenticated = false;
			start.Home();
		}

		[Fact]
		public void FacebookLinkShowsTheSignedOutAnswer()
		{
			OpenSettings();
			// The third toolbar button links KBFacebook, and while signed out its answer appears
			// in the confirmation dialog.
			start.host.Click(SideBar + "[2]");
			Assert.Contains("signed out", Confirmation());
			CloseConfirmation();
			start.Home();
		}

		[Fact]
		public void SignedInFacebookIdAsksToSwitchToItsAccount()
		{
			// The login result goes straight to KBFacebook; the game then asks getOpenIdInfo with
			// the id, token and type from this text.
			KBFacebook.Instance.OnLoginSuccess("{\"openId\":\"fb-1\",\"type\":\"facebook\",\"token\":\"tok\"}");
			start.host.Wait(0.2f);
			Assert.Contains("openid=fb-1&token=tok&type=facebook", start.Sent("UserService.getOpenIdInfo"));
			// The open id belongs to another account, so the game offers to switch to it.
			Assert.Contains("settings.gamecenter.tip.login", Confirmation());
			start.host.Send(Root + "confirmDialogPanel", "OnClickCancel", null);
			// Cancelling keeps the current naid and counts one prompt under
			// "promot_times_facebook".
			Assert.Equal("n-1001", Prefs.Naid);
			Assert.Equal(1, PlayerPrefs.GetInt("promot_times_facebook"));
		}

		[Fact]
		public void RealmListAtSignInSwitchesToThePickedRealm()
		{
			// The extra "track" field in the sign-in answer opens realm selection during startup,
			// so the steps run on that screen.
			SignedInWith("\"track\": {\"toSelectWorld\": 1}", () =>
			{
				string realms = start.Show(Root + "RealmSelection(Clone)/TableArea");
				Assert.Contains("Language label=\"Deutsch\"", realms);
				Assert.Contains("PlayerName label=\"Player\"", realms);
				// The second realm row is picked and the OK press confirms the switch, sent as
				// desiredWorld=2.
				start.host.Click(Root + "RealmSelection(Clone)/TableArea/ItemPrefab(Clone)[1]");
				start.host.Send(Root + "confirmDialogPanel", "OnClickOK", null);
				start.host.Wait(0.2f);
				Assert.Contains("desiredWorld=2", start.Sent("UserService.changeLoginServer"));
			});
		}

		[Fact]
		public void RealmsSortByIdLanguageNameAndLastLogin()
		{
			// Three realm items that differ in world id, language, name and seconds since last
			// login, built by Realm below.
			Transform a = Realm(2, "de", "Zed", 50), b = Realm(1, "en", "Amy", 500), c = Realm(3, "de", "Amy", 50);
			// World 2 against world 1 gives a positive result.
			Assert.True(RealmSelectionManager.SortByRealmID(a, b) > 0);
			Assert.True(RealmSelectionManager.SortByRealmLanguage(a, b) > 0);
			// a and c share "de", and the comparer still puts a first.
			Assert.True(RealmSelectionManager.SortByRealmLanguage(a, c) < 0);
			// "Zed" against "Amy" gives a negative result; b and c share "Amy", and b still comes
			// first.
			Assert.True(RealmSelectionManager.SortByPlayerName(a, b) < 0);
			Assert.True(RealmSelectionManager.SortByPlayerName(b, c) < 0);
			// With 50 against 500 seconds a comes first, and against c's equal 50 it still comes
			// first.
			Assert.True(RealmSelectionManager.SortByLoginTime(a, b) < 0);
			Assert.True(RealmSelectionManager.SortByLoginTime(a, c) < 0);
			// A transform without a RealmSelectionItem compares equal to any realm.
			Assert.Equal(0, RealmSelectionManager.SortByRealmID(a, new GameObject("blank").transform));
		}

		static Transform Realm(int world, string language, string name, int seconds)
		{
			GameObject go = new GameObject("realm" + world);
			// The comparers read only MyInfo, so an item with no view setup is enough.
			go.AddComponent<RealmSelectionItem>().MyInfo = new RealmInfo { WorldID = world, Language = language, PlayerName = name, SecondsSinceLastLogin = seconds };
			return go.transform;
		}

		[Fact]
		public void NewPlayerGoesThroughTheStoryFactionAndGuidedStepsToHome()
		{
			start.Home();
			// The tutorial flag and status are changed to replay it as a new player and set back
			// at the end of the test.
			FTEProxy fte = Game.RetrieveProxy(FTEProxy.NAME) as FTEProxy;
			int flag = FTEProxy.currFteFlag;
			FTEProxy.currFteFlag = 0;
			Prefs.FTEStatus = 0;
			// Sending signInOk with the user kept from startup runs the post-sign-in path again,
			// now with the tutorial unfinished.
			Game.SendNotification("signInOk", SignedIn());
			start.host.Wait(0.1f);
			// Clicks through the story until its panel closes, at most six times, so a story that
			// never closes can't loop forever.
			for (int i = 0; i < 6 && MainContainer._instance.storyBoardPanel.gameObject.activeInHierarchy; i++)
			{
				start.host.Click(Root + "storyBoardPanel");
			}
			// The story's end is reported to the server as step 30 of tutorial 0.
			Assert.Contains(start.Requests, r => r.Contains("action=BIService.fte&fte=0&step=30"));
			Assert.Contains("label=\"@_common.faction1.name\"", start.Show(Root + "factionPanel/facrionName0"));
			start.host.Click(Root + "factionPanel/factionList0");
			Assert.Contains("lb_hp label=\"100\"", start.Show(Root + "factionDescPanel/cardRoot"));
			// The same toolbar button is pressed twice to confirm the faction and go on.
			start.host.Click(SideBar + "[0]");
			start.host.Click(SideBar + "[0]");
			start.host.Wait(0.3f);
			Assert.True(MainContainer._instance.homePanel.gameObject.activeInHierarchy);
			Assert.Contains("This is your home.", start.Show(Root + "ftePanel/guideText"));
			start.host.Click(Root + "ftePanel/guideTips");
			Assert.Contains("Your currencies", start.Show(Root + "ftePanel/hintCurrencyPrefab(Clone)/titleLabel"));
			// Pressing the currency hint shows the card reward on the home panel.
			start.host.Click(Root + "ftePanel/hintCurrencyPrefab(Clone)/itemTable/currencyItemPrefab(Clone)");
			Assert.Contains("lb_name label=\"Admiral\"", start.Show(Root + "homePanel/FTECardRewardIntroViewObj/CardRoot"));
			start.host.Click(Root + "ftePanel/highLightPrefab(Clone)/hightLight");
			start.host.Wait(0.3f);
			// The last highlighted press completes tutorial 0 on the server and closes the
			// tutorial panel.
			Assert.Contains("FTEId=0&", start.Sent("UserService.completeFTE"));
			Assert.False(MainContainer._instance.ftePanel.gameObject.activeInHierarchy);
			start.Home();
			Assert.True(MainContainer._instance.homePanel.gameObject.activeInHierarchy);
			// After returning home the card reward view must be gone from the home panel.
			Assert.DoesNotContain("FTECardRewardIntroViewObj", start.Show(Root + "homePanel"));
			// Restores the flag saved above and switches off every step of the first stage so the
			// tutorial won't start again in later tests.
			fte.UpdateActive(flag, FTEProxy.curFteEx);
			fte.stages[0].steps.ForEach(step => step.active = false);
			Prefs.FTEStatus = 1;
		}

		void OpenInventory()
		{
			start.Home();
			// The short wait lets the inventory data arrive before the view is checked.
			start.host.Send(Root + "homePanel", "OnInventoryButtonClick", null);
			start.host.Wait(0.2f);
			Assert.True(MainContainer._instance.InventoryViewObj.gameObject.activeInHierarchy);
		}

		[Fact]
		public void BackpackShowsItsItemsAndUsesAndSellsThem()
		{
			OpenInventory();
			// The first item is held twice; selling one must send itemId 7 with count 1 and leave
			// x1.
			Assert.Contains("number label=\"x2\"", start.Show(Root + "InventoryViewObj/DraggablePages"));
			start.host.Click(Root + "InventoryViewObj/SellItemTrigger");
			start.host.Click(Root + "InventoryViewObj/sellBox(Clone)/go_confirm");
			start.host.Wait(0.2f);
			Assert.Contains("itemId=7&itemCount=1", start.Sent("ItemService.sellItem"));
			Assert.Contains("number label=\"x1\"", start.Show(Root + "InventoryViewObj/DraggablePages"));
			// Using the item sends the same id and count to useItemEx.
			start.host.Send(Root + "InventoryViewObj", "UseItem", null);
			start.host.Wait(0.2f);
			Assert.Contains("itemId=7&itemCount=1", start.Sent("ItemService.useItemEx"));
			start.Home();
		}

		[Fact]
		public void BackpackUnlocksAPageForGems()
		{
			OpenInventory();
			// The second toolbar button on the inventory offers a page unlock, whose cost is shown
			// as 50.
			start.host.Click(SideBar + "[1]");
			Assert.Contains("50", start.Show(Root + "InventoryViewObj/addPromotePrefab(Clone)/lb_num"));
			start.host.Send(Root + "InventoryViewObj/addPromotePrefab(Clone)", "OnAddClick", null);
			start.host.Wait(0.2f);
			Assert.NotNull(start.Sent("ItemService.unLockInventorySlots"));
			start.Home();
		}

		[Fact]
		public void CardVaultShowsItsCardsAndItemsAndCollectsOne()
		{
			OpenInventory();
			// The first toolbar button switches to the card vault, whose items load after the
			// wait.
			start.host.Click(SideBar + "[0]");
			start.host.Wait(0.2f);
			string vault = start.Show(Root + "InventoryGlobalViewObj/DraggablePages");
			Assert.Contains("number label=\"x1\"", vault);
			Assert.Contains("number label=\"x3\"", vault);
			// Collecting from the vault sends collectCardtoDeck.
			start.host.Click(Root + "InventoryGlobalViewObj/LootTrigger");
			start.host.Wait(0.2f);
			Assert.NotNull(start.Sent("PackService.collectCardtoDeck"));
			start.Home();
		}

		[Fact]
		public void CardVaultSellsTheChosenItem()
		{
			OpenInventory();
			start.host.Click(SideBar + "[0]");
			start.host.Wait(0.2f);
			// Path of the vault's item slots on the current page; [0] and [1] pick the first and
			// second slot.
			string items = Root + "InventoryGlobalViewObj/DraggablePages/PagePrefab(Clone)/ItemsRoot/ItemPrefab(Clone)";
			start.host.Click(items + "[0]");
			start.host.Click(items + "[1]");
			start.host.Click(Root + "InventoryGlobalViewObj/go_sellButton");
			start.host.Click(Root + "InventoryGlobalViewObj/sellBoxPrefab(Clone)/go_confirm");
			start.host.Wait(0.2f);
			// Decoded, the content is 1_7:0:1, followed by the next field; the chosen item goes
			// from x3 to x2 after the sale.
			Assert.Contains("content=1_7%3A0%3A1&", start.Sent("PackService.sellCardtoDeck"));
			Assert.Contains("number label=\"x2\"", start.Show(items + "[1]"));
			start.Home();
		}

		[Fact]
		public void CardVaultCollectsItsPageCardsIncluded()
		{
			// room for the page's card, as the sign-in gives it (other answers may replace the player's info)
			start.Restart();
			OpenInventory();
			start.host.Click(SideBar + "[0]");
			start.host.Wait(0.2f);
			// The first press opens the vault; the second collects the page, cards included.
			start.host.Click(SideBar + "[0]");
			start.host.Wait(0.2f);
			// Decoded, the content is 2_85:1:1,1_7:3, two entries joined by a comma.
			Assert.Contains("content=2_85%3A1%3A1%2C1_7%3A3&", start.Sent("PackService.collectCardtoDeck"));
			// After collecting, no slot on the page shows a count.
			Assert.DoesNotContain("number label=\"x", start.Show(Root + "InventoryGlobalViewObj/DraggablePages"));
			start.Home();
		}

		[Fact]
		public void ProfileRenameSendsTheTypedNameAndShowsTheNewOne()
		{
			// The player info and the refusing answer from the data file are kept so both can be
			// restored once the rename is done.
			PlayerInfo before = PlayerInfoProxy.GetPlayerInfo();
			string refused = System.IO.File.ReadAllText(System.IO.Path.Combine(start.data, "UserService.changeName.json"));
			// The default answer accepts the rename for this test.
			start.Answer("UserService.changeName", DefaultAnswer("UserService.changeName"));
			start.Home();
			start.host.Send(Root + "homePanel", "OnLeadAvatarClick", null);
			start.host.Input(Root + "playerInfoPanel/in_name", "Quill");
			start.host.Click(Root + "playerInfoPanel/btn_rename");
			start.host.Wait(0.2f);
			// Typing "Quill" sends the name PlayerQuill, and the panel shows that name once the
			// answer arrives.
			Assert.Contains("name=PlayerQuill", start.Sent("UserService.changeName"));
			Assert.Contains("userName label=\"PlayerQuill\"", start.Show(Root + "playerInfoPanel"));
			// Restores the refusing answer and the old player info for later tests.
			start.Answer("UserService.changeName", refused);
			Game.SendNotification("userInfoUpdate", before);
			start.Home();
		}

		[Fact]
		public void OtherPlayersProfileShowsTheirInfo()
		{
			// a guild member's info, from the members tab
			start.Home();
			// The sixth toolbar button on home opens the guild, and the members tab opens next.
			start.host.Click(SideBar + "[5]");
			start.host.Wait(0.2f);
			start.host.Send(Root + "guildMainView", "OnMembersPageClicked", "true");
			start.host.Wait(0.2f);
			// The second member is chosen, and their info is asked for with uid 1002.
			start.host.Click(Root + "guildMainView/membersPageView/table/itemPrefab(Clone)[1]");
			start.host.Send(Root + "guildMainView/membersPageView", "OnPlayerInfoClicked", null);
			start.host.Wait(0.2f);
			Assert.Contains("other=1002", start.Sent("UserService.getOtherInfo"));
			string shown = start.Show(Root + "playerInfoPanel");
			Assert.Contains("label=\"2002\"", shown);
			// Another player's profile has no rename button.
			Assert.DoesNotContain("btn_rename", shown);
			start.Home();
		}

		[Fact]
		public void PointsGoToApAndBpAndAreSaved()
		{
			// a player with two points to give (the sign-in's playerInfo)
			string signin = System.IO.File.ReadAllText(System.IO.Path.Combine(start.data, "UserService.signin.json"));
			start.StartingWith(() =>
			{
				start.host.Send(Root + "homePanel", "OnLeadAvatarClick", null);
				start.host.Click(Root + "playerInfoPanel/btn_points");
				Assert.Contains("label=\"2\"", start.Show(Root + "pointDispatchPanel/lb_points"));
				// One point goes to AP and one to BP, leaving none.
				start.host.Click(Root + "pointDispatchPanel/btn_ap_add");
				start.host.Click(Root + "pointDispatchPanel/btn_bp_add");
				start.host.Click(Root + "pointDispatchPanel/btn_bp_add");
				Assert.Contains("label=\"0\"", start.Show(Root + "pointDispatchPanel/lb_points"));
				start.host.Click(Root + "pointDispatchPanel/btn_save");
				start.host.Wait(0.2f);
				// Saving sends both allocations in one request.
				Assert.Contains("AP=1&BP=1", start.Sent("UserService.allocatePoints"));
				// the answer's player info: the points spent on AP and BP
				string shown = start.Show(Root + "pointDispatchPanel");
				// The values shown come from the answer's player info, not from the local counts.
				Assert.Contains("lb_points label=\"0\"", shown);
				Assert.Contains("lb_ap label=\"31\"", shown);
				Assert.Contains("lb_bp label=\"11\"", shown);
			}, "UserService.signin", signin.Replace("\"playerInfo\": {", "\"playerInfo\": {\"points\": 2, "));
		}

		[Fact]
		public void AnswerAskingForTheCheckShowsItAndSendsThePassedCheck()
		{
			start.Home();
			// Any answer carrying limitOpInfo opens the check, here with three tries for "quest"
			// and parameter "p-7".
			start.Answer("Test.verify", "{\"success\":true,\"action\":\"Test.verify\",\"limitOpInfo\":{\"canTry\":3,\"checkOp\":\"quest\",\"parameter\":\"p-7\"}}");
			// A request posted straight through the connection with an action that has no other
			// use, so only the check's handling is tested.
			DServerConnection.instance.Post<BaseVO>("gateway.php", new Dictionary<string, string> { { "action", "Test.verify" } }, vo => { });
			start.host.Wait(0.2f);
			Assert.True(MainContainer._instance.verifyCodeViewObj.gameObject.activeInHierarchy);
			start.host.Click(Root + "verifyCodeViewObj/mVerifyCircle");
			start.host.Wait(0.2f);
			// Passing the check sends its op, parameter and result 1, and the view closes.
			Assert.Contains("checkOp=quest&param=p-7&result=1", start.Sent("VerifyCodeService.verify"));
			Assert.False(MainContainer._instance.verifyCodeViewObj.gameObject.activeInHierarchy);
			start.Home();
		}

		[Fact]
		public void HelpListsItsTopicsAndShowsTheTappedOne()
		{
			OpenSettings();
			// The fifth toolbar button opens help, whose first topic title is "Cards".
			start.host.Click(SideBar + "[4]");
			Assert.Contains("label=\"Cards\"", start.Show(Root + "helpView/title"));
			start.host.Click(Root + "helpView/sideList/topic2");
			Assert.Contains("Quests cost energy", start.Show(Root + "helpView/content"));
			start.Home();
		}

		[Fact]
		public void ArenaTimerAsksToUseItsItemAndEntersTheArenaAgain()
		{
			start.Home();
			// The fourth toolbar button opens the arena mode selection.
			start.host.Click(SideBar + "[3]");
			start.host.Send(Root + "arenaModeSelectionViewObj", "OnSelectArena", null);
			start.host.Click(Root + "arenaLobby/enterButton");
			start.host.Wait(0.5f);
			// Counts the requests so far; only those after this point are searched below.
			int sent = start.requests.Count;
			start.host.Send(Root + "smallArenaView", "OnTimerClick", null);
			start.host.Wait(0.1f);
			Assert.True(MainContainer._instance.useItemPromptPanel.gameObject.activeInHierarchy);
			start.host.Click(Root + "useItemPromptPanel/useButton");
			start.host.Wait(0.5f);
			// Using the timer item sends item 9 and then enters the small arena again.
			Assert.Contains(start.requests.GetRange(sent, start.requests.Count - sent), r => r.Contains("itemId=9"));
			Assert.Contains(start.requests.GetRange(sent, start.requests.Count - sent), r => r.Contains("action=ArenaService.enterSmallArena"));
			Assert.False(MainContainer._instance.useItemPromptPanel.gameObject.activeInHierarchy);
			start.Home();
		}

		[Fact]
		public void ItemThatLevelsUpShowsTheNewLevel()
		{
			// The player info is kept to restore after the level-up answer below replaces it.
			PlayerInfo before = PlayerInfoProxy.Instance().data;
			OpenInventory();
			// The use answer brings level 2 and maxAP 12 with a levelup field, which shows the
			// level-up panel with those values.
			start.Answer("ItemService.useItemEx", "{\"success\":true,\"action\":\"ItemService.useItemEx\",\"playerInfo\":{\"uid\":\"1001\",\"name\":\"Player\",\"level\":2,\"gems\":100,\"maxAP\":12,\"fte\":1,\"levelup\":{}}}");
			start.host.Send(Root + "InventoryViewObj", "UseItem", null);
			start.host.Wait(0.2f);
			Assert.Contains("label=\"2\"", start.Show(Root + "levelUpAnimPanel/lb_level"));
			Assert.Contains("label=\"12\"", start.Show(Root + "levelUpAnimPanel/lb_ap"));
			start.host.Click(Root + "levelUpAnimPanel");
			Assert.False(MainContainer._instance.levelUpAnimPanel.gameObject.activeInHierarchy);
			// Switched to a plain success answer, and the old player info is put back.
			start.Answer("ItemService.useItemEx", "{\"success\":true,\"action\":\"ItemService.useItemEx\"}");
			PlayerInfoProxy.Instance().data = before;
			start.Home();
		}

		[Fact]
		public void BannedOrSuspendedAccountIsTold()
		{
			// Code 3001 on any answer opens the ban dialog, which shows that code.
			start.Answer("Test.ban", "{\"success\":false,\"code\":3001,\"action\":\"Test.ban\"}");
			DServerConnection.instance.Post<BaseVO>("gateway.php", new Dictionary<string, string> { { "action", "Test.ban" } }, vo => { });
			start.host.Wait(0.2f);
			Assert.True(MainContainer._instance.userBanDialog.gameObject.activeInHierarchy);
			Assert.Contains("3001", start.Show(Root + "userBanDialog/desc"));
			// Closed by hand and the screen mask hidden, as the dialog offers no way back to home
			// here.
			MainContainer._instance.userBanDialog.gameObject.SetActive(false);
			MainContainer.ShowScreenMask(false);
		}

		[Fact]
		public void WarningOnAnInvitedMemberCancelsTheInvitation()
		{
			start.Home();
			start.host.Click(SideBar + "[3]");
			start.host.Wait(0.5f);
			start.host.Send(Root + "arenaModeSelectionViewObj", "OnSelectTournament", null);
			start.host.Wait(0.5f);
			// The second tournament entry is the 3v3 enrollment with its member grid.
			start.host.Send(Root + "tournamentSelectionViewObj/listTable/itemTemplate(Clone)[1]", "OnClickEnter", null);
			start.host.Wait(0.5f);
			string member = Root + "tournament3v3Obj/enrollView/grid/itemPrefab(Clone)[1]";
			// The first invite press invites the member; the second, once the invite is pending,
			// asks to cancel it.
			start.host.Send(member, "OnClickInvite", null);
			start.host.Wait(0.5f);
			start.host.Send(member, "OnClickInvite", null);
			Assert.Contains("teamleague.hintboard.cancelinvitation", start.Show(Root + "warningDialogPanel/desc"));
			start.host.Click(Root + "warningDialogPanel/buttonOk");
			start.host.Wait(0.5f);
			// OK on the warning cancels the invite for uid 4002.
			Assert.Contains("inviteUid=4002&", start.Sent("PvpFightingService.cancelInvite"));
			Assert.False(MainContainer._instance.warningDialogPanel.gameObject.activeInHierarchy);
			start.Home();
		}

		/** The home's event centre with one event, whose "go now" sends its direct. */
		void GoToEvent(string direct)
		{
			// The fixture's answer is kept so it can be put back once the panel has loaded.
			string kept = System.IO.File.ReadAllText(System.IO.Path.Combine(start.data, "GameService.getEventCenterInfo.json"));
			// One event, always on, whose direct is the given text; the "go now" press sends that
			// direct.
			start.Answer("GameService.getEventCenterInfo", "{\"success\":true,\"action\":\"GameService.getEventCenterInfo\",\"EventItems\":[{\"id\":8,\"name\":\"Kabam ID\",\"isAlways\":true,\"direct\":\"" + direct + "\"}]}");
			start.Home();
			start.host.Send(Root + "homePanel", "OnEventCenterClick", null);
			start.host.Wait(0.5f);
			// Restored before "go now", so any later fetch of the event list gets the usual
			// answer.
			start.Answer("GameService.getEventCenterInfo", kept);
			start.host.Click(Root + "eventCenterPanel/goNow");
			start.host.Wait(0.5f);
		}

		[Fact]
		public void KidPanelOpensFromAnEventAndShowsAFailedLogin()
		{
			GoToEvent("module_kid");
			// Set before the login so it fails with 10001; the default answer is restored once the
			// request has been sent.
			start.Answer("UserService.loginPrivetor", "{\"success\":false,\"code\":10001,\"action\":\"UserService.loginPrivetor\"}");
			start.host.Input(Root + "kidView/email", "a@b.example");
			start.host.Input(Root + "kidView/password", "secret12");
			start.host.Click(Root + "kidView/loginButton");
			start.host.Wait(0.2f);
			start.Answer("UserService.loginPrivetor", DefaultAnswer("UserService.loginPrivetor"));
			Assert.Contains("email=a%40b.example&password=secret12", start.Sent("UserService.loginPrivetor"));
			Assert.Contains("error.login.generic", start.Show(Root + "kidView/errorTip"));
			start.host.Click(Root + "kidView/closeButton");
			// Closing the view is followed by closing any confirmation it may have left.
			Assert.False(MainContainer._instance.kidView.gameObject.activeSelf);
			CloseConfirmation();
			start.Home();
		}

		[Fact]
		public void KidReloginOpensFromAnEventAndShowsAFailedLogin()
		{
			GoToEvent("module_kid_relogin");
			// Same failing answer as the kid panel test, sent here through the relogin window's
			// onLogin.
			start.Answer("UserService.loginPrivetor", "{\"success\":false,\"code\":10001,\"action\":\"UserService.loginPrivetor\"}");
			start.host.Input(Root + "kidRelogin/l_email", "a@b.example");
			start.host.Input(Root + "kidRelogin/l_pwd", "secret12");
			start.host.Send(Root + "kidRelogin", "onLogin", null);
			start.host.Wait(0.2f);
			start.Answer("UserService.loginPrivetor", DefaultAnswer("UserService.loginPrivetor"));
			Assert.Contains("email=a%40b.example&password=secret12", start.Sent("UserService.loginPrivetor"));
			Assert.Contains("error.login.generic", start.Show(Root + "kidRelogin/l_errorTip"));
			start.host.Click(Root + "kidRelogin/closeButton");
			Assert.False(MainContainer._instance.kidRelogin.gameObject.activeSelf);
			CloseConfirmation();
			start.Home();
		}

		static string DefaultAnswer(string action)
		{
			// Reads the action's answer from the data folder under the source root, not from the
			// fixture's data folder, to restore the usual answer.
			return System.IO.File.ReadAllText(System.IO.Path.Combine(Player.Host.SourceRoot(), "stubs", "GameServer", "data", action + ".json"));
		}

		[Fact]
		public void RaterAsksAfterARaidBossWinUntilTheAppIsRated()
		{
			// The boss battle answer is marked as a raid so a win asks for a rating afterwards.
			start.Answer("VSService.getVSInfo", DefaultAnswer("VSService.getVSInfo"));
			start.Answer("PVEService.battle", DefaultAnswer("PVEService.battle").Replace("\"boss\":{", "\"boss\":{\"type\":\"raid\","));
			start.Home();
			start.host.Send(Root + "homePanel", "OnBossClick", null);
			// The waits let the boss list load, the battle play and its result show before each
			// press.
			start.host.Wait(1f);
			start.host.Click(Root + "bossListPanel/bossListItemPrefab(Clone)/btn_battle");
			start.host.Wait(3f);
			start.host.Click(SideBar + "[0]");
			start.host.Wait(12f);
			start.host.Click(Root + "bossFightingPanel/go_result/resultPrefab(Clone)/go_exit");
			start.host.Wait(1f);
			// The plain battle answer is restored before checking the rater.
			start.Answer("PVEService.battle", DefaultAnswer("PVEService.battle"));
			Assert.True(MainContainer._instance.appIRaterView.gameObject.activeInHierarchy);
			start.host.Click(Root + "appIRaterView/rateButton");
			Assert.False(MainContainer._instance.appIRaterView.gameObject.activeInHierarchy);
			// After rating, asking for the rater again must not show it.
			Game.SendNotification("module_app_irater");
			Assert.False(MainContainer._instance.appIRaterView.gameObject.activeInHierarchy);
			start.Home();
		}

		[Fact]
		public void PictureDialogShowsItsPictureUntilClosed()
		{
			// the payment screen's VIP pop-up, as the shop's payment screen opens it
			start.Home();
			// The ninth toolbar button opens the shop, and the long wait lets its items load.
			start.host.Click(SideBar + "[8]");
			start.host.Wait(4f);
			start.host.Send(Root + "shopPanel/dragPanel_0/itemPrefab(Clone)[1]", "Buy", null);
			start.host.Wait(0.5f);
			start.host.Send(Root + "paymentPanel", "OnClickVipPopup", null);
			start.host.Wait(0.1f);
			// The VIP pop-up opens the picture dialog with that picture name.
			Assert.Equal("trigger_GrailKnight", MainContainer._instance.OTATextureDialogViewObj.AdPicName);
			start.host.Click(Root + "OTATextureDialogViewObj/closeObj");
			Assert.False(MainContainer._instance.OTATextureDialogViewObj.gameObject.activeInHierarchy);
			start.Home();
		}

		[Fact]
		public void SeasonMigrationLinkAppliesWithTheCardsKept()
		{
			start.Home();
			string file = System.IO.Path.Combine(start.data, "GameService.getEventCenterInfo.json");
			string events = System.IO.File.ReadAllText(file);
			// A single migration event is answered for the event list fetched when the panel
			// opens.
			start.Answer("GameService.getEventCenterInfo", "{\"success\":true,\"action\":\"GameService.getEventCenterInfo\",\"EventItems\":[{\"id\":7,\"name\":\"Season Migration\",\"isAlways\":true,\"direct\":\"migrationmediator_enter\"}]}");
			start.host.Send(Root + "homePanel", "OnEventCenterClick", null);
			start.host.Wait(1f);
			// Writes the read text back to the data file before the "go now" press.
			System.IO.File.WriteAllText(file, events);
			start.host.Click(Root + "eventCenterPanel/goNow");
			start.host.Wait(1f);
			Assert.NotNull(start.Sent("MigrationService.getInfo"));
			// Choosing the season puts the apply text on the toolbar's button, pressed next.
			start.host.Send(Root + "migrationObj", "OnSeasonS_Click", null);
			Assert.Contains("@_migrationmediator_apply", start.Show(Root + "toolBarPanel/train"));
			start.host.Click(SideBar + "[0]");
			start.host.Click(Root + "migrationObj/cardView/grid/cardPrefab(Clone)[1]");
			// Picking the second card shows it as one of two kept.
			Assert.Contains("countLabel label=\"1 / 2\"", start.Show(Root + "migrationObj/cardView"));
			start.host.Click(Root + "migrationObj/cardView/confirmButton");
			start.host.Wait(1f);
			// Unescaped, the request targets season 3 and keeps card 22.
			Assert.Contains("target=3&saveList=[22]&", System.Uri.UnescapeDataString(start.Sent("MigrationService.apply")));
			Assert.Contains("teamleague.button.enrolled", Confirmation());
			CloseConfirmation();
			start.Home();
		}

		[Fact]
		public void SignUpAndLoginFormsCheckTheirFields()
		{
			OpenSettings();
			start.host.Send(Root + "settingView", "signUp", null);
			start.host.Wait(0.2f);
			// Counts POST requests so the check below can tell that failing validation sent
			// nothing.
			int sent = start.requests.FindAll(r => r.StartsWith("POST")).Count;
			start.host.Input(Root + "settingSignUpView/password", "short");
			start.host.Input(Root + "settingSignUpView/confirmPassword", "other");
			start.host.Send(Root + "settingSignUpView", "OnClickSignup", null);
			string tips = start.Show(Root + "settingSignUpView");
			Assert.Contains("tip_email", tips);
			// The trailing space matches the password tip alone, since "tip_passwd" also occurs
			// inside "tip_passwd_confirm".
			Assert.Contains("tip_passwd ", tips);
			Assert.Contains("tip_passwd_confirm", tips);
			Assert.Equal(sent, start.requests.FindAll(r => r.StartsWith("POST")).Count);
			start.host.Send(Root + "settingSignUpView", "OnClickClose", null);
			start.Home();
			// This press only resets the sign-up flag, so OpenSettings below opens the view again.
			start.host.Send(Root + "homePanel", "OnSettingButtonClick", null);
			OpenSettings();
			sent = start.requests.FindAll(r => r.StartsWith("POST")).Count;
			start.host.Send(Root + "settingView", "login", null);
			// Login with empty fields is refused before sending, with the invalid input text in
			// the confirmation.
			Assert.Contains("setting.invalidinput", Confirmation());
			CloseConfirmation();
			start.host.Send(Root + "settingView", "relogin", null);
			start.host.Send(Root + "settingView/reloginWindow", "onLogin", null);
			// The relogin window refuses a missing password as too short, also without a request.
			Assert.Contains("setting.tip.shortpasswd", start.Show(Root + "settingView/reloginWindow/l_errorTip"));
			Assert.Equal(sent, start.requests.FindAll(r => r.StartsWith("POST")).Count);
			start.Home();
		}

		[Fact]
		public void PointResetAsksThenTakesThePointsBack()
		{
			start.Home();
			// Unlock data for this test only, cleared at its end, so the reset button acts.
			PlayerInfoProxy.GetPlayerInfo().unlockData = new[] { new UnlockDataVO { unlockID = 2, conditions = new[] { new UnlockCondition { count = 1 } } } };
			start.host.Send(Root + "homePanel", "OnLeadAvatarClick", null);
			start.host.Click(Root + "playerInfoPanel/btn_points");
			start.host.Click(Root + "pointDispatchPanel/btn_reset");
			// Reset asks first in a pop-up; OK sends reAllocatePoints and closes it.
			Assert.True(MainContainer._instance.pointDispatchPopUpPanel.gameObject.activeInHierarchy);
			start.host.Click(Root + "pointDispatchPopUpPanel/btn_ok");
			start.host.Wait(0.2f);
			Assert.NotNull(start.Sent("UserService.reAllocatePoints"));
			Assert.False(MainContainer._instance.pointDispatchPopUpPanel.gameObject.activeInHierarchy);
			PlayerInfoProxy.GetPlayerInfo().unlockData = null;
			start.Home();
		}

		[Fact]
		public void PointsStayWithinWhatIsLeft()
		{
			// a player with one point to give (the sign-in's playerInfo)
			string signin = System.IO.File.ReadAllText(System.IO.Path.Combine(start.data, "UserService.signin.json"));
			start.StartingWith(() =>
			{
				start.host.Send(Root + "homePanel", "OnLeadAvatarClick", null);
				start.host.Click(Root + "playerInfoPanel/btn_points");
				// With one point, taking from AP does nothing, and after giving it to AP, BP can't
				// take another.
				start.host.Click(Root + "pointDispatchPanel/btn_ap_sub");
				start.host.Click(Root + "pointDispatchPanel/btn_ap_add");
				start.host.Click(Root + "pointDispatchPanel/btn_bp_add");
				Assert.Contains("label=\"0\"", start.Show(Root + "pointDispatchPanel/lb_points"));
				Assert.Contains("+1", start.Show(Root + "pointDispatchPanel/lb_ap"));
				Assert.DoesNotContain("+", start.Show(Root + "pointDispatchPanel/lb_bp"));
				// Two takes give back only the one point given, so one point is left.
				start.host.Click(Root + "pointDispatchPanel/btn_ap_sub");
				start.host.Click(Root + "pointDispatchPanel/btn_ap_sub");
				Assert.Contains("label=\"1\"", start.Show(Root + "pointDispatchPanel/lb_points"));
				int sent = start.requests.FindAll(r => r.Contains("UserService.allocatePoints")).Count;
				start.host.Click(Root + "pointDispatchPanel/btn_save");
				// Saving with nothing allocated sends no request.
				Assert.Equal(sent, start.requests.FindAll(r => r.Contains("UserService.allocatePoints")).Count);
			}, "UserService.signin", signin.Replace("\"playerInfo\": {", "\"playerInfo\": {\"points\": 1, "));
		}

		[Fact]
		public void VerifyCheckFailsOnceItsTriesAreUsed()
		{
			start.Home();
			// Two tries for "pvp" with parameter "p-9"; the view shows 2 left.
			start.Answer("Test.verify2", "{\"success\":true,\"action\":\"Test.verify2\",\"limitOpInfo\":{\"canTry\":2,\"checkOp\":\"pvp\",\"parameter\":\"p-9\"}}");
			DServerConnection.instance.Post<BaseVO>("gateway.php", new Dictionary<string, string> { { "action", "Test.verify2" } }, vo => { });
			start.host.Wait(0.2f);
			Assert.Contains("label=\"2\"", start.Show(Root + "verifyCodeViewObj/mRemainNums"));
			// Two wrong presses use up the tries while the view stays open.
			start.host.Click(Root + "verifyCodeViewObj/mBackground");
			start.host.Click(Root + "verifyCodeViewObj/mBackground");
			Assert.True(MainContainer._instance.verifyCodeViewObj.gameObject.activeInHierarchy);
			// After the wait, one more wrong press fails the check with result 0 and closes the
			// view.
			start.host.Wait(2.1f);
			start.host.Click(Root + "verifyCodeViewObj/mBackground");
			start.host.Wait(0.2f);
			Assert.Contains("checkOp=pvp&param=p-9&result=0", start.Sent("VerifyCodeService.verify"));
			Assert.False(MainContainer._instance.verifyCodeViewObj.gameObject.activeInHierarchy);
			start.Home();
		}

		[Fact]
		public void UnlockSaysWhenNoPageIsLeft()
		{
			// 36 slots with an empty property list, so asking for a page says no more can be
			// unlocked.
			start.Answer("ItemService.getPrivateInventoryEx", "{\"success\":true,\"action\":\"ItemService.getPrivateInventoryEx\",\"slotNum\":36,\"slotCost\":{\"20\":50},\"properties\":[]}");
			OpenInventory();
			start.host.Click(SideBar + "[1]");
			Assert.Contains("unlock.feedback.failednomore", Confirmation());
			CloseConfirmation();
			// The usual inventory answer is restored from the source data folder.
			start.Answer("ItemService.getPrivateInventoryEx", System.IO.File.ReadAllText(System.IO.Path.Combine(Player.Host.SourceRoot(), "stubs", "GameServer", "data", "ItemService.getPrivateInventoryEx.json")));
			start.Home();
		}

		[Fact]
		public void TutorialStageStepsThroughItsTriggersAndSavesAtTheEnd()
		{
			// Records each begin and end step notification in order.
			Seen seen = new Seen("fte_begin_step", "fte_end_step");
			Game.RegisterMediator(seen);
			// A saved stage 7 with two steps: step 1 starts on "msg_go", step 2 on the auto
			// trigger once step 1 ends.
			FTEStage stage = new FTEStage(new FTEStageVO { stageID = "7", save = true, steps = new[]
			{
				new FTEStepVO { stepID = "1", triggerEvents = new[] { "msg_go" }, independentUI = true },
				new FTEStepVO { stepID = "2", triggerEvents = new[] { "fte_auto_trigger" }, independentUI = true },
			} });
			// Active with true, "msg_go" must not enter the stage; with false it does.
			stage.updateActive(true);
			stage.ProcessFTEMsg("msg_go");
			Assert.False(FTEProxy.IsInFTEStage());
			stage.updateActive(false);
			stage.ProcessFTEMsg("msg_other");
			Assert.False(FTEProxy.IsInFTEStage());
			stage.ProcessFTEMsg("msg_go");
			Assert.Equal("7", FTEProxy.curStageID);
			Assert.Equal("1", stage.GetCurrentStepID());
			// Finishing step 2 while step 1 is current changes nothing.
			stage.FinishStep("2");
			Assert.Equal("1", stage.GetCurrentStepID());
			stage.FinishStep("1");
			Assert.Equal("2", stage.GetCurrentStepID());
			// Finishing the last step ends the stage and, as it is saved, sends completeFTE with
			// id 7.
			stage.FinishStep("2");
			start.host.Wait(0.2f);
			Assert.False(FTEProxy.IsInFTEStage());
			// Each step sends a begin and an end, so two steps give four names.
			Assert.Equal(new[] { "fte_begin_step", "fte_end_step", "fte_begin_step", "fte_end_step" }, seen.names);
			Assert.Contains("FTEId=7", start.Sent("UserService.completeFTE"));
		}

		/// <summary>
		/// A mediator that only keeps the names of the notifications it was built with, in the
		/// order they came.
		/// </summary>
		class Seen : Mediator
		{
			readonly string[] interests;
			public readonly List<string> names = new List<string>();

			public Seen(params string[] interests) : base("AccountSettingsSeen")
			{
				this.interests = interests;
			}

			public override IList<string> ListNotificationInterests()
			{
				return interests;
			}

			public override void HandleNotification(PureMVC.Interfaces.INotification notification)
			{
				names.Add(notification.Name);
			}
		}
	}
}
