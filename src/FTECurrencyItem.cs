/*
 * Shows one currency entry from a string split on '-' into an image part and a string ID. An image
 * part starting with CardUI uses the text after its first '/' as a sprite name in bgSprite's
 * atlas; any other part loads a texture by that path. The string must contain a '-', or parts[1]
 * fails.
 */
using System;
using UnityEngine;
using PrideRo;
public class FTECurrencyItem : MonoBehaviour {
	
	public EXT_UITexture image;
	
	public UILabel introLabel;
	
	public UISprite bgSprite;
	
	public UISprite imagefromatlas;
	
	public UIEventListener.VoidDelegate clickHandler;
	
	public void ShowItem(string currencyitem)
	{
		string[] parts = currencyitem.Split('-');
		
		if (parts[0].StartsWith("CardUI"))
		{
			imagefromatlas.atlas = bgSprite.atlas;
			imagefromatlas.spriteName = parts[0].Split('/')[1];
			image.gameObject.SetActive(false);
		}
		else
		{
			image.setTexture(TextureManager.Instance.GetTexture(parts[0]), false);
			imagefromatlas.gameObject.SetActive(false);
		}

		Utils.SetLabel(introLabel, DataStr.getString(parts[1]));					
	}
	
	/// <summary>
	/// Passes clicks up to the owning panel's OnItemClick.
	/// </summary>
	void OnClick()
	{
		if (clickHandler != null){
			clickHandler.Invoke(gameObject);
		}
	}
}
