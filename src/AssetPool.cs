using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/**
 * The OTA assets the game has loaded, kept in pools: textures by AssetPoolId, prefabs by AssetObjectPoolId.
 * An asset is found by its url and version; the first request loads its bundle through AssetBundleDownloader,
 * later ones get the kept asset (or wait for the load). Releasing a pool forgets its assets, and the engine
 * unloads those nothing uses any more. A failed load gives null and is tried again on the next request.
 */
public class AssetPool : BaseSingleton<AssetPool>
{
	private readonly Pools<AssetPoolId, Texture> mTextures = new Pools<AssetPoolId, Texture>();
	private readonly Pools<AssetObjectPoolId, GameObject> mObjects = new Pools<AssetObjectPoolId, GameObject>();

	public AssetPool()
	{
	}

	/**
	 * Calls back with the texture of the bundle at url (null if it could not be loaded), keeping it in the pool.
	 */
	public void GetAsset(string url, int version, Action<Texture> callback, AssetPoolId poolId)
	{
		mTextures.Get(url, version, callback, poolId);
	}

	/**
	 * Calls back with the prefab of the bundle at url (null if it could not be loaded), keeping it in the pool.
	 */
	public void GetAsset(string url, int version, Action<GameObject> callback, AssetObjectPoolId poolId)
	{
		mObjects.Get(url, version, callback, poolId);
	}

	/**
	 * Destroys an object made from a pooled prefab.
	 */
	public void DestroyObjectAsset(GameObject go)
	{
		if (go != null)
		{
			UnityEngine.Object.Destroy(go);
		}
	}

	public void Release(AssetPoolId poolId)
	{
		if (mTextures.Release(poolId))
		{
			Resources.UnloadUnusedAssets();
		}
	}

	public void Release(AssetObjectPoolId poolId)
	{
		if (mObjects.Release(poolId))
		{
			Resources.UnloadUnusedAssets();
		}
	}

	/**
	 * Releases every pool.
	 */
	public void Release()
	{
		bool released = mTextures.ReleaseAll();
		released = mObjects.ReleaseAll() || released;
		if (released)
		{
			Resources.UnloadUnusedAssets();
		}
	}

	/**
	 * The pools of one kind of asset.
	 */
	private class Pools<TId, TAsset> where TAsset : UnityEngine.Object
	{
		private class Entry
		{
			public TId poolId;
			public TAsset asset;
			public bool loading;
			public List<Action<TAsset>> waiting = new List<Action<TAsset>>();
		}

		private readonly Dictionary<TId, Dictionary<string, Entry>> mPools = new Dictionary<TId, Dictionary<string, Entry>>();
		/** the entries (of any pool) waiting for each bundle being loaded */
		private readonly Dictionary<string, List<Entry>> mLoading = new Dictionary<string, List<Entry>>();

		public void Get(string url, int version, Action<TAsset> callback, TId poolId)
		{
			if (string.IsNullOrEmpty(url))
			{
				Call(callback, null);
				return;
			}

			string key = version + " " + url;
			Dictionary<string, Entry> pool;
			if (!mPools.TryGetValue(poolId, out pool))
			{
				pool = new Dictionary<string, Entry>();
				mPools[poolId] = pool;
			}

			Entry entry;
			if (pool.TryGetValue(key, out entry))
			{
				if (entry.loading)
				{
					entry.waiting.Add(callback);
					return;
				}
				if (entry.asset != null)
				{
					Call(callback, entry.asset);
					return;
				}
				// destroyed since: load it again
				pool.Remove(key);
			}

			entry = new Entry();
			entry.poolId = poolId;
			entry.asset = FindLoaded(key);
			pool[key] = entry;
			if (entry.asset != null)
			{
				// another pool has it already
				Call(callback, entry.asset);
				return;
			}

			entry.loading = true;
			entry.waiting.Add(callback);
			List<Entry> loading;
			if (mLoading.TryGetValue(key, out loading))
			{
				loading.Add(entry);
				return;
			}
			loading = new List<Entry>();
			loading.Add(entry);
			mLoading[key] = loading;
			AssetBundleDownloader.Instance.RequestAssetBundle(url, version, delegate(AssetBundle bundle)
			{
				OnLoaded(key, url, bundle);
			});
		}

		/** forgets the pool's assets; false if it had none */
		public bool Release(TId poolId)
		{
			Dictionary<string, Entry> pool;
			if (!mPools.TryGetValue(poolId, out pool))
			{
				return false;
			}
			mPools.Remove(poolId);
			return pool.Count > 0;
		}

		public bool ReleaseAll()
		{
			bool any = false;
			foreach (Dictionary<string, Entry> pool in mPools.Values)
			{
				any = any || pool.Count > 0;
			}
			mPools.Clear();
			return any;
		}

		private void OnLoaded(string key, string url, AssetBundle bundle)
		{
			List<Entry> loading;
			if (!mLoading.TryGetValue(key, out loading))
			{
				loading = new List<Entry>();
			}
			mLoading.Remove(key);

			TAsset asset = null;
			if (bundle != null)
			{
				asset = bundle.mainAsset as TAsset;
				if (asset == null)
				{
					asset = bundle.LoadAsset(Path.GetFileNameWithoutExtension(url), typeof(TAsset)) as TAsset;
				}
				// the asset stays loaded without its bundle
				bundle.Unload(false);
			}

			foreach (Entry entry in loading)
			{
				entry.asset = asset;
				entry.loading = false;

				Dictionary<string, Entry> pool;
				Entry kept;
				if (asset == null && mPools.TryGetValue(entry.poolId, out pool) && pool.TryGetValue(key, out kept) && kept == entry)
				{
					pool.Remove(key);
				}
			}

			// a released pool's entries still answer the requests made before the release
			foreach (Entry entry in loading)
			{
				List<Action<TAsset>> waiting = entry.waiting;
				entry.waiting = new List<Action<TAsset>>();
				foreach (Action<TAsset> callback in waiting)
				{
					Call(callback, asset);
				}
			}
		}

		private TAsset FindLoaded(string key)
		{
			foreach (Dictionary<string, Entry> pool in mPools.Values)
			{
				Entry entry;
				if (pool.TryGetValue(key, out entry) && !entry.loading && entry.asset != null)
				{
					return entry.asset;
				}
			}
			return null;
		}

		private static void Call(Action<TAsset> callback, TAsset asset)
		{
			if (callback == null)
			{
				return;
			}
			try
			{
				callback(asset);
			}
			catch (Exception e)
			{
				Debug.LogException(e);
			}
		}
	}
}
