// Stand-in for NGUI's UIAtlas: the list of sprites of an atlas texture and its material, with the game's swap to an over-the-air texture and back.
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIAtlas : MonoBehaviour
{
	[Serializable]
	public class Sprite
	{
		public string name = "Unity Bug";
		public Rect outer = new Rect(0f, 0f, 1f, 1f);
		public Rect inner = new Rect(0f, 0f, 1f, 1f);
	}

	[SerializeField] Material material;
	[SerializeField] List<Sprite> sprites = new List<Sprite>();
	Texture originalTexture;
	string otaTexture;

	public Material spriteMaterial
	{
		get { return material; }
		set { material = value; }
	}

	public List<Sprite> spriteList
	{
		get { return sprites; }
		set { sprites = value ?? new List<Sprite>(); }
	}

	public Sprite GetSprite(string name)
	{
		if (string.IsNullOrEmpty(name))
		{
			return null;
		}
		foreach (Sprite s in sprites)
		{
			if (s.name == name)
			{
				return s;
			}
		}
		return null;
	}

	/** Puts the downloaded texture of that name (and version) on the atlas material, remembering the built-in one; then calls onLoaded. */
	public void SetOTATexture(string textureName, string version, object poolId = null, Action onLoaded = null)
	{
		if (material != null)
		{
			if (otaTexture == null)
			{
				originalTexture = material.mainTexture;
			}
			Texture loaded = Resources.Load(textureName, typeof(Texture)) as Texture;
			if (loaded != null)
			{
				material.mainTexture = loaded;
			}
		}
		otaTexture = textureName + "@" + version;
		if (onLoaded != null)
		{
			onLoaded();
		}
	}

	/** Puts the built-in texture back after SetOTATexture. */
	public void RevertOTATexture()
	{
		if (otaTexture == null)
		{
			return;
		}
		if (material != null)
		{
			material.mainTexture = originalTexture;
		}
		otaTexture = null;
		originalTexture = null;
	}
}
