/*
 * Displays one reward's name, count and icon, loading the icon through ota_icon or the local icon
 * depending on whether the reward subtype is an OTA item.
 */
using UnityEngine;

public class ItemOTAObj : MonoBehaviour {
	
	//icon from ota
	public OTA_UITexture ota_icon;
	//icon from local
	public EXT_UITexture icon;
	
	public UILabel l_name;
	
	public UILabel l_num;


	public void SetContent(RewardBaseVO vo){
		if(vo != null){

			l_name.text = vo.fix_name;
			l_num.text = "x" +vo.count;
			// The local icon's material is cleared before the texture source is chosen for this
			// reward.
			icon.material = null;
			if(ResourcePathConfig.IsOTAItem(vo.subtype)){
				SetOTAItem(vo.fix_icon);
			}else{
				SetLocalItem(vo.fix_icon);
			}

		}
	}

	/// <summary>
	/// Releases only the local icon's texture; ota_icon is not touched.
	/// </summary>
	public void Clean(){
		if(icon != null){
			icon.releaseTexture();
		}
	}
	
	
	private void SetLocalItem(string iconName){
		icon.setTexturePath(iconName, false);
	}
	
	private void SetOTAItem(string iconName){
		ota_icon.SetMiscRes(iconName, false, AssetPoolId.DEFAULT, true, null);
	}


}
