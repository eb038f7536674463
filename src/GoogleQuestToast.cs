/*
 * Shows a message toast that slides up from below the screen bottom. SetContent activates the
 * object, fills the label and starts the slide-in. Disabling unloads the background texture and
 * clears the text, and FadeOutFinished deactivates, resets the alpha tween and destroys the
 * object.
 */
using UnityEngine;
using System;

public class GoogleQuestToast : MonoBehaviour{
	public UITexture bg;
	public UILabel message;
	
	void Start()
	{
	}
	
	void Update()
	{
	}
	
	void OnEnable()
	{
		TextureHelper.SetTexture(bg,TextureManager.Instance.GetTexture("UI/google_quest_toast_bg"),false);
	}
	
	void OnDisable()
	{
		TextureHelper.UnloadTexture(bg);
		message.text = String.Empty;
	}
	
	public void SetContent( string msg )
	{
		gameObject.SetActive(true);
		message.text = msg;
		PlayAnim();
	}

	public void FadeOutFinished()
	{
		gameObject.SetActive(false);
		gameObject.GetComponent<TweenAlpha>().Reset();
		GameObject.Destroy( gameObject );
	}

	public void PlayAnim()
	{
		// The toast moves from 128 below the bottom edge to 128 above it, centred horizontally; a
		// 720-high screen gives y from -848 to -592.
		Vector3 fromPos = new Vector3(UIRoot.screenWidth/2, -UIRoot.screenHeight - 128, -400);
		Vector3 toPos = new Vector3(UIRoot.screenWidth/2, -UIRoot.screenHeight + 128, -400);
		TweenPosition tweenPos = gameObject.GetComponent<TweenPosition>();
		if(tweenPos != null)
		{
			tweenPos.from = fromPos;
			tweenPos.to =  toPos;
			tweenPos.Play(true);
		}
	}
}
