// Stand-in for the game's Ext_UITextureAnimation: plays the frames of a sprite-sheet texture on the UITexture of its object, once or looping.
using UnityEngine;

public class Ext_UITextureAnimation : MonoBehaviour
{
	public int columns = 1;
	public int rows = 1;
	public float framesPerSecond = 20f;
	public bool loop;

	float mTime;
	bool mForward = true;
	bool mPlaying;

	/** Plays the frames from the first (forward) or from the last. */
	public void Play(bool forward)
	{
		mForward = forward;
		mTime = 0f;
		mPlaying = true;
		enabled = true;
		Show(0);
	}

	void Update()
	{
		if (!mPlaying)
		{
			return;
		}
		mTime += Time.deltaTime;
		int count = Mathf.Max(1, columns * rows);
		int frame = Mathf.FloorToInt(mTime * framesPerSecond);
		if (frame >= count && !loop)
		{
			mPlaying = false;
			frame = count - 1;
		}
		Show(frame % count);
	}

	void Show(int frame)
	{
		UITexture tex = GetComponent<UITexture>();
		if (tex != null)
		{
			int count = Mathf.Max(1, columns * rows);
			tex.uvRect = NGUITextureFrames.Frame(mForward ? frame : count - 1 - frame, columns, rows);
		}
	}
}
