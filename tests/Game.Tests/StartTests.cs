using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using PureMVC.Interfaces;
using PureMVC.Patterns;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/** The program started once, as the player starts it, against the server stand-in's data; every test that runs it is in this collection. */
	[CollectionDefinition("Start")]
	[FramesThrowNothing]
	public class StartCollection : ICollectionFixture<StartFixture>
	{
	}

	/// <summary>
	/// One start is shared by every test in the collection. Whatever a test changes carries over to
	/// the next test unless the test puts it back.
	/// </summary>
	public class StartFixture : IDisposable
	{
		public readonly Player.Host host;
		public readonly string data;
		public readonly List<string> requests = new List<string>();
		/** Where the running test's requests begin in requests. */
		public static int testBegan;
		/// <summary>
		/// This is static so that FramesThrowNothingAttribute, which gets no fixture, can read the
		/// request count. It stays null until the fixture is built, and then Before counts from 0.
		/// </summary>
		internal static StartFixture started;
		public readonly RecordingMediator errors = new RecordingMediator();
		/** The exceptions that frames threw (the engine stand-in logs each and goes on, as Unity does) since the running test began. */
		public static readonly List<string> thrown = new List<string>();

		public StartFixture()
		{
			// The answers are copied to a fresh temporary directory, so the answers the tests
			// write never touch the files under stubs.
			data = Directory.CreateTempSubdirectory("game-data").FullName;
			foreach (string f in Directory.GetFiles(Path.Combine(Player.Host.SourceRoot(), "stubs", "GameServer", "data")))
			{
				File.Copy(f, Path.Combine(data, Path.GetFileName(f)));
			}
			// The chat stand-in on a free port, so that another run at the same time leaves this one's chat connected
			TcpListener free = new TcpListener(IPAddress.Loopback, 0);
			free.Start();
			string signin = Path.Combine(data, "UserService.signin.json");
			File.WriteAllText(signin, File.ReadAllText(signin).Replace("\"port\": 47301", "\"port\": " + ((IPEndPoint)free.LocalEndpoint).Port));
			free.Stop();
			File.WriteAllText(Path.Combine(data, "Test.pop.json"), "{\"success\":false,\"code\":20001,\"action\":\"Test.pop\"}");
			File.WriteAllText(Path.Combine(data, "UserService.changeName.json"), "{\"success\":false,\"code\":20001,\"action\":\"UserService.changeName\"}");
			File.WriteAllText(Path.Combine(data, "Test.newItems.json"), "{\"success\":true,\"action\":\"Test.newItems\",\"items_new\":[{\"itemId\":7,\"itemCount\":3}]}");
			File.WriteAllText(Path.Combine(data, "Test.changedItems.json"), "{\"success\":true,\"action\":\"Test.changedItems\",\"items_changed\":[{\"itemId\":7,\"itemCount\":5},{\"itemId\":8,\"itemCount\":1}]}");
			string prefs = Directory.CreateTempSubdirectory("game-prefs").FullName;
			File.WriteAllText(Path.Combine(prefs, "PlayerPrefs.json"), "{\"strings\":{\"naid\":\"n-1001\",\"accessToken\":\"t-1001\"}}");
			Application.logMessageReceived += (text, trace, type) =>
			{
				if (type == LogType.Exception)
				{
					thrown.Add(text);
				}
			};
			started = this;
			host = new Player.Host(data, prefs);
			Action<string> print = WWW.OnRequest;
			// The earlier hook is kept and still called, so requests go on being printed as well
			// as recorded.
			WWW.OnRequest = s => { requests.Add(s); print(s); };
			host.Started += () => ApplicationFacade.Instance.RegisterMediator(errors);
			host.Start();
			host.Wait(3f);
		}

		/** The restart prompt's OK: the game loads its start scene again, signs in anew and reaches the home screen. */
		public void ConfirmRestart()
		{
			host.Send("MainContainer/RootPanel/confirmDialogPanel", "OnClickOK", null);
			host.Wait(3f);
		}

		/** The server stand-in answers the action with this JSON from now on. */
		public void Answer(string action, string json)
		{
			File.WriteAllText(Path.Combine(data, action + ".json"), json);
		}

		/** The game started again (its start scene loaded, as the player starts it) with these answers in the data (action, JSON, ...); after the steps the answers go back and the game starts again. */
		public void StartingWith(Action steps, params string[] answers)
		{
			Dictionary<string, string> before = new Dictionary<string, string>();
			// A trailing action with no JSON after it is ignored.
			for (int i = 0; i + 1 < answers.Length; i += 2)
			{
				string file = Path.Combine(data, answers[i] + ".json");
				// A null marks an answer file that did not exist, so it is deleted afterwards
				// rather than rewritten.
				before[file] = File.Exists(file) ? File.ReadAllText(file) : null;
				Answer(answers[i], answers[i + 1]);
			}
			// The new answers take effect only for requests sent after this restart.
			Restart();
			try
			{
				steps();
			}
			finally
			{
				foreach (KeyValuePair<string, string> answer in before)
				{
					if (answer.Value == null)
					{
						File.Delete(answer.Key);
					}
					else
					{
						File.WriteAllText(answer.Key, answer.Value);
					}
				}
				// This restart sits in finally so that the next test starts from the default
				// answers even when the steps fail.
				Restart();
			}
		}

		/** The game started again (its start scene loaded, as the player starts it), to the home screen. */
		public void Restart()
		{
			Application.LoadLevel(Player.Host.START_SCENE);
			host.Wait(3f);
		}

		/** The home screen's secretary message shown and its button followed. */
		public void FollowSecretaryMessage()
		{
			host.Send("MainContainer/RootPanel/homePanel", "onSecretaryClick", null);
			host.Wait(1f);
			host.Send("MainContainer/RootPanel/homePanel/msgConPrefab(Clone)", "OnButtonClick", null);
			host.Wait(1f);
		}

		/** An answer of the default data (overlay null), or of an overlay (stubs/GameServer/overlays/NAME). */
		public string Overlay(string overlay, string action)
		{
			string root = Path.Combine(Player.Host.SourceRoot(), "stubs", "GameServer");
			return File.ReadAllText(Path.Combine(root, overlay == null ? "data" : Path.Combine("overlays", overlay), action + ".json"));
		}

		/** The requests sent since the running test began. */
		public List<string> Requests
		{
			// With 12 requests in all and testBegan at 9, this returns the last 3.
			get { return requests.GetRange(testBegan, requests.Count - testBegan); }
		}

		/** The last request sent with the action since the running test began, or null. */
		public string Sent(string action)
		{
			// The action must end at "&" or at the end of the request. So Sent("Test.pop") does
			// not match "action=Test.popup&uid=1".
			return Requests.FindLast(r => r.Contains("action=" + action + "&") || r.EndsWith("action=" + action));
		}

		/** Back to the home screen, as the side bar's home button goes. */
		public void Home()
		{
			ApplicationFacade.Instance.SendNotification("sideBarClick", "module_home");
			host.Wait(0.2f);
		}

		/** Fails when a request of the test found no answer in the data (the server stand-in's code 15), naming their actions. */
		public void CheckAnswers()
		{
			Assert.Empty(errors.seen.FindAll(n => ((BaseVO)n.Body).code == GameServer.Server.NoSuchActionCode).ConvertAll(n => ((BaseVO)n.Body).action));
		}

		/** What the object at the path shows (see Player.Host.Show). */
		public string Show(string path)
		{
			return host.Show(path);
		}

		public void Dispose()
		{
			host.Dispose();
		}
	}

	/** Fails the running test when a frame threw during it. */
	public class FramesThrowNothingAttribute : Xunit.Sdk.BeforeAfterTestAttribute
	{
		public override void Before(System.Reflection.MethodInfo test)
		{
			StartFixture.thrown.Clear();
			// Requests sent before this point belong to earlier tests, so Requests and Sent skip
			// them.
			StartFixture.testBegan = StartFixture.started == null ? 0 : StartFixture.started.requests.Count;
		}

		public override void After(System.Reflection.MethodInfo test)
		{
			if (StartFixture.thrown.Count > 0)
			{
				// Only the first exception is named, although all of them were recorded.
				throw new Xunit.Sdk.XunitException("a frame threw: " + StartFixture.thrown[0]);
			}
		}
	}

	public class RecordingMediator : Mediator
	{
		public readonly List<INotification> seen = new List<INotification>();

		public RecordingMediator() : base("RecordingMediator")
		{
		}

		public override IList<string> ListNotificationInterests()
		{
			return new List<string> { "result_error", "result_error_pop" };
		}

		public override void HandleNotification(INotification notification)
		{
			seen.Add(notification);
		}
	}

	[Collection("Start")]
	public class StartTests : IDisposable
	{
		readonly StartFixture start;

		public StartTests(StartFixture start)
		{
			this.start = start;
			// The fixture is shared, so notifications left over from earlier tests are cleared,
			// and CheckAnswers in Dispose then sees only this test's notifications.
			start.errors.seen.Clear();
		}

		/** A request that found no answer in the data fails the test. */
		public void Dispose()
		{
			start.CheckAnswers();
		}

		[Fact]
		public void StartRegistersTheModelAndSignsInThroughTheLoading()
		{
			foreach (string proxy in new[] { "ApplicationProxy", "ServerProxy", "ItemProxy", "PlayerPrefsProxy", "ModuleStackProxy", "DeckProxy", "HomeProxy" })
			{
				Assert.NotNull(ApplicationFacade.Instance.RetrieveProxy(proxy));
			}
			Assert.NotNull(ApplicationFacade.Instance.RetrieveMediator(MainMediator.NAME));
			Assert.Contains(start.requests, r => r.Contains("action=UserService.signin") && r.Contains("naid=n-1001"));
			Assert.Equal("1001", ApplicationVO.uid);
			Assert.Equal("1", ApplicationVO.world);
			Assert.NotNull(GDSProxy.Instance.gdsVO);
			Assert.Equal("OK", DataStr.getString("common.ok"));
			Assert.Equal("100%", MainContainer._instance.loadPercentLabel.text);
		}

		[Fact]
		public void StartRegistersEveryScreenAndReachesTheHomeScreen()
		{
			string views = File.ReadAllText(Path.Combine(Player.Host.SourceRoot(), "src", "InitViewCommand.cs"));
			HashSet<string> registered = new HashSet<string>();
			// This reads PureMVC's private m_mediatorMap by name, so it breaks if that field is
			// renamed.
			foreach (IMediator m in ((Dictionary<string, IMediator>)typeof(PureMVC.Core.View).GetField("m_mediatorMap", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(PureMVC.Core.View.Instance)).Values)
			{
				registered.Add(m.GetType().Name);
			}
			// Group 2 is the class name without its namespace. "RegisterMediator(new
			// Views.HomeMediator(" gives "HomeMediator".
			foreach (System.Text.RegularExpressions.Match m in System.Text.RegularExpressions.Regex.Matches(views, @"RegisterMediator\w*\(new ([\w.]+\.)?(\w+)\("))
			{
				if (m.Groups[2].Value != "DeckEditPanelMediator" && m.Groups[2].Value != "EvolveSellMediator")
				{
					Assert.Contains(m.Groups[2].Value, registered);
				}
			}
			Assert.Contains("ComboEditorMediator", registered);
			Assert.True(MainContainer._instance.homePanel.gameObject.activeInHierarchy);
			Assert.Equal("1", MainContainer._instance.homePanel.userLevel.text);
			// Show puts the value in the first pair of quotes. For userGems label="100" the split
			// gives "100" at index 1.
			Assert.Equal("100", start.host.Show("MainContainer/RootPanel/toolBarPanel/userGems").Split('"')[1]);
		}

		[Fact]
		public void HomeAvatarOpensThePlayerInfoWithTheSignedInPlayer()
		{
			start.host.Send("MainContainer/RootPanel/homePanel", "OnLeadAvatarClick", null);
			Assert.True(MainContainer._instance.playerInfoPanel.gameObject.activeInHierarchy);
			Assert.Contains("userName label=\"Player\"", start.host.Show("MainContainer/RootPanel/playerInfoPanel"));
			start.Home();
			Assert.False(MainContainer._instance.playerInfoPanel.gameObject.activeInHierarchy);
			Assert.True(MainContainer._instance.homePanel.gameObject.activeInHierarchy);
		}

		[Fact]
		public void RequestCarriesItsFieldsAndTheAnswerReachesTheCallback()
		{
			TimeVO answer = null;
			Dictionary<string, string> fields = new Dictionary<string, string> { { "action", "GameService.getTime" } };
			DServerConnection.instance.Post<TimeVO>("gateway.php", fields, vo => answer = vo);
			start.host.Wait(0.2f);
			Assert.NotNull(answer);
			Assert.Equal(1765411200L, answer.time);
			string sent = start.requests[start.requests.Count - 1];
			Assert.Contains("action=GameService.getTime", sent);
			Assert.Contains("uid=1001", sent);
			Assert.Contains("loginToken=token-1001", sent);
		}

		[Fact]
		public void FailuresTakeTheErrorPathByLevel()
		{
			bool completed = false;
			DServerConnection.instance.Post<BaseVO>("gateway.php", new Dictionary<string, string> { { "action", "No.such" } }, vo => completed = true);
			DServerConnection.instance.Post<BaseVO>("gateway.php", new Dictionary<string, string> { { "action", "Test.pop" } }, vo => completed = true);
			start.host.Wait(0.2f);
			// Neither failure reaches its callback. Each one goes only to an error notification.
			Assert.False(completed);
			Assert.Contains(start.errors.seen, n => n.Name == "result_error" && ((BaseVO)n.Body).code == GameServer.Server.NoSuchActionCode);
			Assert.Contains(start.errors.seen, n => n.Name == "result_error_pop" && ((BaseVO)n.Body).code == 20001);

			start.errors.seen.Clear();
			BaseVO filtered = null;
			// The same code 20001 under this action reaches the callback with success false and
			// raises no error notification.
			DServerConnection.instance.Post<BaseVO>("gateway.php", new Dictionary<string, string> { { "action", "UserService.changeName" } }, vo => filtered = vo);
			start.host.Wait(0.2f);
			Assert.False(filtered.success);
			Assert.Empty(start.errors.seen);
		}

		[Fact]
		public void AnswersUpdateTheItemsTheyCarry()
		{
			ItemProxy items = ApplicationFacade.Instance.RetrieveProxy("ItemProxy") as ItemProxy;
			DServerConnection.instance.Post<BaseVO>("gateway.php", new Dictionary<string, string> { { "action", "Test.newItems" } }, vo => { });
			start.host.Wait(0.2f);
			Assert.Equal(3, items.GetItemCount(7));
			DServerConnection.instance.Post<BaseVO>("gateway.php", new Dictionary<string, string> { { "action", "Test.changedItems" } }, vo => { });
			start.host.Wait(0.2f);
			Assert.Equal(5, items.GetItemCount(7));
			Assert.Equal(1, items.GetItemCount(8));
			// Item 9 was never in an answer, so its count is 0.
			Assert.Equal(0, items.GetItemCount(9));
			// the player's items as the start loaded them
			items.GetItemsManifest(ApplicationVO.uid, ApplicationVO.world);
			start.host.Wait(0.2f);
		}
	}
}
