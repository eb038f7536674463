// Stand-in for UnityEngine.Application: the platform, data folders (settable by the host), version, language, network state, URLs opened, level loads and quitting.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Application
	{
		static string m_persistentDataPath;
		static string m_temporaryCachePath;
		static string m_dataPath;
		static string m_streamingAssetsPath;

		/** Every URL the game asked to open, in order. */
		public static readonly List<string> openedURLs = new List<string>();

		/** Called for each level the game asks to load: name and whether it is additive. The player may set it to build the scene. */
		public static Action<string, bool> levelLoader;

		public delegate void LogCallback(string condition, string stackTrace, LogType type);

		public static event LogCallback logMessageReceived;

		/** Raised when the game calls Quit. */
		public static event Action quitting;

		static string Root
		{
			get { return Path.Combine(Path.GetTempPath(), "unity-player"); }
		}

		static string Folder(ref string field, string name)
		{
			if (string.IsNullOrEmpty(field))
			{
				field = Path.Combine(Root, name);
			}
			Directory.CreateDirectory(field);
			return field;
		}

		/** Where saved data lives (PlayerPrefs too); the host may set it to give each player its own folder. */
		public static string persistentDataPath
		{
			get { return Folder(ref m_persistentDataPath, "persistent"); }
			// Unity's persistentDataPath and the other three data folders can only be read; here
			// the host may set them, and a null or empty value falls back to a folder under the
			// system temp path.
			set { m_persistentDataPath = value; }
		}

		public static string temporaryCachePath
		{
			get { return Folder(ref m_temporaryCachePath, "cache"); }
			set { m_temporaryCachePath = value; }
		}

		public static string dataPath
		{
			get { return Folder(ref m_dataPath, "data"); }
			set { m_dataPath = value; }
		}

		public static string streamingAssetsPath
		{
			get { return Folder(ref m_streamingAssetsPath, "streaming"); }
			set { m_streamingAssetsPath = value; }
		}

		public static RuntimePlatform platform { get; set; } = RuntimePlatform.Android;

		public static bool isPlaying
		{
			get { return true; }
		}

		public static bool isEditor
		{
			get { return false; }
		}

		public static bool isMobilePlatform
		{
			get { return platform == RuntimePlatform.Android || platform == RuntimePlatform.IPhonePlayer; }
		}

		public static string version { get; set; } = "1.0";

		public static string bundleIdentifier { get; set; } = "com.example.cardgame";

		public static string identifier
		{
			get { return bundleIdentifier; }
		}

		public static string unityVersion
		{
			// A fixed string, where Unity reports the version of the engine that is running.
			get { return "5.6.0f3"; }
		}

		public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;

		public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;

		public static int targetFrameRate { get; set; } = -1;

		public static bool runInBackground { get; set; }

		public static bool isQuitting { get; private set; }

		public static string loadedLevelName { get; private set; } = "";

		public static int loadedLevel { get; private set; }

		public static bool isLoadingLevel
		{
			get { return false; }
		}

		public static void OpenURL(string url)
		{
			// The URL is only recorded; unlike Unity, nothing is opened.
			openedURLs.Add(url);
		}

		/** Saves PlayerPrefs and marks the application as quitting; the host decides when to stop. */
		public static void Quit()
		{
			PlayerPrefs.Save();
			isQuitting = true;
			if (quitting != null)
			{
				quitting();
			}
		}

		public static void LoadLevel(string name)
		{
			Load(name, false);
		}

		public static void LoadLevel(int index)
		{
			// The level is named "Level" plus its index, where Unity would give the scene's own
			// name from the build.
			loadedLevel = index;
			Load("Level" + index, false);
		}

		public static AsyncOperation LoadLevelAsync(string name)
		{
			Load(name, false);
			// The load has already run by the time this returns, so the operation comes back done,
			// while Unity's completes over later frames.
			return new AsyncOperation();
		}

		public static void LoadLevelAdditive(string name)
		{
			Load(name, true);
		}

		public static AsyncOperation LoadLevelAdditiveAsync(string name)
		{
			Load(name, true);
			return new AsyncOperation();
		}

		static void Load(string name, bool additive)
		{
			if (!additive)
			{
				loadedLevelName = name;
			}
			if (levelLoader != null)
			{
				levelLoader(name, additive);
			}
		}

		internal static void Report(string condition, string stackTrace, LogType type)
		{
			LogCallback handler = logMessageReceived;
			if (handler != null)
			{
				handler(condition, stackTrace, type);
			}
		}
	}

	public enum RuntimePlatform
	{
		OSXEditor = 0,
		OSXPlayer = 1,
		WindowsPlayer = 2,
		WindowsEditor = 7,
		IPhonePlayer = 8,
		Android = 11,
		LinuxPlayer = 13,
		LinuxEditor = 16,
		WebGLPlayer = 17
	}

	public enum NetworkReachability
	{
		NotReachable,
		ReachableViaCarrierDataNetwork,
		ReachableViaLocalAreaNetwork
	}

	public enum SystemLanguage
	{
		Afrikaans,
		Arabic,
		Basque,
		Belarusian,
		Bulgarian,
		Catalan,
		Chinese,
		Czech,
		Danish,
		Dutch,
		English,
		Estonian,
		Faroese,
		Finnish,
		French,
		German,
		Greek,
		Hebrew,
		Hugarian,
		Icelandic,
		Indonesian,
		Italian,
		Japanese,
		Korean,
		Latvian,
		Lithuanian,
		Norwegian,
		Polish,
		Portuguese,
		Romanian,
		Russian,
		SerboCroatian,
		Slovak,
		Slovenian,
		Spanish,
		Swedish,
		Thai,
		Turkish,
		Ukrainian,
		Vietnamese,
		ChineseSimplified,
		ChineseTraditional,
		Unknown
	}
}
