/*
 * Asks the game service for interstitial ad and trigger data and reports ad views and clicks. Both
 * fetch replies go to the same notification, module_interstitial_ads, so listeners receive an
 * InterstitialAdsVO either way. ApplicationProxy.GAME_SERVICE_POST chooses between a per-action
 * endpoint and the shared gateway. The two tracking calls post without a completion handler.
 */
using System.Collections.Generic;
using PureMVC.Patterns;
using UnityEngine;
public class InterstitialAdsProxy : Proxy
{
	/// <summary>
	/// new hides any NAME on the base Proxy; the value is passed to the base constructor as this
	/// proxy's registered name.
	/// </summary>
	public new const string NAME = "interstitialads_proxy";
	public InterstitialAdsProxy() : base(NAME)
	{}
	//--- Interstitial Ads
	// 获取插屏广告
	public void GetInterstitialAdsInfo(int triggerType)
	{
		// ignoreRetry is sent as a form field along with the trigger type, both as strings.
		Dictionary<string, string> formFields = new Dictionary<string, string>();
		formFields.Add("action", "GameService.getInterstitialAd");
		formFields.Add("ignoreRetry", "true");
		formFields.Add("triggerType", triggerType.ToString());
		if (ApplicationProxy.GAME_SERVICE_POST)
		{
			DServerConnection.instance.Post<InterstitialAdsVO>("api/game/getinterstitialad.php", formFields, GetInterstitialAdsCompleteHandler);
		}
		else
		{
			DServerConnection.instance.Post<InterstitialAdsVO>("gateway.php", formFields, GetInterstitialAdsCompleteHandler);
		}
	}

	/// <summary>
	/// Differs from the ad fetch only in its action and endpoint, and in not sending ignoreRetry.
	/// </summary>
	public void GetTriggerAdsInfo(int triggerType)
	{
		Dictionary<string, string> formFields = new Dictionary<string, string>();
		formFields.Add("action", "GameService.getTrigger");
		formFields.Add("triggerType", triggerType.ToString());
		if (ApplicationProxy.GAME_SERVICE_POST)
		{
			DServerConnection.instance.Post<InterstitialAdsVO>("api/game/gettriggerinfo.php", formFields, GetTriggerToolInfoCompleteHandler);
		}
		else
		{
			DServerConnection.instance.Post<InterstitialAdsVO>("gateway.php", formFields, GetTriggerToolInfoCompleteHandler);
		}
	}
	
	private void GetInterstitialAdsCompleteHandler(InterstitialAdsVO vo)
	{
		SendNotification("module_interstitial_ads", vo);
	}

	private void GetTriggerToolInfoCompleteHandler(InterstitialAdsVO vo)
	{
		SendNotification("module_interstitial_ads", vo);
	}

	/// <summary>
	/// campaignId, creativeId and justView are sent as decimal strings; no handler reads the reply.
	/// </summary>
	public void SendInterstitialAdClickBi(int campaignId, int creativeId, int justView)
	{
		Debug.Log("-----SendInterstitialAdClickBi-----campaignId : "+campaignId+"---creativeId : "+creativeId);
		Dictionary<string, string> formFields = new Dictionary<string, string>();
		formFields.Add("action", "GameService.trackInterstitialAdClick");
		formFields.Add("ignoreRetry", "true");
		formFields.Add("campaignId", campaignId.ToString());
		formFields.Add("creativeId", creativeId.ToString());
		formFields.Add("justView", justView.ToString());
		if (ApplicationProxy.GAME_SERVICE_POST)
		{
			DServerConnection.instance.Post<InterstitialAdsVO>("api/game/trackinterstitialadclick.php", formFields, null);
		}
		else
		{
			DServerConnection.instance.Post<InterstitialAdsVO>("gateway.php", formFields, null);
		}
	}

	public void SendTriggerToolClickBi(InterstitialAdsVO vo)
	{
		Debug.Log("-----SendTriggerToolClickBi-----");
		Dictionary<string, string> formFields = new Dictionary<string, string>();
		formFields.Add("action", "GameService.recordBiTrigger");
		formFields.Add("ignoreRetry", "true");
		// A null or empty triggerID is sent as 0, so the field is present in every request.
		if (string.IsNullOrEmpty (vo.triggerID))
			formFields.Add ("triggerID", "0");
		else
			formFields.Add ("triggerID", vo.triggerID);
		// With GAME_SERVICE_POST on, this posts to the same endpoint as GetTriggerAdsInfo; the
		// action field tells the two calls apart.
		if (ApplicationProxy.GAME_SERVICE_POST)
		{
			DServerConnection.instance.Post<InterstitialAdsVO>("api/game/gettriggerinfo.php", formFields, null);
		}
		else
		{
			DServerConnection.instance.Post<InterstitialAdsVO>("gateway.php", formFields, null);
		}
	}
}
