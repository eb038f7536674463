/*
 * Gives an NGUI font a dynamic font loaded from Resources at size 24 on Awake, and requests its
 * large characters every frame.
 */
using UnityEngine;

class DynamicFontPatch : MonoBehaviour
{
	public UIFont mFont;

	void Awake()
	{
		mFont.dynamicFont = Resources.Load("Font/data/DroidSansFallback", typeof(Font)) as Font;
		mFont.dynamicFontSize = 24;
	}

	void Update()
	{
		mFont.RequestBigCharacter();
	}
}
