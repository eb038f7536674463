using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One OTA asset bundle (url + version) shared by its requesters: downloads once through
/// AssetBundleDownloader, hands the bundle to every waiting callback, keeps it until released.
/// </summary>
public class SmartAssetBundle
{
	private readonly string mUrl;
	private readonly int mVersion;

	private AssetBundle mBundle;
	private bool mLoading;
	/// <summary>
	/// Set when Release comes during a download, so the bundle that then arrives is unloaded
	/// instead of kept.
	/// </summary>
	private bool mReleasedWhileLoading;
	private List<Action<AssetBundle>> mWaiting = new List<Action<AssetBundle>>();

	public SmartAssetBundle(string url, int version)
	{
		mUrl = url;
		mVersion = version;
	}

	/// <summary>
	/// The loaded bundle, null until it has arrived (or after Release).
	/// </summary>
	public AssetBundle Bundle
	{
		get { return mBundle; }
	}

	/// <summary>
	/// Calls back with the bundle (null if the download failed); downloads it on the first request.
	/// </summary>
	public void Request(Action<AssetBundle> callback)
	{
		if (mBundle != null)
		{
			if (callback != null)
			{
				callback(mBundle);
			}
			return;
		}

		if (callback != null)
		{
			mWaiting.Add(callback);
		}
		if (mLoading)
		{
			// A new request cancels an earlier release, so the arriving bundle is kept and handed
			// to this caller.
			mReleasedWhileLoading = false;
			return;
		}

		mLoading = true;
		mReleasedWhileLoading = false;
		AssetBundleDownloader.Instance.RequestAssetBundle(mUrl, mVersion, OnLoaded);
	}

	/// <summary>
	/// Unloads the bundle (and, with unloadAllLoadedObjects, the assets taken from it).
	/// </summary>
	public void Release(bool unloadAllLoadedObjects)
	{
		if (mBundle != null)
		{
			mBundle.Unload(unloadAllLoadedObjects);
			mBundle = null;
		}
		// Cleared callbacks are never called back.
		mReleasedWhileLoading = mLoading;
		mWaiting.Clear();
	}

	private void OnLoaded(AssetBundle bundle)
	{
		mLoading = false;
		if (mReleasedWhileLoading)
		{
			mReleasedWhileLoading = false;
			if (bundle != null)
			{
				bundle.Unload(true);
			}
			return;
		}
		// A failed download leaves mBundle null. Waiters get null, and the next Request downloads
		// again.
		mBundle = bundle;

		// Swapped before the calls, so a callback that calls Release clears the new list, not the
		// one being walked.
		List<Action<AssetBundle>> waiting = mWaiting;
		mWaiting = new List<Action<AssetBundle>>();
		for (int i = 0; i < waiting.Count; i++)
		{
			waiting[i](bundle);
		}
	}
}
