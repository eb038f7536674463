using UnityEngine;

/**
 * The crest editor's button that shows the chosen base or primary color and opens its CrestColorPopupWnd.
 */
public class CrestColorButton : MonoBehaviour
{
	public UISprite colorSprite;

	public void SetContent(int colorId)
	{
		if (colorSprite != null)
			colorSprite.color = CrestItemCommonBase.GetColorByID(colorId);
	}
}
