using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/**
 * Downloads OTA asset bundles (through the bundle cache, by url and version) and plain files.
 * Requests for a bundle that is already on its way wait for that download: every waiting caller
 * gets the same bundle, or null when the download failed.
 */
public class AssetBundleDownloader : BaseMonoSingleton<AssetBundleDownloader>
{
	private readonly Dictionary<string, List<Action<AssetBundle>>> mWaiting = new Dictionary<string, List<Action<AssetBundle>>>();

	protected override void InitChild()
	{
		DontDestroyOnLoad(gameObject);
	}

	/**
	 * Downloads the bundle (or takes it from the cache) and hands it to callback; a null callback only fills the cache.
	 */
	public void RequestAssetBundle(string url, int version, Action<AssetBundle> callback = null)
	{
		if (string.IsNullOrEmpty(url))
		{
			if (callback != null)
			{
				callback(null);
			}
			return;
		}

		string key = version + " " + url;
		List<Action<AssetBundle>> waiting;
		if (mWaiting.TryGetValue(key, out waiting))
		{
			waiting.Add(callback);
			return;
		}

		waiting = new List<Action<AssetBundle>>();
		waiting.Add(callback);
		mWaiting[key] = waiting;
		StartCoroutine(DownloadAssetBundle(key, url, version));
	}

	/**
	 * Downloads a text file: onLoaded gets its text, or onError runs when the download failed.
	 */
	public void RequestWWW(string url, Action<string> onLoaded, Action onError = null)
	{
		StartCoroutine(DownloadText(url, onLoaded, onError));
	}

	private IEnumerator DownloadAssetBundle(string key, string url, int version)
	{
		WWW www = WWW.LoadFromCacheOrDownload(url, version);
		yield return www;

		AssetBundle bundle = null;
		if (string.IsNullOrEmpty(www.error))
		{
			bundle = www.assetBundle;
		}
		else
		{
			Debug.LogWarning("AssetBundleDownloader: " + url + " (" + version + "): " + www.error);
		}
		www.Dispose();

		List<Action<AssetBundle>> waiting;
		if (!mWaiting.TryGetValue(key, out waiting))
		{
			yield break;
		}
		mWaiting.Remove(key);
		if (bundle != null && waiting.TrueForAll(c => c == null))
		{
			// only the cache was asked for: the bundle is not needed in memory
			bundle.Unload(false);
			yield break;
		}
		foreach (Action<AssetBundle> callback in waiting)
		{
			if (callback == null)
			{
				continue;
			}
			try
			{
				callback(bundle);
			}
			catch (Exception e)
			{
				Debug.LogException(e);
			}
		}
	}

	private IEnumerator DownloadText(string url, Action<string> onLoaded, Action onError)
	{
		WWW www = new WWW(url);
		yield return www;

		string error = www.error;
		string text = string.IsNullOrEmpty(error) ? www.text : null;
		www.Dispose();

		if (string.IsNullOrEmpty(error))
		{
			if (onLoaded != null)
			{
				onLoaded(text);
			}
		}
		else
		{
			Debug.LogWarning("AssetBundleDownloader: " + url + ": " + error);
			if (onError != null)
			{
				onError();
			}
		}
	}
}
