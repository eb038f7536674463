// Stand-in for the Unity player's host part: starts the game server's stand-in, points the game at it, creates the start object and runs frames.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading;
using UnityEngine;

namespace Player
{
	public class Host : IDisposable
	{
		/** The start object's component: the scene's root, found by name as the scene would name it. */
		public const string START_COMPONENT = "MainContainer, Game";
		public const float FRAME = 0.05f;
		/** The scene whose start object starts the game: loading it starts the game again. */
		public const string START_SCENE = "LoadingScene";

		public readonly GameServer.Server server;
		public readonly ChatServer.Server chat;
		public GameObject root;
		/** Raised as each start object starts, after the game's own start: the first and each level load's. */
		public event Action Started;
		bool loading;

		public Host(string dataDir, string prefsDir)
		{
			Engine.Reset();
			Application.persistentDataPath = prefsDir;
			Resources.root = Path.Combine(SourceRoot(), "src", "Resources");
			WWW.OnRequest = s => Console.Error.WriteLine("request: " + s);
			server = new GameServer.Server(dataDir);
			server.Start();
			chat = StartChat(dataDir);
			PlayerPrefs.SetString("serverUrl", server.Url);
			PlayerPrefs.Save();
			PrivetorLab.KPay.KPayMgr.StoreFile = Path.Combine(dataDir, "store.json");
			Application.levelLoader = (name, additive) => loading |= !additive && name == START_SCENE;
		}

		/** Starts the chat server's stand-in on the port that the data's sign-in answer gives the game's chat (chat.serverInfo). */
		static ChatServer.Server StartChat(string dataDir)
		{
			string signin = Path.Combine(dataDir, "UserService.signin.json");
			Newtonsoft.Json.Linq.JToken port = File.Exists(signin) ? Newtonsoft.Json.Linq.JObject.Parse(File.ReadAllText(signin)).SelectToken("chat.serverInfo.port") : null;
			if (port == null)
			{
				return null;
			}
			ChatServer.Server chat = new ChatServer.Server((int)port);
			try
			{
				chat.Start();
			}
			catch (System.Net.Sockets.SocketException e)
			{
				Console.Error.WriteLine("chat server: " + e.Message);
				return null;
			}
			return chat;
		}

