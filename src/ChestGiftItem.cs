/*
 * Fills one reward slot from a GiftBoxItemVO: the count label, then, by the item's type, a texture
 * icon and name, a card image and name, or a name and icon worked out by LoginRewardVO; any other
 * type leaves the icon and name as they were.
 */
using UnityEngine;

/**
 * One thing a guild chest held (GuildChestGiftView): its picture, name and count.
 */
public class ChestGiftItem : MonoBehaviour
{
	public UILabel itemName;
	public EXT_UITexture itemIcon;
	public OTA_UITexture ota_icon;
	public UILabel itemCount;

	public void SetContent(GiftBoxItemVO item)
	{
		// A count of 0 or less leaves the label empty; a count of 5 shows "x 5".
		itemCount.text = item.count > 0 ? "x " + item.count : string.Empty;
		switch (item.type)
		{
			case "1":
				itemIcon.setTexturePath(TextureManager.Instance.GetItemPath(item.id.ToString()));
				itemName.text = DataStr.getString("item.name." + item.id);
				break;
			case "2":
				GDS_CardVO card = GDSProxy.Instance.gds_GetCard(item.id);
				// An unknown card id leaves the icon and name unchanged.
				if (card != null)
				{
					int version = GDSProxy.Instance.GetOTAResVersion(card.imgID.ToString());
					ota_icon.SetCardRes(card.imgID.ToString(), Card.CardSizeT.SIZE_126_126, version, AssetPoolId.CARD_126);
					itemName.text = DataStr.getString("card.name." + item.id);
				}
				break;
			case "3":
				LoginRewardVO reward = new LoginRewardVO();
				// Only the "3" case reaches this line, so the type is always 3.
				reward.type = int.Parse(item.type);
				reward.subtype = item.id;
				reward.fixData();
				itemName.text = reward.fix_name;
				itemIcon.setTexturePath(reward.fix_icon);
				break;
		}
	}
}
