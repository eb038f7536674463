/** Shows an item's icon: on the OTA texture when the item's image is downloaded (OTA), else as a sprite of the atlas. */
public static class Image_Helper
{
	public static bool SetItemTexture(int itemId, ref OTA_UITexture OTATex, ref UISprite sprite)
	{
		return SetItemTexture(itemId, AssetPoolId.DEFAULT, ref OTATex, ref sprite);
	}

	/** Returns true when the OTA texture got the icon; the sprite may be null when the caller has none. */
	public static bool SetItemTexture(int itemId, AssetPoolId poolId, ref OTA_UITexture OTATex, ref UISprite sprite)
	{
		string dbID = string.Empty;
		string ota = string.Empty;
		string uri = string.Empty;
		ResourcePathConfig.ItemPathConfig(1, itemId, ref dbID, ref ota, ref uri);

		if (ResourcePathConfig.IsOTAItem(itemId))
		{
			if (OTATex != null)
				OTATex.SetMiscRes(uri, false, poolId);
			return true;
		}
		if (sprite != null)
			sprite.spriteName = uri;
		return false;
	}
}
