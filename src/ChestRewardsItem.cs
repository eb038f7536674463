/*
 * Fills one reward row from a RewardBaseVO: the count label is always set first, then the name and
 * icon depend on the reward type. Virtual items show an atlas sprite and hide the texture icon.
 * Items and fragments load a texture through either the plain or the OTA texture, chosen by
 * subtype. Cards load a 126x126 card image through the OTA texture.
 */
using UnityEngine;

public class ChestRewardsItem : MonoBehaviour {
	public UILabel 			itemName; 
	public EXT_UITexture 	itemIcon;	
	public OTA_UITexture	ota_icon;
	public UILabel 			itemCount;
	public UISprite			itemIconSprite;

	public ChestRewardsItem()
	{
	}

	public void SetContent(RewardBaseVO item) {
		// For example, a count of 3 shows as "x 3".
		itemCount.text = "x " + item.count;

		switch(item.type){
			case RewardBaseVO.TYPE.VITEM: {
				ResourcePathConfig.VItemConfig conf = ResourcePathConfig.GetVItemConfig(item.subtype);
				// With no config for the subtype, the method returns after setting only the count,
				// so the name and icon keep whatever an earlier call set.
				if (conf == null) {
					return;
				}
				
				itemName.text = DataStr.getString(conf.name);
				
				itemIcon.gameObject.SetActive(false);
				if (itemIconSprite != null) {
					itemIconSprite.spriteName = conf.iconNameInSprite;
					itemIconSprite.gameObject.SetActive(true);
				}
				
				break;
			}
			case RewardBaseVO.TYPE.ITEM:
			case RewardBaseVO.TYPE.FRAGMENT:{
				string item_name = string.Empty;
				string item_icon_name = string.Empty;
				string item_icon_path = string.Empty;
				// The name, icon name and path start empty and come back through the ref
				// parameters.
				ResourcePathConfig.ItemPathConfig(1, item.subtype, ref item_name, ref item_icon_name, ref item_icon_path);
				if(!ResourcePathConfig.IsOTAItem(item.subtype))
				{
					itemIcon.setTexturePath(item_icon_path, false);  
				}
				else
				{
					ota_icon.SetMiscRes(item_icon_path, false);
				}
				itemName.text = item_name;
				
				if (itemIconSprite != null) {
					itemIconSprite.gameObject.SetActive(false);
				}
				
				break;
			}
			case RewardBaseVO.TYPE.CARD:
			{
				GDS_CardVO conf = GDSProxy.Instance.gds_GetCard(item.subtype);
				if (conf != null) {

					int otaGDSVersion = GDSProxy.Instance.GetOTAResVersion(conf.imgID.ToString(), "0");					
					ota_icon.SetCardRes(conf.imgID.ToString(), global::Card.CardSizeT.SIZE_126_126, otaGDSVersion, AssetPoolId.CARD_126, false);

					itemName.text = DataStr.getString("card.name." + item.subtype);
					
					if (itemIconSprite != null) {
						itemIconSprite.gameObject.SetActive(false);
					}
				}
				
				break;
			}
		}
	}
		
	
}
