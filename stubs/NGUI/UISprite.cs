// Stand-in for NGUI's UISprite and UISlicedSprite: a sprite of an atlas, keeping its sprite name, atlas, type and fill amount.
using UnityEngine;

public class UISprite : UIWidget
{
	public enum Type
	{
		Simple,
		Sliced,
		Tiled,
		Filled
	}

	[SerializeField] UIAtlas mAtlas;
	[SerializeField] string mSpriteName = "";
	[SerializeField] Type mType = Type.Simple;
	[SerializeField] float mFillAmount = 1f;

	/** A placeholder's sprite (the prefab's) has a blank atlas, without sprites, on a blank material. */
	public UIAtlas atlas
	{
		get
		{
			// NGUI's getter never adds an atlas; unset, it gives null.
			if (mAtlas == null && gameObject.placeholderDepth >= 0)
			{
				mAtlas = gameObject.AddComponent<UIAtlas>();
				mAtlas.spriteMaterial = new Material(Shader.Find("Unlit/Transparent Colored"));
			}
			return mAtlas;
		}
		set { mAtlas = value; }
	}

	public string spriteName
	{
		get { return mSpriteName; }
		set { mSpriteName = value ?? ""; }
	}

	public virtual Type type
	{
		get { return mType; }
		set { mType = value; }
	}

	/** How much of a filled sprite shows, from 0 to 1. */
	public float fillAmount
	{
		get { return mFillAmount; }
		set { mFillAmount = Mathf.Clamp01(value); }
	}

	/** Re-reads the sprite's rectangle from the atlas: nothing is drawn here. */
	public virtual void UpdateUVs(bool force)
	{
	}
}

public class UISlicedSprite : UISprite
{
	public override Type type
	{
		get { return Type.Sliced; }
		set { }
	}
}
