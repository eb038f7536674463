/*
 * Exercises the game's shared parts against the started game held by the shared fixture: dialogs,
 * the server connection and its errors, downloads, the sign-in choices at start, the back key and
 * push notices. A test sets up its case by swapping the fixture's answers, by posting requests
 * straight through DServerConnection, or by starting again with SignInWith. SignInWith reloads the
 * start scene with an edited sign-in answer and then puts the default answer back. Checks read
 * rendered text from start.Show and request bodies from start.Sent and start.requests. Tests that
 * change global state, such as the server address, the player prefs or the back-key responses, set
 * it back before they end.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/** The jobs of the common parts and the start, run from the started program; the start's choices come from sign-in answers that a test brings. */
	[Collection("Start")]
	public class CommonStartTests : System.IDisposable
	{
		/// <summary>
		/// The shared confirm dialog, where errors, offers and warnings show up and are answered
		/// with OnClickOK or OnClickCancel.
		/// </summary>
		const string CONFIRM = "MainContainer/RootPanel/confirmDialogPanel";
		/// <summary>
		/// The side bar's buttons by index. Their jobs change with the open screen.
		/// </summary>
		const string BAR = "MainContainer/RootPanel/toolBarPanel/train/template(Clone)";

		readonly StartFixture start;

		public CommonStartTests(StartFixture start)
		{
			this.start = start;
			start.errors.seen.Clear();
		}

		/** A request that found no answer in the data fails the test. */
		public void Dispose()
		{
			start.CheckAnswers();
		}

		static void Notify(string name, object body = null)
		{
			// The notification goes through the application facade to whatever handles that name.
			// The hotfix test uses it to start the config download.
			ApplicationFacade.Instance.SendNotification(name, body);
		}

		/** The game starts again (its start scene loaded) and signs in with the sign-in answer given (its playerInfo and chat as the default's), on the loading screen. */
		void SignInWith(string fields)
		{
			string signin = File.ReadAllText(Path.Combine(start.data, "UserService.signin.json"));
			// The regex swaps `"showTOS": false,` for the given fields plus a comma, so the fields
			// must set showTOS themselves, as every caller does. For example, `"showTOS":true`
			// becomes `"showTOS":true,` in the answer.
			start.Answer("UserService.signin", System.Text.RegularExpressions.Regex.Replace(signin, "\"showTOS\":\\s*false,", fields + ","));
			// Loading the start scene runs the whole start again: loading screen, sign-in, and
			// then home.
			Application.LoadLevel(Player.Host.START_SCENE);
			start.host.Wait(1f);
			// The default answer goes back after the one-second wait, so later sign-ins, such as
			// one after a restart, get the default.
			start.Answer("UserService.signin", signin);
		}

		[Fact]
		public void CloseButtonGoesBackToTheScreenBelow()
		{
			start.Home();
			start.host.Send("MainContainer/RootPanel/homePanel", "onVIPClick", null);
			start.host.Wait(1f);
			Assert.True(MainContainer._instance.vipObj.gameObject.activeInHierarchy);
			// The close button hides the VIP screen, and the home screen below shows again.
			start.host.Click("MainContainer/RootPanel/vipObj/CloseButton");
			start.host.Wait(0.2f);
			Assert.False(MainContainer._instance.vipObj.gameObject.activeInHierarchy);
			Assert.True(MainContainer._instance.homePanel.gameObject.activeInHierarchy);
		}

		[Fact]
		public void LostConnectionAsksAndRetriesTheRequest()
		{
			start.Home();
			string server = ApplicationVO.apiServer;
			TimeVO answer = null;
			// The server address is pointed where nothing answers, so the post below fails and the
			// connection's retry dialog appears.
			ApplicationVO.apiServer = "http://127.0.0.1:1/";
			DServerConnection.instance.Post<TimeVO>("gateway.php", new Dictionary<string, string> { { "action", "GameService.getTime" } }, vo => answer = vo);
			// The connecting mark shows as soon as the request goes out.
			Assert.True(MainContainer._instance.connecting.activeSelf);
			start.host.Wait(0.5f);
			// The real address is restored before OK is pressed, so the retry reaches the data.
			ApplicationVO.apiServer = server;
			Assert.Null(answer);
			Assert.False(MainContainer._instance.connecting.activeSelf);
			Assert.Contains("The network is busy", start.Show(CONFIRM));
			start.host.Send(CONFIRM, "OnClickOK", null);
			start.host.Wait(0.2f);
			// The callback receives the time only after the retry.
			Assert.Equal(1765411200L, answer.time);
			Assert.False(MainContainer._instance.connecting.activeSelf);
			// the retry sends the request as it went the first time
			string retried = start.Sent("GameService.getTime");
			// IndexOf and LastIndexOf agree only when timeSeq appears once (or not at all). The
			// retry did not add a second one.
			Assert.Equal(retried.IndexOf("timeSeq="), retried.LastIndexOf("timeSeq="));
		}

		[Fact]
		public void UnreadableAnswerIsReportedToTheServerAndRestarts()
		{
			start.Home();
			// An HTML body that cannot be read as the expected answer.
			start.Answer("Test.broken", "<html>busy</html>");
			DServerConnection.instance.Post<BaseVO>("gateway.php", new Dictionary<string, string> { { "action", "Test.broken" } }, vo => { });
			start.host.Wait(0.2f);
			string sent = start.Sent("GameService.clientError");
			// %5B and %5D are the URL-encoded brackets: the report's message starts with the
			// failing action in brackets.
			Assert.Contains("msg=%5BTest.broken%5D", sent);
			Assert.Contains("type=101", sent);
			Assert.Contains("@_error.fatal.default (101)", start.Show(CONFIRM));
			// The fatal dialog leads to a restart, which ConfirmRestart goes through.
			start.ConfirmRestart();
		}

		[Fact]
		public void HotfixFilesDownloadWithTheProgressBar()
		{
			start.Home();
			string config = Path.Combine(start.data, "cdn", "ota", "hotfix", "HotFixConfig.txt");
			Directory.CreateDirectory(Path.GetDirectoryName(config));
			// One hotfix entry. Its last field, 1048576 bytes, is exactly one mebibyte, which the
			// dialog shows as "1.00 mb".
			File.WriteAllText(config, "hotfix/ui.unity3d:0123abcd:1048576\n");
			// The test runs with the loading screen shown and turns it off at the end.
			LoadingScene.SetActive(true);
			Notify("hotfix_download_config");
			start.host.Wait(0.5f);
			// The config file is deleted once fetched, so the data folder is as it was.
			File.Delete(config);
			Assert.Contains(start.Requests, r => r.StartsWith("GET ") && r.EndsWith("/cdn/ota/hotfix/HotFixConfig.txt"));
			Assert.Contains("1.00 mb", start.Show(CONFIRM));
			start.host.Send(CONFIRM, "OnClickOK", null);
			start.host.Wait(0.5f);
			// Confirming the size fetches the bundle the config names.
			Assert.Contains(start.Requests, r => r.StartsWith("BUNDLE ") && r.Contains("/cdn/ota/hotfix/ui.unity3d"));
			Fenverix.HotFix.HotfixDownloadView view = Object.FindObjectOfType<Fenverix.HotFix.HotfixDownloadView>();
			// The progress bar ends full, and the current size reads 1.
			Assert.Equal(1f, view.transform.Find("Process").GetComponent<UISlider>().sliderValue);
			Assert.Equal("1", view.transform.Find("Process/Label/LabelCurSize").GetComponent<UILabel>().text);
			LoadingScene.SetActive(false);
		}

		[Fact]
		public void AnswerNamingMissingArtWaitsForItsDownload()
		{
			start.Home();
			// the VIP intros' answer names art that the game has not downloaded yet
			string intro = File.ReadAllText(Path.Combine(start.data, "GameService.vipIntroInfo.json"));
			// An "images" field is put in front of the CanClaimGift key, naming a misc bundle the
			// game lacks. The default answer is restored after the one-second wait.
			start.Answer("GameService.vipIntroInfo", intro.Replace("\"CanClaimGift\"", "\"images\":{\"misc\":[\"vip_intro_art\"]},\"CanClaimGift\""));
			start.host.Send("MainContainer/RootPanel/homePanel", "onVIPClick", null);
			start.host.Wait(1f);
			start.Answer("GameService.vipIntroInfo", intro);
			Assert.Contains(start.Requests, r => r.StartsWith("BUNDLE ") && r.Contains("/cdn/ota/misc/vip_intro_art.unity3d"));
			// the answer went on after the download: its gift to claim lights the gift tab
			Assert.Contains("GiftTabHighlight", start.Show("MainContainer/RootPanel/vipObj/TabsContainer"));
			// The downloading state and its panel are gone once the answer has gone on.
			Assert.False(OTADownloadingMediator.IsDownloading);
			Assert.False(MainContainer._instance.otaDownloadingPanel.gameObject.activeInHierarchy);
			start.Home();
		}

		[Fact]
		public void HomeShowsApAndBpWithTheTimeToTheNextPoint()
		{
			start.Home();
			ABP abp = MainContainer._instance.homePanel.aBP;
			// The refresh fills the labels from the current AP and BP.
			abp.RefreshABP();
			Assert.Equal("20/30", abp.lb_ap.text);
			Assert.Equal("10/10", abp.lb_bp.text);
			// The next AP point is 1:40 away, and BP is full, so its timer is hidden.
			Assert.Equal("01:40", abp.lb_apTime.text);
			Assert.False(abp.lb_bpTime.gameObject.activeSelf);
			start.host.Wait(10f);
			// Ten seconds later the timer reads ten seconds less.
			Assert.Equal("01:30", abp.lb_apTime.text);
		}

		[Fact]
		public void TermsOfServiceAreAgreedBeforeTheLoadingGoesOn()
		{
			start.Home();
			SignInWith("\"showTOS\":true");
			// its buttons' words from the local strings
			string terms = start.Show(CONFIRM);
			// The terms dialog shows on the loading screen, and the loading goes on to home only
			// after OK.
			Assert.Contains("@_tos.content", terms);
			Assert.Contains("okLabel label=\"OK\"", terms);
			Assert.True(LoadingScene.IsInLoadingScreen);
			start.host.Send(CONFIRM, "OnClickOK", null);
			start.host.Wait(1f);
			Assert.False(LoadingScene.IsInLoadingScreen);
			Assert.True(MainContainer._instance.homePanel.gameObject.activeInHierarchy);
		}

		[Fact]
		public void OfferedServerMigrationAsksTheServerToMoveTheData()
		{
			start.Home();
			// A track with a target world makes the sign-in offer to move the data.
			SignInWith("\"showTOS\":false,\"track\":{\"tarWorldId\":2}");
			Assert.Contains("@_datamigration.window.01", start.Show(CONFIRM));
			// Sign-ins are counted before OK; after the data move, the game signs in exactly once
			// more.
			int signins = start.requests.FindAll(r => r.Contains("action=UserService.signin")).Count;
			start.host.Send(CONFIRM, "OnClickOK", null);
			start.host.Wait(3f);
			Assert.NotNull(start.Sent("UserService.askTransData2NewWorld"));
			Assert.Equal(signins + 1, start.requests.FindAll(r => r.Contains("action=UserService.signin")).Count);
			Assert.True(MainContainer._instance.homePanel.gameObject.activeInHierarchy);
		}

		[Fact]
		public void ForcedServerMigrationLetsThePlayerChooseTheCharacterToKeep()
		{
			start.Home();
			// A forced move, with the player's gems left to pay and two characters to choose from,
			// one per world.
			SignInWith("\"showTOS\":false,\"track\":{\"tarWorldId\":2,\"payGemsLeft\":100,\"selectPlayers\":[{\"world\":1,\"name\":\"Ann\",\"gems\":50,\"leaderCard\":{\"imgID\":21}},{\"world\":2,\"name\":\"Bob\",\"gems\":20,\"leaderCard\":{\"imgID\":22}}]}");
			start.host.Send(CONFIRM, "OnClickOK", null);
			start.host.Wait(0.5f);
			string choice = start.Show("MainContainer/RootPanel/serverMigrationObj");
			Assert.Contains("Ann", choice);
			Assert.Contains("Bob", choice);
			// the second character touched is the one kept
			start.host.Click("MainContainer/RootPanel/serverMigrationObj/tableRoot/itemPrefab(Clone)[1]");
			// Bar [0] confirms the character picked.
			start.host.Click("MainContainer/RootPanel/toolBarPanel/train/template(Clone)[0]");
			// The text is lowercased before matching, so the name's case does not matter.
			Assert.Contains("@_datamigration.window.04 (bob, 50)", start.Show(CONFIRM).ToLower());
			start.host.Send(CONFIRM, "OnClickOK", null);
			start.host.Wait(0.2f);
			// The request names world 2, the world of the second character.
			Assert.Contains("selectWorld=2", start.Sent("UserService.askTransData2NewWorld"));
			Assert.Contains("@_datamigration.window.06 (20)", start.Show(CONFIRM));
			start.ConfirmRestart();
		}

		[Fact]
		public void RefusedMigrationGoesOnWithTheLoading()
		{
			start.Home();
			SignInWith("\"showTOS\":false,\"track\":{\"tarWorldId\":2}");
			start.host.Send(CONFIRM, "OnClickCancel", null);
			start.host.Wait(1f);
			Assert.False(LoadingScene.IsInLoadingScreen);
			Assert.True(MainContainer._instance.homePanel.gameObject.activeInHierarchy);
		}

		[Fact]
		public void NewerVersionIsOfferedAndTheStartGoesOnWithout()
		{
			start.Home();
			// The test starts from a cleared optionalUpgraded flag, so an earlier test's state
			// does not carry in.
			GameTrackCommand.optionalUpgraded = false;
			SignInWith("\"showTOS\":false,\"track\":{\"upgrade\":2,\"releaseLogs\":\"new cards\"}");
			Assert.Contains("Restart the game to update?", start.Show(CONFIRM));
			Assert.Contains("new cards", start.Show(CONFIRM));
			// Cancel turns down the upgrade, and the loading goes on to home.
			start.host.Send(CONFIRM, "OnClickCancel", null);
			start.host.Wait(1f);
			Assert.False(LoadingScene.IsInLoadingScreen);
			Assert.True(MainContainer._instance.homePanel.gameObject.activeInHierarchy);
		}

		[Fact]
		public void FatalErrorStopsTheRequestsAndItsRestartSignsInAgainToTheHomeScreen()
		{
			start.Home();
			string gifts = File.ReadAllText(Path.Combine(start.data, "GiftBoxService.getGifts.json"));
			// A failed answer with code 1001 for the gift box. The default is put back right after
			// the click, so later openings get the usual gifts.
			start.Answer("GiftBoxService.getGifts", "{\"success\":false,\"code\":1001,\"action\":\"GiftBoxService.getGifts\"}");
			start.host.Send("MainContainer/RootPanel/homePanel", "OnGiftBoxClicked", null);
			start.Answer("GiftBoxService.getGifts", gifts);
			Assert.Contains("@_error.fatal.default (1001)", start.Show(CONFIRM));
			// the game server's requests (the CDN's bundle fetches go on)
			int sent = start.requests.Count;
			DServerConnection.instance.Post<BaseVO>("gateway.php", new Dictionary<string, string> { { "action", "GameService.getTime" } }, vo => { });
			start.host.Wait(0.2f);
			// After the fatal error, no request with an action goes out, even the getTime posted
			// here.
			Assert.DoesNotContain(start.requests.GetRange(sent, start.requests.Count - sent), r => r.Contains("action="));
			start.ConfirmRestart();
			// The restart signs in again with the naid value shown.
			Assert.Contains(start.requests.GetRange(sent, start.requests.Count - sent), r => r.Contains("action=UserService.signin") && r.Contains("naid=n-1001"));
			Assert.Equal("100%", MainContainer._instance.loadPercentLabel.text);
			Assert.True(MainContainer._instance.homePanel.gameObject.activeInHierarchy);
			// nothing of the scene before the restart answers the home's buttons
			int restarted = start.requests.Count;
			start.host.Send("MainContainer/RootPanel/homePanel/inbox", "OnInboxButtonClick", null);
			start.host.Wait(1f);
			// Exactly one getInbox shows that only the new scene's inbox button answered; anything
			// left from the old scene would add a second.
			Assert.Single(start.requests.GetRange(restarted, start.requests.Count - restarted), r => r.Contains("action=MailService.getInbox"));
		}

		[Fact]
		public void MaintenanceCountsDownTheTimeLeftAndStartsTheGameAgain()
		{
			start.Home();
			// Maintenance with three seconds left.
			start.Answer("Test.maintenance", "{\"success\":false,\"code\":2002,\"action\":\"Test.maintenance\",\"extra\":{\"maintainanceRemain\":3}}");
			DServerConnection.instance.Post<BaseVO>("gateway.php", new Dictionary<string, string> { { "action", "Test.maintenance" } }, vo => { });
			start.host.Wait(0.2f);
			string first = start.Show(CONFIRM);
			// The dialog counts down from 0:00:0x and its text changes within two seconds.
			Assert.Contains("@_game.maintainance (0:00:0", first);
			start.host.Wait(2f);
			Assert.NotEqual(first, start.Show(CONFIRM));
			// the maintenance over, the game starts again to the home screen, which the dialog's mask no longer covers
			start.host.Wait(4.5f);
			Assert.True(MainContainer._instance.homePanel.gameObject.activeInHierarchy);
			Assert.DoesNotContain("ScreenMask", start.Show("MainContainer"));
		}

		[Fact]
		public void ServerWarningIsConfirmedBackAndTipsShowOnTheHint()
		{
			start.Home();
			start.Answer("Test.warn", "{\"success\":true,\"action\":\"Test.warn\",\"warnings\":[{\"msg\":\"Slow down\"}],\"tip\":[{\"msg\":\"common.ok\"}]}");
			DServerConnection.instance.Post<BaseVO>("gateway.php", new Dictionary<string, string> { { "action", "Test.warn" } }, vo => { });
			start.host.Wait(0.2f);
			// The tip's key common.ok is localised to "OK" on the hint label, while the warning
			// goes to the confirm dialog.
			Assert.Equal("OK", MainContainer._instance.hintLabel.text);
			Assert.Contains("Slow down", start.Show(CONFIRM));
			start.host.Send(CONFIRM, "OnClickOK", null);
			start.host.Wait(0.2f);
			// OK sends the warning back to the server, and the request carries its message.
			Assert.Contains("Slow", start.Sent("WarningConfirmService.confirmWarning"));
		}

		[Fact]
		public void LeavingTheGameSchedulesTheRecoveryNotices()
		{
			start.Home();
			// Pausing the app schedules the push notices; the pause is undone at the end.
			MainContainer._instance.SendMessage("OnApplicationPause", true);
			start.host.Wait(0f);
			List<PrivetorLab.KPush.PushVO> pushes = PrivetorLab.KPush.PushMgr.scheduled;
			PrivetorLab.KPush.PushVO ap = pushes.Find(p => p.message == "@_push.restore.stamina");
			Assert.NotNull(ap);
			// AP is 20 of 30, and the next point is up to 100 seconds away. The window of 9 × 180
			// to 9 × 180 + 100 seconds fits the remaining nine points at 180 seconds each after
			// that.
			Assert.InRange((ap.date - System.DateTime.Now).TotalSeconds, 9 * 180, 9 * 180 + 100);
			// BP is full, so no mana notice is scheduled.
			Assert.DoesNotContain(pushes, p => p.message == "@_push.restore.mana");
			MainContainer._instance.SendMessage("OnApplicationPause", false);
		}

		[Fact]
		public void ReloginSendsTheAccountsPassword()
		{
			start.Home();
			PlayerPrefsProxy prefs = ApplicationFacade.Instance.RetrieveProxy(PlayerPrefsProxy.NAME) as PlayerPrefsProxy;
			// The naid and token are saved so they can be put back after the login replaces them.
			string naid = prefs.Naid, token = prefs.AccessToken;
			start.host.Send("MainContainer/RootPanel/homePanel", "OnSettingButtonClick", null);
			start.host.Wait(0.2f);
			const string SETTING = "MainContainer/RootPanel/settingView";
			start.host.Send(SETTING, "relogin", null);
			// no account on this device yet: the e-mail is typed
			start.host.Input(SETTING + "/reloginWindow/l_email", "ann@example.com");
			start.host.Input(SETTING + "/reloginWindow/l_pwd", "secret");
			start.host.Send(SETTING + "/reloginWindow", "onLogin", null);
			start.host.Wait(0.2f);
			string sent = start.Sent("UserService.loginPrivetor");
			Assert.Contains("email=ann%40example.com", sent);
			Assert.Contains("password=secret", sent);
			// A successful login asks for a restart.
			Assert.Contains("@_game.restart.privetoridloginok", start.Show(CONFIRM));
			start.ConfirmRestart();
			// the account and the settings' forms as they were before the login
			prefs.unbindPrivetorId();
			prefs.Naid = naid;
			prefs.AccessToken = token;
			SettingView view = MainContainer._instance.settingView;
			view.reloginWindow.l_email.text = string.Empty;
			view.reloginWindow.l_pwd.text = string.Empty;
			view.reloginWindow.gameObject.SetActive(false);
			view.BeforeLogin.SetActive(true);
		}

		[Fact]
		public void BackKeyPressesTheOpenScreensBackButton()
		{
			start.Home();
			start.host.Send("MainContainer/RootPanel/homePanel", "OnGiftBoxClicked", null);
			Assert.True(MainContainer._instance.giftBoxPanel.gameObject.activeInHierarchy);
			start.host.Key("Escape");
			start.host.Wait(0.2f);
			Assert.False(MainContainer._instance.giftBoxPanel.gameObject.activeInHierarchy);
			Assert.True(MainContainer._instance.homePanel.gameObject.activeInHierarchy);
		}

		[Fact]
		public void BackKeyAnswersThePopUpBeforeTheScreenAndAsksToQuitWithNone()
		{
			start.Home();
			// Three back-key targets: a screen, a pop-up, and one whose object is made inactive.
			BackKeyTarget screen = new GameObject("backScreen").AddComponent<BackKeyTarget>();
			BackKeyTarget popUp = new GameObject("backPopUp").AddComponent<BackKeyTarget>();
			BackKeyTarget hidden = new GameObject("backHidden").AddComponent<BackKeyTarget>();
			hidden.gameObject.SetActive(false);
			try
			{
				// The pop-up is registered with PopUp priority, the screen with the default, and
				// the inactive target also as PopUp.
				EscapeResponseManager.RegisterResponse(popUp.gameObject, "Close", EscapeResponseManager.Priority.PopUp);
				EscapeResponseManager.RegisterResponse(screen.gameObject, "Close");
				EscapeResponseManager.RegisterResponse(hidden.gameObject, "Close", EscapeResponseManager.Priority.PopUp);
				start.host.Key("Escape");
				// The first Escape reaches only the pop-up: priority wins, and the inactive target
				// is skipped despite its PopUp priority.
				Assert.Equal(new[] { 1, 0, 0 }, new[] { popUp.closed, screen.closed, hidden.closed });
				EscapeResponseManager.UnRegisterResponse(popUp.gameObject);
				start.host.Key("Escape");
				Assert.Equal(1, screen.closed);
				EscapeResponseManager.UnRegisterResponse(screen.gameObject);
				start.host.Key("Escape");
				// With no active response left, Escape asks to quit.
				Assert.True(EscapeResponseManager.QuitGame);
				Assert.Equal(0, hidden.closed);
			}
			finally
			{
				// QuitGame is global and is reset here, and the test's objects are destroyed, so
				// later tests see no leftover responses.
				EscapeResponseManager.QuitGame = false;
				EscapeResponseManager.UnRegisterResponse(hidden.gameObject);
				Object.Destroy(screen.gameObject);
				Object.Destroy(popUp.gameObject);
				Object.Destroy(hidden.gameObject);
			}
		}

		[Fact]
		public void UpgradeScreensBackGoesHome()
		{
			start.Home();
			start.host.Click(BAR + "[2]");
			start.host.Wait(0.5f);
			Assert.True(MainContainer._instance.EnhanceViewObj.gameObject.activeInHierarchy);
			// On the upgrade screen, bar [3] is back, which goes home.
			start.host.Click(BAR + "[3]");
			start.host.Wait(0.5f);
			Assert.False(MainContainer._instance.EnhanceViewObj.gameObject.activeInHierarchy);
			Assert.True(MainContainer._instance.homePanel.gameObject.activeInHierarchy);
		}

		[Fact]
		public void DeckEditorsSortButtonShowsTheSortChoices()
		{
			start.Home();
			start.host.Click(BAR + "[1]");
			start.host.Wait(0.5f);
			start.host.Click("MainContainer/RootPanel/deckManagerPanel/squadList/template(Clone)[0]/editBtn");
			start.host.Wait(2f);
			start.host.Send("MainContainer/RootPanel/newDeckEditPanelView", "OnAniEnd", null);
			Transform selector = MainContainer._instance.newDeckEditPanelView.cardPage.sortSelector.transform;
			// The selector is closed first, so the bar's sort button is what opens it.
			selector.GetComponent<SortSelector>().Toggle(false);
			start.host.Click(BAR + "[2]");
			Assert.True(selector.gameObject.activeInHierarchy);
			// the stars button twice: the cards by stars, the fewest first
			const string CARDS = "MainContainer/RootPanel/newDeckEditPanelView/cardPage/";
			// Before any sort, Fire Knight comes before Slime.
			Assert.True(start.Show(CARDS + "dragPage").IndexOf("Fire Knight") < start.Show(CARDS + "dragPage").IndexOf("Slime"));
			start.host.Click(CARDS + "sortSelector(Clone)/SortButtonList0");
			// The first press sorts by stars, and the second reverses the order to fewest stars
			// first.
			start.host.Click(CARDS + "sortSelector(Clone)/SortButtonList0");
			Assert.True(start.Show(CARDS + "dragPage").IndexOf("Slime") < start.Show(CARDS + "dragPage").IndexOf("Fire Knight"));
			start.Home();
		}

		void OpenSmallArena()
		{
			start.Home();
			// From home, bar [3] opens the mode choice, and the arena is picked there.
			start.host.Click(BAR + "[3]");
			start.host.Send("MainContainer/RootPanel/arenaModeSelectionViewObj", "OnSelectArena", null);
			start.host.Wait(0.5f);
			start.host.Click("MainContainer/RootPanel/arenaLobby/enterButton");
			start.host.Wait(0.5f);
		}

		[Fact]
		public void ArenaRefreshBeforeTheCountDownEndsCostsGems()
		{
			string enter = File.ReadAllText(Path.Combine(start.data, "ArenaService.enterSmallArena.json"));
			// A refreshTime is added after refreshGems, so the refresh count-down has not ended.
			start.Answer("ArenaService.enterSmallArena", enter.Replace("\"refreshGems\":10,", "\"refreshGems\":10,\"refreshTime\":600,"));
			try
			{
				OpenSmallArena();
				int sent = start.requests.Count;
				start.host.Click(BAR + "[0]");
				string prompt = "MainContainer/RootPanel/smallArenaView/refreshDlgPrefab(Clone)";
				Assert.Contains("lb_gemsNum label=\"10\"", start.Show(prompt));
				// Bar [0] only shows the 10-gem prompt; no refresh goes out until its button is
				// pressed.
				Assert.DoesNotContain(start.requests.GetRange(sent, start.requests.Count - sent), r => r.Contains("ArenaService.refreshSmallArena"));
				start.host.Click(prompt + "/btn_refresh");
				start.host.Wait(0.5f);
				Assert.Contains(start.requests.GetRange(sent, start.requests.Count - sent), r => r.Contains("ArenaService.refreshSmallArena"));
			}
			finally
			{
				// The default arena answer is put back and the game goes home even when a check
				// fails.
				start.Answer("ArenaService.enterSmallArena", enter);
				start.Home();
			}
		}
	}

	/// <summary>
	/// Counts the back-key manager's calls to Close, which the back-key test registers by method
	/// name.
	/// </summary>
	public class BackKeyTarget : MonoBehaviour
	{
		public int closed;

		public void Close()
		{
			closed++;
		}
	}
}
