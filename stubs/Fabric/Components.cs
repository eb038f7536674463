// Stand-in for the Fabric audio middleware's components: real MonoBehaviours that keep a playing state; no sound is made.
using System.Collections.Generic;
using UnityEngine;

namespace Fabric
{
	/** An audio component: playing from a PlaySound (or a ResumeSound after a pause) until a StopSound or PauseSound. */
	public class Component : MonoBehaviour
	{
		bool playing;
		bool paused;

		internal void Apply(EventAction action)
		{
			switch (action)
			{
				case EventAction.PlaySound:
					playing = true;
					paused = false;
					break;
				case EventAction.StopSound:
					playing = false;
					paused = false;
					break;
				case EventAction.PauseSound:
					paused = playing;
					playing = false;
					break;
				case EventAction.ResumeSound:
					playing = playing || paused;
					paused = false;
					break;
			}
		}

		/** Whether this component, or one below it, is playing. */
		public bool IsPlaying()
		{
			foreach (Component c in GetComponentsInChildren<Component>(true))
			{
				if (c.playing)
				{
					return true;
				}
			}
			return false;
		}
	}

	/** A component that groups the components below it. */
	public class GroupComponent : Component
	{
	}

	/** Routes the events of one name to the nearest component at or above it. */
	public class EventListener : MonoBehaviour
	{
		public string _eventName;
	}

	public enum EventAction
	{
		PlaySound,
		StopSound,
		PauseSound,
		ResumeSound
	}

	/** Holds the loaded audio objects under its own object. */
	public class FabricManager : MonoBehaviour
	{
		static FabricManager instance;
		readonly Dictionary<string, GameObject> loaded = new Dictionary<string, GameObject>();

		/** The manager of the scene, made on first use when the scene has none. */
		public static FabricManager Instance
		{
			get
			{
				if (instance == null)
				{
					instance = FindObjectOfType<FabricManager>();
				}
				if (instance == null)
				{
					instance = new GameObject("FabricManager").AddComponent<FabricManager>();
				}
				return instance;
			}
		}

		void Awake()
		{
			if (instance == null)
			{
				instance = this;
			}
		}

		/** Puts the object under the child named path, known afterwards as path + "_" + its name. */
		public bool LoadAsset(GameObject asset, string path)
		{
			if (asset == null || string.IsNullOrEmpty(path))
			{
				return false;
			}
			Transform group = transform.Find(path);
			if (group == null)
			{
				group = new GameObject(path).transform;
				group.SetParent(transform, false);
			}
			string key = path + "_" + asset.name;
			GameObject old;
			if (loaded.TryGetValue(key, out old) && old != null && old != asset)
			{
				Destroy(old);
			}
			asset.transform.SetParent(group, false);
			loaded[key] = asset;
			return true;
		}

		/** Destroys the object loaded under that name; false when there is none. */
		public bool UnloadAsset(string name, bool unloadUnused)
		{
			GameObject go;
			if (!loaded.TryGetValue(name, out go))
			{
				return false;
			}
			loaded.Remove(name);
			if (go == null)
			{
				return false;
			}
			Destroy(go);
			return true;
		}
	}
}
