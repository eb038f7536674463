using System;
using UnityEngine;

/**
 * The interstitial ad popup (MainContainer.InterstitialAdsViewObj): the ad's picture, which can be tapped,
 * and a close button.
 */
public class InterstitialAdsView : MonoBehaviour
{
	public OTA_UITexture adTexture;
	public GameObject closeButton;

	public Action clickHandler;
	public Action closeHandler;

	void Awake()
	{
		UIEventListener.Get(adTexture.gameObject).onClick = go => clickHandler();
		UIEventListener.Get(closeButton).onClick = go => closeHandler();
	}

	public void SetContent(InterstitialAdsVO vo)
	{
		adTexture.SetInterstitialAdsRes(vo.image, null);
	}
}
