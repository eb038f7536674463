// Stand-in for the game's NGUI extensions EXT_UITexture (a UITexture loaded from a Resources path, unloading it when destroyed unless told not to) and UIAnimTexture (one that also plays the frames of a sprite-sheet texture).
using UnityEngine;

public class EXT_UITexture : UITexture
{
	/** Whether the widget unloads its texture when destroyed. */
	public bool autoRelease = true;

	string mTexturePath;

	/** The Resources path of the texture shown, when it was set by path. */
	public string texturePath
	{
		get { return mTexturePath; }
	}

	/** Shows the texture at a Resources path (nothing when empty or missing). */
	public void setTexturePath(string path, bool makePixelPerfect = true)
	{
		if (path == mTexturePath && mainTexture != null)
		{
			return;
		}
		Texture tex = string.IsNullOrEmpty(path) ? null : Resources.Load(path, typeof(Texture)) as Texture;
		setTexture(tex, makePixelPerfect);
		mTexturePath = path;
	}

	/** Shows a texture, scaling the widget to it when makePixelPerfect. */
	public void setTexture(Texture tex, bool makePixelPerfect = true)
	{
		mTexturePath = null;
		mainTexture = tex;
		if (makePixelPerfect && tex != null)
		{
			MakePixelPerfect();
		}
	}

	/** Stops showing the texture and unloads it. */
	public void UnloadTexture()
	{
		Texture tex = material != null ? material.mainTexture : null;
		releaseTexture();
		if (tex != null)
		{
			Resources.UnloadAsset(tex);
		}
	}

	void OnDestroy()
	{
		if (autoRelease)
		{
			UnloadTexture();
		}
	}

	/** Stops showing the texture, leaving it loaded. */
	public void releaseTexture()
	{
		if (material != null)
		{
			material.mainTexture = null;
		}
		mTexturePath = null;
	}
}

public class UIAnimTexture : EXT_UITexture
{
	public int columns = 1;
	public int rows = 1;
	public float framesPerSecond = 20f;
	public bool loop = true;

	float mTime;

	void Update()
	{
		mTime += Time.deltaTime;
		int count = Mathf.Max(1, columns * rows);
		int frame = Mathf.FloorToInt(mTime * framesPerSecond);
		if (!loop && frame >= count)
		{
			frame = count - 1;
		}
		uvRect = NGUITextureFrames.Frame(frame % count, columns, rows);
	}

	/** Unloads the sheet texture. */
	public void UnloadAnimTexture()
	{
		UnloadTexture();
		mTime = 0f;
	}
}

static class NGUITextureFrames
{
	/** The part of a sheet of columns x rows frames that frame n is, counting from the top left. */
	internal static Rect Frame(int n, int columns, int rows)
	{
		columns = Mathf.Max(1, columns);
		rows = Mathf.Max(1, rows);
		float w = 1f / columns;
		float h = 1f / rows;
		return new Rect((n % columns) * w, 1f - (n / columns + 1) * h, w, h);
	}
}
