/*
 * Fills one result row with title, count and description labels and an icon. The icon is a
 * streamed OTA texture when a texture name is given, otherwise a sprite. OnBecomeForeground
 * reloads the OTA texture only while it is showing.
 */
using System;
using UnityEngine;

public class PVEResultItem : MonoBehaviour {
	public UILabel TitleLabel;
	public UISprite Icon;
	public OTA_UITexture OTAIcon;
	public UILabel CountLabel;
	public UILabel DescLabel;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public class PVEResultItemDataStruct {
		public string Title;
		public string SpriteName;
		public int Count;
		public string Description;
		public string OTATextureName = string.Empty;
	}
	
	public void SetContent(PVEResultItemDataStruct vo) {
		this.TitleLabel.text = vo.Title;
		if (!String.IsNullOrEmpty(vo.OTATextureName)) {
			OTA_UITexture.SetItemOTATexture(vo.OTATextureName, ref OTAIcon);
			OTAIcon.gameObject.SetActive(true);
			Icon.gameObject.SetActive(false);
		} else {
			OTAIcon.gameObject.SetActive(false);
			Icon.gameObject.SetActive(true);
			Icon.spriteName = vo.SpriteName;
			// Only this sprite name changes the icon's local rotation, and the change is applied
			// on each call with it.
			if(vo.SpriteName == "common_icon_fp_b"){
				Quaternion qua = Icon.transform.localRotation;
				qua.y += 180;
				Icon.transform.localRotation = qua;
			}
		}
		this.CountLabel.text = vo.Count.ToString();
		this.DescLabel.text = vo.Description;
	}

	public void OnBecomeForeground() {
		if (OTAIcon.gameObject.activeInHierarchy) {
			OTAIcon.Reload();
		}
	}
}
