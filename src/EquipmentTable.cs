/*
 * Shows a set of equipment in slots indexed by equipment part, with a "+n%" bonus label, an
 * optional name and an optional flag. Clicking the table sends the class-switch notification when
 * enabled.
 */
using UnityEngine;

public class EquipmentTable : MonoBehaviour {
	public UILabel labelAddition;

	public CommonReward[] equips;

	public bool enableClick;

	public UILabel labelName;

	public OTA_UITexture otaFlag;
	// Use this for initialization
	void Start () {
		UIEventListener.Get(gameObject).onClick += OnClickSelf; 
	}
	public void SetContent(EquipmentData[] data, int addition, string name = null, int flagId = 0)
	{
		labelAddition.text = "+" + addition + "%";
		// Every slot is cleared first, so parts missing from data show as empty.
		for (int i = 0; i < equips.Length; i++) {
			equips[i].SetContentCustomly(null);
		}
		for (int i = 0; data != null && i < data.Length; i++) {
			if(data[i] == null){
				continue;
			}
			// Parts outside the slot array are skipped. Example: with 6 slots, part 6 is ignored.
			if (((int)data[i].part) >= equips.Length || ((int)data[i].part) < 0)
				continue;

            data[i].fixData();
			equips[(int)data[i].part].SetContentCustomly(data[i]);
		}
		
		if(labelName != null && name != null)
		{
			labelName.text = name;
		}
		
		// A flagId of 0 or below leaves the flag texture unchanged; otherwise the texture
		// "flag_"+id is loaded.
		if( otaFlag != null && flagId > 0)
		{
			otaFlag.SetMiscRes("flag_" + flagId.ToString(), false, AssetPoolId.FLAG, true);
		}
		
	}
	public void OnClickSelf(GameObject go) {
		if (enableClick) {
			SoundHelper.PlaySFX("UI/Button/Tap", 1);
			ApplicationFacade.Instance.SendNotification("menu_option_switch_class");
		}
	}
}
