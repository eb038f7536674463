/*
 * Shows the outcome of a fusion as the source stones spent and the target stones gained, and hides
 * itself when its close handler runs.
 */
using DG.Tweening;
using UnityEngine;
using PrivetorLab.Core;
using PrideRo;

public class FuseItemResultView : MonoBehaviour {

	public OTA_UITexture otaSource;
	public OTA_UITexture otaTarget;
	public UILabel labelSource;
	public UILabel labelTarget;


	public void SetContent(GDS_FuseStone config, int count) {
		UISprite defaultSprite = null;
		Image_Helper.SetItemTexture(
			config.source_stone,
			AssetPoolId.GVG_OTHERS,
			ref otaSource,
			ref defaultSprite);
		Image_Helper.SetItemTexture(
			config.target_stone,
			AssetPoolId.GVG_OTHERS,
			ref otaTarget,
			ref defaultSprite);

		// The source total is the cost times the count, so source_cost 3 and count 5 show "x15"
		// against "x5".
		labelSource.text = "x" + (config.source_cost * count).ToString();
		labelTarget.text = "x" + count.ToString();
	}

	void OnButtonCloseClick(GameObject go) {
		gameObject.SetActive(false);
	}
}
