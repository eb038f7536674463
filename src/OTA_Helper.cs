/// <summary>
/// Looks up an item's image path and shows it on either the OTA texture or the sprite.
/// </summary>
public class OTA_Helper
{
    public OTA_Helper()
    {
    }

    /// <summary>
    /// Returns true if the path went to the texture, false if it became the sprite name.
    /// </summary>
    public static bool SetItemTexture(int itemId, ref OTA_UITexture OTATex, ref UISprite sprite)
    {
        string dbID = string.Empty;
        string ota = string.Empty;
        string uri = string.Empty;
        ResourcePathConfig.ItemPathConfig(1, itemId, ref dbID, ref ota, ref uri);

        if (ResourcePathConfig.IsOTAItem(itemId))
        {			
            OTATex.SetMiscRes(uri, false, AssetPoolId.DEFAULT);
			return true;
        }
        else
        {
            sprite.spriteName = uri;
			return false;
        }
    }
}