		/** The folder that holds src/ and stubs/: found upwards from the working folder or the program. */
		public static string SourceRoot()
		{
			foreach (string start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
			{
				for (DirectoryInfo d = new DirectoryInfo(start); d != null; d = d.Parent)
				{
					if (File.Exists(Path.Combine(d.FullName, "Game.csproj")))
					{
						return d.FullName;
					}
				}
			}
			return Directory.GetCurrentDirectory();
		}

		/** Creates the start object, as the scene would, and runs frames until the start's requests are answered. */
		public void Start()
		{
			CreateStartObject();
			Wait(0f);
		}

		void CreateStartObject()
		{
			Type start = Type.GetType(START_COMPONENT, true);
			root = GameObject.Placeholder(start.Name, true);
			root.SetActive(false);
			root.AddComponent(start);
			root.AddComponent<StartEcho>().host = this;
			root.SetActive(true);
		}

		/** On the start object beside the game's: once the game's start has run, the host's echo of failed requests joins it. */
		class StartEcho : MonoBehaviour
		{
			public Host host;

			void Start()
			{
				PureMVC.Patterns.Facade.Instance.RegisterMediator(new ErrorEcho());
				if (host.Started != null)
				{
					host.Started();
				}
			}
		}

		/** Shows on standard error each notification the game raises for a failed request, with the answer's code and action. */
		class ErrorEcho : PureMVC.Patterns.Mediator
		{
			public ErrorEcho() : base("PlayerErrorEcho")
			{
			}

			public override IList<string> ListNotificationInterests()
			{
				return new List<string> { "result_error", "result_error_pop", "result_warning" };
			}

			public override void HandleNotification(PureMVC.Interfaces.INotification notification)
			{
				object body = notification.Body;
				Func<string, object> field = name => body == null || body.GetType().GetField(name) == null ? null : body.GetType().GetField(name).GetValue(body);
				Console.Error.WriteLine("notification: " + notification.Name + " code=" + field("code") + " action=" + field("action"));
			}
		}

		/** Runs frames for that much game time, then until no request is in flight (at most 30 s of real time). */
		public void Wait(float seconds)
		{
			float end = Time.time + seconds;
			do
			{
				Frame();
			}
			while (Time.time < end);
			DateTime limit = DateTime.Now.AddSeconds(30);
			for (int settled = 0; settled < 3 && DateTime.Now < limit; )
			{
				Frame();
				if (WWW.InFlight > 0)
				{
					settled = 0;
					Thread.Sleep(5);
				}
				else
				{
					settled++;
				}
			}
		}

		/** One frame; the start scene, when the game asked for it, is loaded after it, as Unity loads a level: the scene's objects go and the start object starts again. */
		void Frame()
		{
			Engine.Step(FRAME);
			if (loading)
			{
				loading = false;
				Engine.UnloadScene();
				CreateStartObject();
			}
		}

		/** The active object at the path; a name may end in [N] for the N-th active child of that name (from 0), as the side bar's buttons share one. */
		public static GameObject Find(string path)
		{
			GameObject go = path.Contains("[") ? FindIndexed(path) : GameObject.Find(path);
			if (go == null)
			{
				throw new ArgumentException("no active object at " + path);
			}
			return go;
		}

		static GameObject FindIndexed(string path)
		{
			Transform at = null;
			foreach (string part in path.Split('/'))
			{
				int open = part.EndsWith("]") ? part.LastIndexOf('[') : -1;
				string name = open < 0 ? part : part.Substring(0, open);
				int index = open < 0 ? 0 : int.Parse(part.Substring(open + 1, part.Length - open - 2));
				Transform next = null;
				foreach (Transform t in at == null ? Array.ConvertAll(new List<GameObject>(Engine.Roots()).ToArray(), g => g.transform) : Children(at))
				{
					if (t.name == name && t.gameObject.activeInHierarchy && index-- == 0)
					{
						next = t;
						break;
					}
				}
				if (next == null)
				{
					return null;
				}
				at = next;
			}
			return at == null ? null : at.gameObject;
		}

		static Transform[] Children(Transform t)
		{
			Transform[] children = new Transform[t.childCount];
			for (int i = 0; i < children.Length; i++)
			{
				children[i] = t.GetChild(i);
			}
			return children;
		}

		public void Click(string path)
		{
			UICamera.Click(Find(path));
			Wait(0f);
		}

		/** Drags the object at the path onto the target's, as NGUI delivers a drag and drop (see UICamera.Drag), frames running as the touch moves. */
		public void Drag(string path, string target)
		{
			UICamera.Drag(Find(path), Find(target), Frame);
			Wait(0f);
		}

		/** SendMessage with the argument; an argument that is the path of an active object (read as Find reads one) passes that object, as a UIButtonMessage passes its own. */
		public void Send(string path, string method, string arg)
		{
			GameObject target = arg == null || !arg.Contains("/") ? null : arg.Contains("[") ? FindIndexed(arg) : GameObject.Find(arg);
			Find(path).SendMessage(method, target != null ? (object)target : arg, SendMessageOptions.DontRequireReceiver);
			Wait(0f);
		}

		public void Input(string path, string text)
		{
			GameObject go = Find(path);
			UICamera.Click(go);
			UICamera.Notify(go, "OnInput", text + "\n");
			Wait(0f);
		}

		/** Presses the key of that KeyCode name (e.g. Escape, the device's back key) for the next frame. */
		public void Key(string name)
		{
			UnityEngine.Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), name));
			Wait(0f);
		}

		/** The active objects under the path (or every root), one a line, with what their widgets show. */
		public string Show(string path)
		{
			StringBuilder sb = new StringBuilder();
			if (string.IsNullOrEmpty(path))
			{
				foreach (GameObject go in Engine.Roots())
				{
					Show(go.transform, 0, sb);
				}
			}
			else
			{
				Show(Find(path).transform, 0, sb);
			}
			return sb.ToString();
		}

		static void Show(Transform t, int depth, StringBuilder sb)
		{
			if (!t.gameObject.activeInHierarchy)
			{
				return;
			}
			sb.Append(new string(' ', depth * 2)).Append(t.name);
			UILabel label = First(t.GetComponents<UILabel>());
			if (label != null) sb.Append(" label=\"").Append(label.text).Append('"');
			UISprite sprite = First(t.GetComponents<UISprite>());
			if (sprite != null) sb.Append(" sprite=").Append(sprite.spriteName);
			UIInput input = First(t.GetComponents<UIInput>());
			if (input != null) sb.Append(" input=\"").Append(input.text).Append('"');
			UICheckbox check = First(t.GetComponents<UICheckbox>());
			if (check != null) sb.Append(" checked=").Append(check.isChecked);
			UISlider slider = First(t.GetComponents<UISlider>());
			if (slider != null) sb.Append(" slider=").Append(slider.sliderValue);
			sb.Append('\n');
			for (int i = 0; i < t.childCount; i++)
			{
				Show(t.GetChild(i), depth + 1, sb);
			}
		}

		static T First<T>(T[] found) where T : class
		{
			return found.Length > 0 ? found[0] : null;
		}

		/** Saves PlayerPrefs, as Unity does when the application quits. */
		public void Dispose()
		{
			PlayerPrefs.Save();
			server.Stop();
			if (chat != null) chat.Stop();
		}
	}
}
