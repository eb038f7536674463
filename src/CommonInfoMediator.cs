using System.Collections.Generic;
using PureMVC.Interfaces;
using PureMVC.Patterns;

/**
 * A short floating tip ("showCommonInfo", a CommonInfoTipVO; no code sends it yet): the view shows the
 * text, its TweenAlpha fades it after the tip's time and CommonInfoView.FadeOutFinished hides it.
 */
public class CommonInfoMediator : Mediator
{
	public new const string NAME = "CommonInfoMediator";

	public CommonInfoMediator(CommonInfoView view) : base(NAME, view)
	{
	}

	public CommonInfoView commonInfoView
	{
		get { return ViewComponent as CommonInfoView; }
	}

	public override IList<string> ListNotificationInterests()
	{
		IList<string> list = base.ListNotificationInterests();
		list.Add("showCommonInfo");
		return list;
	}

	public override void HandleNotification(INotification notification)
	{
		base.HandleNotification(notification);
		switch (notification.Name)
		{
			case "showCommonInfo":
				TweenAlpha fade = commonInfoView.GetComponent<TweenAlpha>();
				fade.eventReceiver = commonInfoView.gameObject;
				fade.callWhenFinished = "FadeOutFinished";
				commonInfoView.gameObject.SetActive(true);
				commonInfoView.SetContent(notification.Body as CommonInfoTipVO);
				fade.Reset();
				fade.Play(true);
				break;
		}
	}
}
