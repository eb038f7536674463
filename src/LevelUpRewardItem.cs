using UnityEngine;

/**
 * One reward of a result screen (PvEResult): the item's picture and its count.
 */
public class LevelUpRewardItem : MonoBehaviour
{
	public OTA_UITexture icon;
	public UILabel countLabel;

	public class LevelUpRewardItemDataStruct
	{
		/** resource path of the item's picture */
		public string texname;
		public string count;
		public int itemId;
		/** ItemType */
		public int type;
	}

	public void SetContent(LevelUpRewardItemDataStruct data)
	{
		icon.SetItemRes(data.itemId);
		countLabel.text = data.count;
	}
}
