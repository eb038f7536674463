using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

/// <summary>
/// Downloads OTA bundles into the bundle cache, one after another, reporting each one and then the end.
/// </summary>
public class OTAResourceManager : MonoBehaviour
{
	/** states given to the callback of DownloadAndCache */
	private const int STATE_DOWNLOADED = 0;
	private const int STATE_FAILED = 1;
	private const int STATE_ALL_DONE = 2;

	private static OTAResourceManager mInstance;

	public static OTAResourceManager Instance()
	{
		if (mInstance == null)
		{
			mInstance = new GameObject("OTAResourceManager").AddComponent<OTAResourceManager>();
			DontDestroyOnLoad(mInstance.gameObject);
		}
		return mInstance;
	}

	/// <summary>
	/// Caches every bundle: callback gets 0 for a bundle now in the cache, 1 for one that failed, and 2 once at the end
	/// (an empty list counts as one bundle, as OTADownloadingView counts it). bCache: skip bundles already in the cache.
	/// </summary>
	public IEnumerator DownloadAndCache(List<OTABundleVO> bundles, Action<int> callback, bool bCache)
	{
		while (!Caching.ready)
		{
			yield return null;
		}

		if (bundles == null || bundles.Count == 0)
		{
			Report(callback, STATE_DOWNLOADED);
		}
		else
		{
			foreach (OTABundleVO bundle in bundles)
			{
				if (bCache && Caching.IsVersionCached(bundle.url, bundle.version))
				{
					Report(callback, STATE_DOWNLOADED);
					continue;
				}
				WWW www = WWW.LoadFromCacheOrDownload(bundle.url, bundle.version);
				yield return www;

				bool ok = string.IsNullOrEmpty(www.error);
				if (ok)
				{
					if (www.assetBundle != null)
					{
						www.assetBundle.Unload(false);
					}
				}
				else
				{
					Debug.LogWarning("OTAResourceManager: " + bundle.url + " (" + bundle.version + "): " + www.error);
				}
				www.Dispose();
				Report(callback, ok ? STATE_DOWNLOADED : STATE_FAILED);
			}
		}
		Report(callback, STATE_ALL_DONE);
	}

	private static void Report(Action<int> callback, int state)
	{
		if (callback != null)
		{
			callback(state);
		}
	}
}
