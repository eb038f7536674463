/*
 * Shows one reward as its name, "x" plus its count, and an icon. The icon source depends on type:
 * type 1 with an OTA subtype uses an OTA misc resource, type 2 uses card art looked up by subtype
 * with its resource version, type 4 uses an OTA misc resource in the default pool, and anything
 * else uses a local texture. Clean releases the local texture.
 */
using UnityEngine;
using PrivetorLab.Core;
using PrideRo;
using System;

public class ItemObj : MonoBehaviour
{
	public EXT_UITexture image;

    public OTA_UITexture ota_image;
	public UILabel l_name;
	public UILabel l_num;

	public void SetContent (RewardBaseVO vo)
	{
		if (vo != null){
			l_name.text = vo.fix_name;
			l_num.text = "x" + vo.count;
			image.material = null;
            // A type 1 reward whose subtype is not an OTA item falls through to the local texture
            // branch.
            if(ota_image != null && vo.type == 1 && ResourcePathConfig.IsOTAItem(vo.subtype))
            {
                ota_image.SetMiscRes(vo.fix_icon, false, AssetPoolId.GVG_OTHERS);
            }
            else if (vo.type == 2)
            {

                int Version = GDSProxy.Instance.GetOTAResVersion(vo.subtype.ToString(), "0");
                ota_image.SetCardRes(vo.subtype.ToString(), Card.CardSizeT.SIZE_126_126, Version, AssetPoolId.CARD_126, false);
                

            }
            else if (vo.type == 4)
            {
                ota_image.SetMiscRes(vo.fix_icon, false, AssetPoolId.DEFAULT);
            }
            else
            {
                image.setTexture(TextureManager.Instance.GetTexture(vo.fix_icon), false);
            }
		}
	}
	public void Clean(){
		if (image != null){
			image.releaseTexture();
		}
	}
}
