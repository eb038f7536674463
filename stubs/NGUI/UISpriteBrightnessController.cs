// Stand-in for the game's UISpriteBrightnessController: tints the sprites under its object to a brightness (1 is their own colour, 0 black), keeping their alpha.
using UnityEngine;

public class UISpriteBrightnessController : MonoBehaviour
{
	public float brightness = 1f;

	float mApplied = 1f;

	void LateUpdate()
	{
		if (mApplied == brightness)
		{
			return;
		}
		float b = Mathf.Clamp01(brightness);
		float ratio = mApplied > 0f ? b / mApplied : 0f;
		foreach (UISprite sprite in GetComponentsInChildren<UISprite>(true))
		{
			Color c = sprite.color;
			sprite.color = mApplied > 0f ? new Color(c.r * ratio, c.g * ratio, c.b * ratio, c.a) : new Color(b, b, b, c.a);
		}
		mApplied = b;
	}
}
