/*
 * Loads Fabric sound prefabs on demand from downloaded asset bundles and keeps a capped pool of
 * live instances for each category: music, SFX and predesigned. Init must run before any other
 * call. Play, Pause, Resume and Stop post Fabric events directly when the sound is predesigned or
 * already instantiated. Otherwise play and resume queue the name in SoundsDesiredToPlay and start
 * a load whose callback fills a pool slot and plays the sound only if it is still queued, while
 * pause and stop just dequeue it. A full pool evicts an idle or the oldest instance together with
 * its bundle.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

public class OTAFabricSoundsManager
{
    private class SoundPoolIndex
    {
        public const int Music = 0;
        public const int SFX = 1;
        public const int Predesigned = 2;

        public const int PoolMax = 3;
    }

    /// <summary>
    /// Instance limits per pool, indexed by SoundPoolIndex: 4 music, 15 SFX and 0 predesigned.
    /// </summary>
    private static readonly int[] SlotsElementMax = new int[]{ 4, 15, 0 };

	/// <summary>
	/// Bundle requests for each pool, keyed by sound file name. An entry stays while loading and
	/// afterwards, until its slot is reused for another sound.
	/// </summary>
	static private Dictionary<string, SmartAssetBundle>[] SoundOTARequestPool = null;
    static private Dictionary<string, CachedSoundInstance>[] SoundInstancePool = null;
	/// <summary>
	/// The same instances as SoundInstancePool, held in a list that
	/// FindSoundInstanceSlotBySoundFileName sorts for eviction.
	/// </summary>
	private static List<CachedSoundInstance>[] SortedSoundInstances = null;
	/// <summary>
	/// Names whose play was requested before loading finished; pause or stop removes a name so its
	/// load callback won't play it.
	/// </summary>
	private static HashSet<string> SoundsDesiredToPlay = null;

    /// <summary>
    /// One pooled slot: the Fabric group component instantiated from a sound prefab, plus the
    /// timestamps that drive eviction. The same object is reset and refilled when its slot is
    /// reused.
    /// </summary>
    private class CachedSoundInstance
    {
        public CachedSoundInstance()
        {
			Reset ();
        }

		public void Reset()
		{
			SoundFileName = null;
			NameOfGOInScene = null;
			SoundComponent = null;
			LastPlayingTime = 0;
			LastStopTime = 0;
			CreateTime = 0;
		}

        public GameObject SetContent(string soundFileName, UnityEngine.Object content)
        {
			if (content == null)
                return null;

			// Instantiates the bundle's main asset and makes sure it carries a Fabric
			// GroupComponent before handing it to FabricManager.
			GameObject instance = UnityEngine.Object.Instantiate (content) as GameObject;

			if (instance != null) 
			{
				Fabric.GroupComponent groupCom = instance.GetComponent<Fabric.GroupComponent> ();
				if(groupCom == null)
					groupCom = instance.AddComponent<Fabric.GroupComponent>();

				string category = OTAFabricSoundsManager.GetSoundCategoryBySoundFileName(soundFileName);
				string assetName = "Audio_" + category ;
				
				Fabric.FabricManager.Instance.LoadAsset(instance, assetName);

				if(instance != null)
				{
					// Release later passes this assetName_instance-name string to
					// FabricManager.UnloadAsset.
					OnSoundInstanceCreated(assetName + "_" + instance.name);
					this.SoundComponent = instance.GetComponent<Fabric.GroupComponent>();
					if(this.SoundComponent == null)
						this.SoundComponent = instance.AddComponent<Fabric.GroupComponent>();
					this.SoundFileName = soundFileName;
					return instance;
				}
			}

			return null;
        }

        public bool IsPlaying()
        {
			if (!IsValid ())
				return false;
				
			// Counts as playing when the last play stamp is not older than the last stop stamp and
			// the component itself reports playing; both stamps come from Time.fixedTime.
			return LastPlayingTime >= LastStopTime && SoundComponent.IsPlaying(); 
        }

        void OnSoundInstanceCreated(string objName)
        {
			CreateTime = Time.fixedTime;
			NameOfGOInScene = objName;
        }

        public void OnSoundPlay()
        {
			LastPlayingTime = Time.fixedTime;
        }

        public void OnSoundStop()
        {
			LastStopTime = Time.fixedTime;
        }

        public void Release()
        {
			// Does nothing for an instance that never received content. The name and component are
			// cleared before unloading.
			if(string.IsNullOrEmpty(NameOfGOInScene) || this.SoundComponent == null)
				return;
			string tempName = NameOfGOInScene;
			NameOfGOInScene = null;
			this.SoundComponent = null;

			Fabric.FabricManager.Instance.UnloadAsset(tempName, false);

			SoundFileName = null;
			LastPlayingTime = 0;
			LastStopTime = 0;
			CreateTime = 0;
        }

		public bool IsValid()
		{
			// Valid only after a successful SetContent; a fresh or reset slot is invalid.
			return this.SoundComponent != null && !string.IsNullOrEmpty(NameOfGOInScene) && !string.IsNullOrEmpty(SoundFileName);
		}

		public string NameOfGOInScene;
		public Fabric.Component SoundComponent;
		public string SoundFileName;
		public float LastPlayingTime;
		public float LastStopTime;
		public float CreateTime;
    }
	
	private static HashSet<string> PredesignedSoundNames;

	private static bool IsMusicBySoundName(string soundName)
	{
		soundName = soundName.ToUpper();
		// Case-insensitive prefix test: "amb_x" or "MUS/y" count as music, and everything else
		// counts as SFX.
		bool bMusic = soundName.StartsWith ("AMB") || soundName.StartsWith ("MUS");
		return bMusic;
	}

	private static string GetSoundCategoryBySoundFileName(string soundFileName)
	{
		// The category is the text before the first '_'; a name that starts with '_' or has none
		// gets "UnknowAudio". Example: "SFX_ui_click" gives "SFX", so SetContent loads it as
		// "Audio_SFX".
		int offset = soundFileName.IndexOf('_');
		if(offset > 0 && offset < soundFileName.Length)
		{
			return soundFileName.Substring(0, offset);
		}
		return "UnknowAudio";
	}
	
	private static int GetSoundPoolIndexBySoundName(string soundName) 
	{
		// Predesigned membership is checked before the name prefix, so a predesigned music sound
		// lands in the predesigned pool.
		if (IsPredesignedSound (soundName))
			return SoundPoolIndex.Predesigned;
		bool bMusic = IsMusicBySoundName (soundName);
		return bMusic ? SoundPoolIndex.Music : SoundPoolIndex.SFX;
	}


	private static bool IsPredesignedSound(string soundName)
	{
		return PredesignedSoundNames.Contains (soundName);
	}

	public static string GetOTAURLBySoundName(string soundName) 
	{
		bool bMusic = IsMusicBySoundName (soundName);

		string soundFileName = GetSoundFileName(soundName);

		return GetOTAURLBySoundFileName (soundFileName, bMusic);
	}

	static string GetOTAURLBySoundFileName(string soundFileName, bool bMusic)
	{
		// Returns null when no usable CDN URL is configured, and LoadSoundBundleBySoundName
		// reports that to its caller as a failed load.
		if (string.IsNullOrEmpty(ApplicationVO.cdnUrl) || ApplicationVO.cdnUrl.Length <= "http://".Length)
			return null;

		return OTA_UITexture.OTA_AssetBundle_Root + "audio/" + (bMusic ? "music/" : "sfx/") + soundFileName + ".unity3d";
	}

	static string GetSoundFileName(string soundName)
	{
		string soundFileName = string.Empty;
		// Before Init the map is null and the '/'-to-'_' conversion is simply not cached. After
		// Init, an entry from UpdateSoundNameMap overrides the conversion. Example: "ui/click"
		// becomes "ui_click".
		if (SoundNameToFileName != null)
		{
			if(SoundNameToFileName.TryGetValue(soundName, out soundFileName))
				return soundFileName;
			
			soundFileName = soundName.Replace('/', '_');
			SoundNameToFileName[soundName] = soundFileName;
			return soundFileName;
		}
		
		soundFileName = soundName.Replace('/', '_');
		return soundFileName;
	}

	static AssetBundle GetCachedRawBundleBySoundFileName(string soundFileName, int poolIdx)
	{
		SmartAssetBundle tempBundle = null;
		if (SoundOTARequestPool[poolIdx].TryGetValue(soundFileName, out tempBundle))
			return tempBundle.Bundle;
		return null;
	}

	static CachedSoundInstance GetCachedSoundInstanceBySoundFileName(string soundFileName, int poolIdx)
	{
		CachedSoundInstance cachedInstance = null;
		if (SoundInstancePool[poolIdx].TryGetValue(soundFileName, out cachedInstance))
        {
            return cachedInstance;
        }
        return null;
	}

	static bool IsSoundReadyBySoundFileName(string soundFileName, int poolIdx)
	{
		CachedSoundInstance cachedInstance = GetCachedSoundInstanceBySoundFileName (soundFileName, poolIdx);
		if (cachedInstance == null || !cachedInstance.IsValid())
			return false;
		return true;
	}

	static bool IsSoundPlayingBySoundFileName(string soundFileName, int poolIdx)
	{
		CachedSoundInstance cachedInstance = GetCachedSoundInstanceBySoundFileName (soundFileName, poolIdx);
		if (cachedInstance == null || cachedInstance.SoundComponent == null || !cachedInstance.IsPlaying())
            return false;
		return true;
	}

	static void ReleaseSoundInstanceBySoundFileName(ref CachedSoundInstance sndInstance, int poolIdx)
	{
		// The pool key is removed before Release, because Release clears SoundFileName.
		SoundInstancePool[poolIdx].Remove(sndInstance.SoundFileName);
		sndInstance.Release ();
	}

	static void ReleaseRawBundleBySoundFileName(string soundFileName, int poolIdx)
	{
		SmartAssetBundle tempBundle = null;
		if (SoundOTARequestPool[poolIdx].TryGetValue(soundFileName, out tempBundle))
		{
			tempBundle.Release(true);
			tempBundle = null;
			SoundOTARequestPool[poolIdx].Remove(soundFileName);
		}
	}

	static CachedSoundInstance FindSoundInstanceSlotBySoundFileName(string soundFileName, int poolIdx)
	{
		CachedSoundInstance instance = null;

		//check whether the sound-instance has been exist, reuse its instance to prevent redundant GameObject-instance-creation
		if (SoundInstancePool[poolIdx].TryGetValue (soundFileName, out instance)) 
			return instance;

		int max = SlotsElementMax [poolIdx];

		//the total count hasntreached the uplimit, so just create an instance
		if (SortedSoundInstances [poolIdx].Count < max) 
		{
			// A new slot goes to the front of the list and stays invalid until SetContent fills
			// it.
			instance = new CachedSoundInstance();
			SortedSoundInstances[poolIdx].Insert(0, instance);
			SoundInstancePool[poolIdx][soundFileName] = instance;
			return instance;
		}
		else
		{
			//before which : the quantity reaches the uplimit, order by playing state and last playing time

			SortedSoundInstances[poolIdx].Sort(delegate(CachedSoundInstance x, CachedSoundInstance y) {
				if (x.IsValid() != y.IsValid())
					return x.IsValid() ? 1 : -1;
				if (!x.IsValid())
					return 0;

				if (x.IsPlaying () != y.IsPlaying ())
					return x.IsPlaying () ? 1 : -1;

				if (x.LastPlayingTime == y.LastPlayingTime)
					return x.CreateTime.CompareTo(y.CreateTime);


				return x.LastPlayingTime.CompareTo(y.LastPlayingTime);
			});

			int count = SortedSoundInstances[poolIdx].Count;
			for (int i = 0; i < count; i++)
			{
				if (!SortedSoundInstances [poolIdx] [i].IsPlaying ())
				{
					//reuse an existent one (although it isnt playing) because exceeding uplimit
					CachedSoundInstance idleInstance = SortedSoundInstances [poolIdx] [i];
					ReuseSoundInstance (soundFileName, ref idleInstance, poolIdx);

					return SortedSoundInstances [poolIdx] [i];
				}
			}

			if (count > 0)
			{
				//reuse an existent one (it is playing. forcibly, because all of them are playing), the one which begins played from the earliest
				CachedSoundInstance earliestInstance = SortedSoundInstances [poolIdx] [0];
				ReuseSoundInstance (soundFileName, ref earliestInstance, poolIdx);
				return SortedSoundInstances [poolIdx] [0];
			}
		}

		// With a limit of 0 and an empty list, as for the predesigned pool, no slot exists and
		// null is returned.
		return null;
	}

	static void ReuseSoundInstance(string soundFileNameForNew, ref CachedSoundInstance replacableInstance, int poolIdx)
	{
		// A slot whose SoundFileName was never set or is already cleared is found by scanning the
		// pool for the same object, so its old key can still be removed.
		string oldSoundName = replacableInstance.SoundFileName;
		if (oldSoundName == null)
		{
			foreach (KeyValuePair<string, CachedSoundInstance> kv in SoundInstancePool [poolIdx])
			{
				if (kv.Value == replacableInstance)
				{
					oldSoundName = kv.Key;
					break;
				}
			}
		}
		//remove the old one
		if (oldSoundName != null)
			SoundInstancePool [poolIdx].Remove (oldSoundName);
		replacableInstance.Release ();
		// The old sound's bundle is released too, so replaying that sound later starts a new
		// bundle request.
		if (oldSoundName != null)
			ReleaseRawBundleBySoundFileName (oldSoundName, poolIdx);
		// Reset leaves the slot invalid until the caller's SetContent succeeds.
		replacableInstance.Reset ();

		//add the new one
		SoundInstancePool[poolIdx][soundFileNameForNew] = replacableInstance;
	}

	static void LoadSoundBundleBySoundName(string soundName, Action<UnityEngine.Object> finishedCB)
	{
		int poolIdx = GetSoundPoolIndexBySoundName (soundName);
		string soundFileName = GetSoundFileName(soundName);

		AssetBundle rawBundle = GetCachedRawBundleBySoundFileName (soundFileName, poolIdx);
		// When a finished bundle is already cached, this returns without calling finishedCB. That
		// is why CreateSoundBySoundName's own cached-bundle branch doesn't lead to a second
		// instance.
		if (rawBundle != null)
			return;

		SmartAssetBundle tempBundle = null;
		// A pending request for the same file is reused instead of starting a second one.
		if (SoundOTARequestPool [poolIdx].ContainsKey (soundFileName)) 
		{
			tempBundle = SoundOTARequestPool [poolIdx][soundFileName];
		}
		else 
		{
			bool bMusic = IsMusicBySoundName(soundName);
			string otaURL = GetOTAURLBySoundFileName(soundFileName, bMusic);

			if (string.IsNullOrEmpty(otaURL))
			{
				finishedCB(null);
				return;
			}

			int resVersion = GDSProxy.Instance.GetOTAResVersion (soundName, "6");

			tempBundle = new SmartAssetBundle(otaURL, resVersion);
			SoundOTARequestPool [poolIdx][soundFileName] = tempBundle;
		}

		tempBundle.Request ((responseBundle) => {
			
			if(responseBundle != null)
			{
				// Callers receive the bundle's mainAsset, or null when the request fails.
				finishedCB(responseBundle.mainAsset);

                FPSDisplay.SetTimeout(5000, () => 
                    {
                    });
			}
			else
			{
				finishedCB(null);
			}
		});
		
	}

	public static void UnloadSound(string category)
	{
	}

	public static bool PauseSoundBySoundName(string soundName)
	{
		bool bRet = false;
		string soundFileName = GetSoundFileName(soundName);
		int poolIdx = GetSoundPoolIndexBySoundName (soundName);
		bool isCreated = IsSoundReadyBySoundFileName (soundFileName, poolIdx);
		// Posted straight to Fabric when the sound is predesigned or has a valid instance. A sound
		// that isn't loaded yet is only dequeued, and the method reports true.
		if (IsPredesignedSound (soundName) || isCreated) {
			CachedSoundInstance instance = GetCachedSoundInstanceBySoundFileName (soundFileName, poolIdx);
			if(instance != null)
				instance.OnSoundStop ();
			bRet = Fabric.EventManager.Instance.PostEvent (soundName, Fabric.EventAction.PauseSound);
		} else {
			bRet = true;
			WantToPauseBySoundName(soundName);
		}
		return bRet;
	}

	static void WantToPauseBySoundName(string soundName)
	{
		if (SoundsDesiredToPlay.Contains (soundName))
			SoundsDesiredToPlay.Remove (soundName);
	}

	public static bool ResumeSoundBySoundName(string soundName)
	{
		bool bRet = false;
		string soundFileName = GetSoundFileName(soundName);
		int poolIdx = GetSoundPoolIndexBySoundName (soundName);
		bool isCreated = IsSoundReadyBySoundFileName (soundFileName, poolIdx);
		if (IsPredesignedSound (soundName) || isCreated) {
			CachedSoundInstance instance = GetCachedSoundInstanceBySoundFileName (soundFileName, poolIdx);
			if(instance != null)
				instance.OnSoundPlay ();
			bRet = Fabric.EventManager.Instance.PostEvent (soundName, Fabric.EventAction.ResumeSound);
		} else {
			// Resuming a sound that isn't loaded starts loading it and plays it on arrival, just
			// as PlaySoundBySoundName does.
			bRet = false;
			WantToPlayBySoundName(soundName);
		}
		return bRet;
	}

	public static bool StopSoundBySoundName(string soundName)
	{
		bool bRet = false;
		string soundFileName = GetSoundFileName(soundName);
		int poolIdx = GetSoundPoolIndexBySoundName (soundName);
		bool isCreated = IsSoundReadyBySoundFileName (soundFileName, poolIdx);
		if (IsPredesignedSound (soundName) || isCreated) {
			CachedSoundInstance instance = GetCachedSoundInstanceBySoundFileName (soundFileName, poolIdx);
			if(instance != null)
				instance.OnSoundStop ();
			bRet = Fabric.EventManager.Instance.PostEvent (soundName, Fabric.EventAction.StopSound);
		} else {
			bRet = true;
			WantToStopBySoundName(soundName);
		}
		return bRet;
	}

	static void WantToStopBySoundName(string soundName)
	{
		if (SoundsDesiredToPlay.Contains (soundName))
			SoundsDesiredToPlay.Remove (soundName);
	}
	

	public static bool PlaySoundBySoundName(string soundName)
	{
		bool bRet = false;
		string soundFileName = GetSoundFileName(soundName);
		int poolIdx = GetSoundPoolIndexBySoundName (soundName);
		bool isCreated = IsSoundReadyBySoundFileName (soundFileName, poolIdx);
		if (IsPredesignedSound (soundName) || isCreated) {
			CachedSoundInstance instance = GetCachedSoundInstanceBySoundFileName (soundFileName, poolIdx);
			if(instance != null)
				instance.OnSoundPlay ();
			// Returns Fabric's PostEvent result, which is false while the sound is still loading.
			bRet = Fabric.EventManager.Instance.PostEvent (soundName, Fabric.EventAction.PlaySound);
		} else {
			bRet = false;
			WantToPlayBySoundName(soundName);
		}
		return bRet;
	}

	static void WantToPlayBySoundName(string soundName)
	{
		SoundsDesiredToPlay.Add (soundName);
		CreateSoundBySoundName (soundName, delegate(CachedSoundInstance cachedSoundRes) {

			// Plays only if the name is still queued, so a pause or stop issued during loading
			// cancels playback. Dequeuing here also keeps a later callback for the same name from
			// playing it again.
			if(cachedSoundRes != null && SoundsDesiredToPlay.Contains(soundName))
			{
				SoundsDesiredToPlay.Remove(soundName);
				bool bRet = Fabric.EventManager.Instance.PostEvent (soundName, Fabric.EventAction.PlaySound);
				if(bRet)
					cachedSoundRes.OnSoundPlay ();
			}
		});
	}

	private static void CreateSoundBySoundName(string soundName, Action<CachedSoundInstance> finishedCB)
	{
		string soundFileName = GetSoundFileName(soundName);
		int poolIdx = GetSoundPoolIndexBySoundName (soundName);
		bool isCreated = IsSoundReadyBySoundFileName(soundFileName, poolIdx);
		// Nothing is created for predesigned sounds or for ones that already have a valid
		// instance; finishedCB is not called in that case.
		if (IsPredesignedSound (soundName) || isCreated)
			return;

		if (poolIdx == SoundPoolIndex.Predesigned) {
			Debug.LogError("Couldn't load sound: " + soundName +". Because it is a predesigned sound.");
			return;
		}

		AssetBundle rawBundle = GetCachedRawBundleBySoundFileName (soundFileName, poolIdx);

		if (rawBundle != null)
		{
			// The bundle is already loaded, so a slot is filled from it right away.
			CachedSoundInstance cachedSoundInstance = FindSoundInstanceSlotBySoundFileName(soundFileName, poolIdx);
			if(cachedSoundInstance == null)
			{
				Debug.LogWarning("Too many sounds are playing now! Couldn't play " + soundFileName);
				return;
			}
			GameObject go = cachedSoundInstance.SetContent(soundFileName, rawBundle.mainAsset);
			if(go != null)
			{
				finishedCB(cachedSoundInstance);
			}
		}
				
		// Runs even after the cached branch above, but in that case it returns at once without a
		// callback.
		LoadSoundBundleBySoundName (soundName, (content) =>
		{
			if (content != null)
			{
				// The slot is chosen only once the download finishes, so eviction sees the pool as
				// it is at that moment.
				CachedSoundInstance cachedSoundInstance = FindSoundInstanceSlotBySoundFileName(soundFileName, poolIdx);
				if(cachedSoundInstance == null)
				{
					Debug.LogWarning("Too many sounds are playing now! Couldn't play " + soundFileName);
					return;
				}
				GameObject go = cachedSoundInstance.SetContent(soundFileName, content);
				if(go != null)
				{
					finishedCB(cachedSoundInstance);
				}
			}
			else
			{
				MainContainer.AddLog ("Can't load sound " + soundFileName + " for " + soundName);
				Debug.LogWarning("Can't load bundle " + soundFileName);
			}
		});
	}

	private static void SetPredesignedSound(string soundName)
	{
		PredesignedSoundNames.Add (soundName);
	}

	public static void MarkPredesignedSoundInstances()
	{
		Fabric.EventListener[] lilListener = Fabric.FabricManager.Instance.GetComponentsInChildren<Fabric.EventListener>();
		foreach(Fabric.EventListener li in lilListener){
			// Each Fabric EventListener's event name marks a sound that ships with the scene; such
			// sounds are posted directly and never downloaded.
			SetPredesignedSound(li._eventName);
		}
	}

	static private Dictionary<string, string> SoundNameToFileName = null;

	public static void UpdateSoundNameMap(Dictionary<string, string> map)
	{
		if (map == null)
			return;
		foreach (KeyValuePair<string, string> kv in map) {
			string old = null;
			// Overwrites existing entries and adds new ones. Requires Init, because the map is
			// created there.
			bool bExist = SoundNameToFileName.TryGetValue(kv.Key, out old);
			if(bExist)
				SoundNameToFileName[kv.Key] = kv.Value;
			else
				SoundNameToFileName.Add(kv.Key, kv.Value);
		}
	}

	public static void Init()
	{
        int maxSoundDefinition = SoundPoolIndex.PoolMax;

		// Creates one dictionary, map and list per SoundPoolIndex entry; calling Init again
		// replaces every pool with empty ones.
		SoundOTARequestPool = new Dictionary<string, SmartAssetBundle>[maxSoundDefinition];
        SoundInstancePool = new Dictionary<string, CachedSoundInstance>[maxSoundDefinition];
		SortedSoundInstances = new List<CachedSoundInstance>[maxSoundDefinition];
        for (int i = 0; i < maxSoundDefinition; i++)
        {
			SoundOTARequestPool[i] = new Dictionary<string, SmartAssetBundle>();
			SoundInstancePool[i] = new Dictionary<string, CachedSoundInstance>();
			SortedSoundInstances[i] = new List<CachedSoundInstance>();
        }

		SoundsDesiredToPlay = new HashSet<string> ();
		SoundNameToFileName = new Dictionary<string, string> ();
	
		PredesignedSoundNames = new HashSet<string> ();
	}
}
