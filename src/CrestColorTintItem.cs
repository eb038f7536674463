/*
 * Shows one crest colour's tint and focus mark, and a click sends the colour upward to the popup.
 * The static IsPremium looks up a colour id in GuildProxy.CrestColor.
 */
using UnityEngine;

/**
 * A crest color in a CrestColorPopupWnd; a click is sent up to the popup (ColorTintItemClick).
 */
public class CrestColorTintItem : CrestItemCommonBase
{
	public GDS_CrestColor vo;
	public UISprite colorSprite;

	void Start()
	{
		UIEventListener.Get(gameObject).onClick = OnItemClick;
	}

	public static bool IsPremium(int colorId)
	{
		if (GuildProxy.CrestColor != null)
		{
			foreach (GDS_CrestColor color in GuildProxy.CrestColor)
			{
				// The first match wins; an unknown id, or no colour list, counts as not premium.
				if (color.CrestColorID == colorId)
					return color.IsPremium;
			}
		}
		return false;
	}

	public void SetContent(GDS_CrestColor _vo, bool focused)
	{
		vo = _vo;
		SetFocused(focused);
		if (colorSprite != null && vo != null)
			colorSprite.color = GetColorByID(vo.CrestColorID);
	}

	private void OnItemClick(GameObject go)
	{
		if (vo != null)
			SendMessageUpwards("ColorTintItemClick", vo, SendMessageOptions.DontRequireReceiver);
	}
}
