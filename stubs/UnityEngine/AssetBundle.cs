// Stand-in for UnityEngine.AssetBundle and Caching: a blank bundle whose loads give placeholder assets, and a cache that remembers which bundle versions were downloaded.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class AssetBundle : Object
	{
		readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();
		bool unloaded;

		internal AssetBundle(string name)
		{
			this.name = name;
		}

		/** The bundle's main asset: a placeholder prefab named after the bundle. */
		public Object mainAsset
		{
			get { return LoadAsset(name, typeof(GameObject)); }
		}

		public bool Contains(string name)
		{
			// Always false here, even though LoadAsset makes a placeholder for any name; Unity
			// answers whether the bundle holds that asset.
			return false;
		}

		public Object LoadAsset(string name)
		{
			return LoadAsset(name, typeof(GameObject));
		}

		public T LoadAsset<T>(string name) where T : Object
		{
			return (T)LoadAsset(name, typeof(T));
		}

		public Object LoadAsset(string name, Type type)
		{
			if (unloaded)
			{
				return null;
			}
			string key = name + ":" + type.FullName;
			Object asset;
			if (!loaded.TryGetValue(key, out asset))
			{
				asset = Resources.Blank(name, type);
				loaded[key] = asset;
			}
			return asset;
		}

		public void Unload(bool unloadAllLoadedObjects)
		{
			if (unloadAllLoadedObjects)
			{
				foreach (Object o in loaded.Values)
				{
					DestroyImmediate(o, true);
				}
			}
			loaded.Clear();
			unloaded = true;
		}
	}

	public static class Caching
	{
		static readonly HashSet<string> cached = new HashSet<string>();

		public static bool ready
		{
			get { return true; }
		}

		public static bool IsVersionCached(string url, int version)
		{
			lock (cached)
			{
				return cached.Contains(version + " " + url);
			}
		}

		public static bool CleanCache()
		{
			lock (cached)
			{
				cached.Clear();
			}
			return true;
		}

		internal static void Remember(string url, int version)
		{
			lock (cached)
			{
				cached.Add(version + " " + url);
			}
		}
	}
}
