using System.Collections.Generic;
using PureMVC.Interfaces;
using PureMVC.Patterns;

/**
 * Interstitial ads: a screen names the moment ("notification_interstitial_ads_type", an
 * INTERSTITIALADS_TRIGGERTYPE) and then asks for the ad ("notification_get_interstitial_ads"); if the
 * current module allows ads ("notification_get_interstitial_ads_stat") the ad of that moment is asked of
 * the server (GameService.getInterstitialAd) and its answer ("module_interstitial_ads") shown, when it has
 * one. A tap or a close is reported (GameService.trackInterstitialAdClick, or GameService.recordBiTrigger
 * for a trigger tool).
 */
public class InterstitialAdsMediator : Mediator
{
	public new const string NAME = "InterstitialAdsMediator";

	private int triggerType;
	private bool adsAllowed = true;
	private InterstitialAdsVO data;

	public InterstitialAdsMediator(InterstitialAdsView view) : base(NAME, view)
	{
		view.clickHandler = OnClick;
		view.closeHandler = OnClose;
	}

	public InterstitialAdsView adsView
	{
		get { return ViewComponent as InterstitialAdsView; }
	}

	InterstitialAdsProxy adsProxy
	{
		get { return Facade.RetrieveProxy(InterstitialAdsProxy.NAME) as InterstitialAdsProxy; }
	}

	public override IList<string> ListNotificationInterests()
	{
		IList<string> list = base.ListNotificationInterests();
		list.Add("notification_interstitial_ads_type");
		list.Add("notification_get_interstitial_ads");
		list.Add("notification_get_interstitial_ads_stat");
		list.Add("module_interstitial_ads");
		return list;
	}

	public override void HandleNotification(INotification notification)
	{
		base.HandleNotification(notification);
		switch (notification.Name)
		{
			case "notification_interstitial_ads_type":
				triggerType = (int)(INTERSTITIALADS_TRIGGERTYPE)notification.Body;
				break;
			case "notification_get_interstitial_ads_stat":
				adsAllowed = (bool)notification.Body;
				break;
			case "notification_get_interstitial_ads":
				if (triggerType != 0 && adsAllowed)
				{
					adsProxy.GetInterstitialAdsInfo(triggerType);
					triggerType = 0;
				}
				break;
			case "module_interstitial_ads":
				data = notification.Body as InterstitialAdsVO;
				if (data.success && !string.IsNullOrEmpty(data.image))
				{
					MainContainer.ShowScreenMask(true);
					adsView.gameObject.SetActive(true);
					adsView.SetContent(data);
				}
				break;
		}
	}

	void Hide()
	{
		MainContainer.ShowScreenMask(false);
		adsView.gameObject.SetActive(false);
	}

	void OnClick()
	{
		Hide();
		if (!string.IsNullOrEmpty(data.triggerID))
		{
			adsProxy.SendTriggerToolClickBi(data);
		}
		else
		{
			adsProxy.SendInterstitialAdClickBi(data.campaignId, data.creativeId, 0);
		}
	}

	void OnClose()
	{
		Hide();
		if (string.IsNullOrEmpty(data.triggerID))
		{
			adsProxy.SendInterstitialAdClickBi(data.campaignId, data.creativeId, 1);
		}
	}
}
