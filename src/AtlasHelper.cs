using System.Collections.Generic;

using UnityEngine;

/// <summary>
/// Atlases loaded from Resources on demand (a prefab that holds a UIAtlas), kept until released by path.
/// </summary>
public static class AtlasHelper
{
	private static readonly Dictionary<string, UIAtlas> mAtlases = new Dictionary<string, UIAtlas>();

	/// <summary>
	/// Gives the sprite the atlas at path (loaded the first time); the sprite keeps its atlas when there is none at path.
	/// </summary>
	public static void SetAtlas(ref UISprite sprite, string path)
	{
		if (sprite == null)
		{
			return;
		}
		UIAtlas atlas;
		if (!mAtlases.TryGetValue(path, out atlas) || atlas == null)
		{
			GameObject prefab = Resources.Load(path) as GameObject;
			atlas = prefab == null ? null : prefab.GetComponent<UIAtlas>();
			if (atlas == null)
			{
				Debug.LogWarning("AtlasHelper: no atlas at " + path);
				return;
			}
			mAtlases[path] = atlas;
		}
		sprite.atlas = atlas;
	}

	/// <summary>
	/// Forgets the atlas at path and lets its assets be unloaded (sprites using it should drop it first).
	/// </summary>
	public static void ReleaseAtlas(string path)
	{
		if (mAtlases.Remove(path))
		{
			Resources.UnloadUnusedAssets();
		}
	}
}
