/*
 * Shows what a draw or a feature gave as its own module. Either show notification stores the
 * GachaResultVO, takes the module name from its showMoudleName, pushes the module and fills the
 * view; when loadInfo is set, the home panel is locked while HomeProxy reloads, and switching out
 * unlocks it. A VIP redraw checks GachaProxy's retry count, asks for confirmation and calls
 * VipGachaRetry. The reply updates the proxy's retry state and last card, swaps the stored
 * result's drop, leaves the card browser and redraws. The reply writes into the stored result, so
 * a summary must have been shown before it.
 */
using System.Collections.Generic;
using PureMVC.Interfaces;

/**
 * Shows what a draw gave (module_gacha_summary) or cards to look at (module_gacha_summary_onlyshow);
 * the body is a GachaResultVO, whose showMoudleName (if set) is the module name the summary is shown as.
 * A single box gacha card can be redrawn by a VIP from the card browser (gachaVipRetry).
 */
public class GachaSummaryMediator : ModuleMediator
{
	public new const string NAME = "GachaSummaryMediator";

	/// <summary>
	/// Replaced on each show and kept until the next one, so GetModuleName answers for the latest
	/// result.
	/// </summary>
	private string moduleName = NameHelper.module_gacha_summary;
	/// <summary>
	/// The last shown result: OnModuleSwitchedIn reads its background, and the retry reply patches
	/// its drop.
	/// </summary>
	private GachaResultVO result;

	public GachaSummaryView gachaSummaryView { get { return ViewComponent as GachaSummaryView; } }

	public GachaSummaryMediator(GachaSummaryView view) : base(NAME, view)
	{
	}

	public override string GetModuleName()
	{
		return moduleName;
	}

	public override IList<string> ListNotificationInterests()
	{
		IList<string> list = base.ListNotificationInterests();
		list.Add(NameHelper.module_gacha_summary);
		list.Add("module_gacha_summary_onlyshow");
		list.Add("gachaVipRetry");
		list.Add("gacha_vip_retry_reply");
		return list;
	}

	public override void OnModuleSwitchedOut()
	{
		// Undoes the lock sent when a shown result has loadInfo set; it is sent on every switch
		// out.
		SendNotification("home_panel_lock", false);
	}

	public override void OnModuleSwitchedIn()
	{
		if (result != null && !string.IsNullOrEmpty(result.gachaBG))
		{
			MainContainer.SetOTABackground(result.gachaBG, true);
		}
	}

	public override void HandleNotification(INotification notification)
	{
		base.HandleNotification(notification);
		GachaProxy gachaProxy = Facade.RetrieveProxy(GachaProxy.NAME) as GachaProxy;
		switch (notification.Name)
		{
			case NameHelper.module_gacha_summary:
			case "module_gacha_summary_onlyshow":
				// Cards that are only shown, not drawn, clear isSingleGacha; a draw's summary
				// keeps the value that DoGacha or DoBoxGacha set.
				if (notification.Name != NameHelper.module_gacha_summary)
				{
					gachaProxy.isSingleGacha = false;
				}
				result = notification.Body as GachaResultVO;
				// An empty or null showMoudleName falls back to module_gacha_summary.
				moduleName = string.IsNullOrEmpty(result.showMoudleName) ? NameHelper.module_gacha_summary : result.showMoudleName;
				Push(false);
				gachaSummaryView.SetContent(result);
				if (result.loadInfo)
				{
					// the home screen takes the new info without taking over the summary
					SendNotification("home_panel_lock", true);
					HomeProxy homeProxy = Facade.RetrieveProxy(HomeProxy.NAME) as HomeProxy;
					homeProxy.loadInfo();
				}
				break;
			case "gachaVipRetry":
				DeckItemVO card = notification.Body as DeckItemVO;
				// With zero or fewer retries left, the player gets an OK-only error and no request
				// is sent.
				if (gachaProxy.gachaRetryCount <= 0)
				{
					SendNotification("showConfirmation", new ConfirmationVO(DataStr.getString("vip.gacha.text.errorText"), null, ConfirmationVO.TYPE_OK, null, false));
					break;
				}
				string info = string.Format(DataStr.getString("vip.gacha.text.popUpText"), DataStr.getString("card.name." + card.id));
				// The callback captures card and the proxy, so the redraw request goes out only
				// when the player confirms.
				ConfirmationVO confirm = new ConfirmationVO(info, null, ConfirmationVO.TYPE_OKCANCEL, (ok) =>
				{
					if (ok)
					{
						gachaProxy.VipGachaRetry(card);
					}
				});
				SendNotification("showConfirmation", confirm);
				break;
			case "gacha_vip_retry_reply":
				GachaResultVO retry = notification.Body as GachaResultVO;
				// retryInfo, when present, wins over the flat fields, as in DoGacha.
				gachaProxy.gachaCanRetry = retry.retryInfo != null ? retry.retryInfo.gachaCanRetry : retry.gachaCanRetry;
				gachaProxy.gachaRetryCount = retry.retryInfo != null ? retry.retryInfo.gachaRetryCount : retry.gachaRetryCount;
				// A reply without cards leaves lastGachaId at the previous card.
				if (retry.drop != null && retry.drop.cardList != null && retry.drop.cardList.Length > 0)
				{
					gachaProxy.lastGachaId = retry.drop.cardList[0].id;
				}
				// Only the drop changes; the title, background, module name and loadInfo stay from
				// the first result.
				result.drop = retry.drop;
				SendNotification("card_browser_back");
				gachaSummaryView.SetContent(result);
				break;
		}
	}
}
