// Stand-in for UnityEngine.PlayerPrefs: typed key/value settings kept in PlayerPrefs.json under Application.persistentDataPath (read lazily, re-read when that folder changes, written by Save).
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		public const string FileName = "PlayerPrefs.json";

		class Store
		{
			public Dictionary<string, int> ints = new Dictionary<string, int>();
			public Dictionary<string, float> floats = new Dictionary<string, float>();
			public Dictionary<string, string> strings = new Dictionary<string, string>();
		}

		static readonly object gate = new object();
		static Store store;
		static string loadedFrom;
		static bool dirty;

		static string FilePath(string folder)
		{
			return Path.Combine(folder, FileName);
		}

		/** The store for the current data folder: unsaved changes to the previous folder are written there first. */
		static Store Current()
		{
			// The store follows Application.persistentDataPath, so a change of that folder reloads
			// from the file there. An unreadable file logs a warning and starts empty, and changes
			// stay in memory until Save or such a folder change writes them.
			string folder = Application.persistentDataPath;
			if (store != null && loadedFrom == folder)
			{
				return store;
			}
			if (store != null && dirty)
			{
				Write();
			}
			store = null;
			string path = FilePath(folder);
			if (File.Exists(path))
			{
				try
				{
					store = JsonConvert.DeserializeObject<Store>(File.ReadAllText(path));
				}
				catch (Exception e)
				{
					Debug.LogWarning("PlayerPrefs: cannot read " + path + ": " + e.Message);
				}
			}
			store = store ?? new Store();
			loadedFrom = folder;
			dirty = false;
			return store;
		}

		static void Write()
		{
			Directory.CreateDirectory(loadedFrom);
			string path = FilePath(loadedFrom);
			File.WriteAllText(path + ".tmp", JsonConvert.SerializeObject(store, Formatting.Indented));
			File.Move(path + ".tmp", path, true);
			dirty = false;
		}

		static void Remove(Store s, string key)
		{
			s.ints.Remove(key);
			s.floats.Remove(key);
			s.strings.Remove(key);
		}

		public static void SetInt(string key, int value)
		{
			lock (gate)
			{
				Store s = Current();
				Remove(s, key);
				s.ints[key] = value;
				dirty = true;
			}
		}

		public static void SetFloat(string key, float value)
		{
			lock (gate)
			{
				Store s = Current();
				Remove(s, key);
				s.floats[key] = value;
				dirty = true;
			}
		}

		public static void SetString(string key, string value)
		{
			lock (gate)
			{
				Store s = Current();
				Remove(s, key);
				s.strings[key] = value ?? "";
				dirty = true;
			}
		}

		public static int GetInt(string key, int defaultValue = 0)
		{
			lock (gate)
			{
				int v;
				return Current().ints.TryGetValue(key, out v) ? v : defaultValue;
			}
		}

		public static float GetFloat(string key, float defaultValue = 0f)
		{
			lock (gate)
			{
				float v;
				return Current().floats.TryGetValue(key, out v) ? v : defaultValue;
			}
		}

		public static string GetString(string key, string defaultValue = "")
		{
			lock (gate)
			{
				string v;
				return Current().strings.TryGetValue(key, out v) ? v : defaultValue;
			}
		}

		public static bool HasKey(string key)
		{
			lock (gate)
			{
				Store s = Current();
				return s.ints.ContainsKey(key) || s.floats.ContainsKey(key) || s.strings.ContainsKey(key);
			}
		}

		public static void DeleteKey(string key)
		{
			lock (gate)
			{
				Remove(Current(), key);
				dirty = true;
			}
		}

		public static void DeleteAll()
		{
			lock (gate)
			{
				Store s = Current();
				s.ints.Clear();
				s.floats.Clear();
				s.strings.Clear();
				dirty = true;
			}
		}

		public static void Save()
		{
			lock (gate)
			{
				Current();
				if (dirty)
				{
					Write();
				}
			}
		}
	}
}
