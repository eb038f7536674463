using UnityEngine;

/// <summary>
/// A downloaded loading picture shown while OTA bundles download, with its subtitle and description.
/// </summary>
public class OTADownloadingScene : MonoBehaviour
{
	public OTA_UITexture background;
	public UILabel subtitle;
	public UILabel desc;

	public void SetContent(string bgName, string subtitleKey, string descKey)
	{
		if (background != null)
		{
			background.SetMiscRes(bgName);
		}
		if (subtitle != null)
		{
			subtitle.text = DataStr.getString(subtitleKey);
		}
		if (desc != null)
		{
			desc.text = DataStr.getString(descKey);
		}
	}

	public void Release()
	{
		if (background != null)
		{
			background.Release(true);
		}
	}
}
