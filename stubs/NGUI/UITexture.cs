// Stand-in for NGUI's UITexture: a widget showing one texture through its material, with the part of the texture shown (uvRect).
using System.Runtime.CompilerServices;
using UnityEngine;

public class UITexture : UIWidget
{
	static readonly ConditionalWeakTable<Material, UITexture> dynamicMaterials = new ConditionalWeakTable<Material, UITexture>();

	[SerializeField] Material mMat;
	[SerializeField] Rect mRect = new Rect(0f, 0f, 1f, 1f);

	public Material material
	{
		get { return mMat; }
		set { mMat = value; }
	}

	/** The texture shown: setting it gives the widget a material of its own when it has none yet. */
	public Texture mainTexture
	{
		get { return mMat != null ? mMat.mainTexture : null; }
		set
		{
			UITexture owner;
			if (mMat == null || !dynamicMaterials.TryGetValue(mMat, out owner) || owner != this)
			{
				Material m = mMat != null ? new Material(mMat) : new Material(Shader.Find("Unlit/Transparent Colored"));
				m.name = "[Dynamic] " + name;
				dynamicMaterials.AddOrUpdate(m, this);
				mMat = m;
			}
			mMat.mainTexture = value;
		}
	}

	public Rect uvRect
	{
		get { return mRect; }
		set { mRect = value; }
	}

	/** Scales the widget to the shown part of its texture, one unit per texel. */
	public override void MakePixelPerfect()
	{
		Texture tex = mainTexture;
		if (tex != null)
		{
			Vector3 s = cachedTransform.localScale;
			cachedTransform.localScale = new Vector3(Mathf.Round(tex.width * mRect.width), Mathf.Round(tex.height * mRect.height), s.z);
		}
	}
}
