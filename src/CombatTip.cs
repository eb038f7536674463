/*
 * Shows a modal tip with grey dots, a hand and a blue dot. show turns on a screen mask and
 * activates the object; the OK button hides both and then calls okayCallback if one is set.
 */
using System;
using UnityEngine;

public class CombatTip : MonoBehaviour {
	public GameObject buttonOk;
	public EXT_UITexture dot1;
	public EXT_UITexture dot2;
	public EXT_UITexture dot3;
	public EXT_UITexture dot4;
	public EXT_UITexture dotShrink;
	public EXT_UITexture hand;
	public EXT_UITexture correct;
	public Action okayCallback;

	/// <summary>
	/// Textures are assigned in Start, so they load the first time the object becomes active.
	/// </summary>
	void Start () {
		UIEventListener.Get(buttonOk).onClick = this.onOkClicked;
		dot1.setTexturePath("UI/dotGrayScale", false);
		dot1.alpha = 0.5f;
		dot2.setTexturePath("UI/dotGrayScale", false);
		dot2.alpha = 0.5f;
		dot3.setTexturePath("UI/dotGrayScale", false);
		dot3.alpha = 0.5f;
		dot4.setTexturePath("UI/dotGrayScale", false);
		dot4.alpha = 0.5f;
		dotShrink.setTexturePath("UI/dotGrayScale", false);
		correct.setTexturePath("UI/dotBlue", false);
		hand.setTexturePath ("UI/hand", false);
	}
	
	public void show() {
		MainContainer.ShowScreenMask(true, false, false, null, null, 0.6f);
		gameObject.SetActive(true);
	}
	
	private void onOkClicked(GameObject go) {
		gameObject.SetActive(false);
		MainContainer.ShowScreenMask(false, false, false, null, null, 0.6f);
		if (okayCallback != null) {
			this.okayCallback();
		}
	}

	// Update is called once per frame
	void Update () {
	
	}
}
