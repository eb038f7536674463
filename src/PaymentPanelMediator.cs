/*
 * Connects PureMVC notifications to the payment panel view and carries the view's button actions
 * back out. Notifications bring store prices, the payout manifest, coupon rewards and purchase
 * results into the view. View clicks come back through handleAction. A buy click is resolved to a
 * Payout using PaymentProxy.payoutResponse, gated by the month-VIP check, and started with
 * KPayMgr.AddPayment while the connecting indicator shows. Setting the view's actionHandler in the
 * constructor is what links the two sides, so buttons do nothing until this mediator exists.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using PrivetorLab.Core;
using PrivetorLab.KPay;
using PureMVC.Interfaces;
using System.Security.Cryptography;
using PrideRo;
public class PaymentPanelMediator : ModuleMediator,IActionHandler
{
	public new const string NAME = "PaymentPanelMediator";
    private PayoutVO pvo;
	/// <summary>
	/// The view reports buy, close, card-detail and VIP-detail clicks to whatever actionHandler it
	/// holds, so this assignment routes all of them to handleAction.
	/// </summary>
	public PaymentPanelMediator( PaymentPanelView view ) : base(NAME, view)
	{
		view.actionHandler = this;
	}

	public override string GetModuleName()
	{
		return "module_payment";
	}

	public override IList<string> ListNotificationInterests()
	{
		// Adds to the base list rather than replacing it, so notifications the base class handles
		// still arrive at base.HandleNotification.
		IList<string> list = base.ListNotificationInterests();
		list.Add("module_payment");
		list.Add("payment_manifest");
		list.Add("payment_update_gems");
		list.Add(ModuleDefineMsg.PAYMENT_SHOW_CARD);
		list.Add("paymentShowCouponRewards");
		list.Add(ModuleDefineMsg.PAYMENT_CLOSE);
		list.Add("payment_buy_gems_successed");
		return list;
	}

	public override void HandleNotification( INotification notification )
	{
		base.HandleNotification(notification);
		switch (notification.Name)
		{
		case "module_payment":
			List<KPayProduct> list = notification.Body as List<KPayProduct>;
			// A null or empty product list is ignored, which leaves the existing price labels as
			// they were.
			if (list != null && list.Count > 0)
			{
				innerView.UpdatePrice(list);
			}
			break;
		case "payment_manifest":
			// Keeps the latest manifest in pvo; Push runs before SetContent rebuilds every item
			// cell from it.
			pvo = notification.Body as PayoutVO;
			Push();
			innerView.SetContent(pvo);
			break;
		case "payment_update_gems":
			SoundHelper.PlaySFX("UI/BuyGem1", 1);
			int value = (int)notification.Body;
			break;
		case ModuleDefineMsg.PAYMENT_SHOW_CARD:
			DeckItemVO[] vo = (DeckItemVO[])notification.Body;
			SendNotification("module_get_new_card", vo);
			break;
		case "paymentShowCouponRewards":
			// Coupon rewards are shown only while the mediator is active; otherwise the
			// notification is dropped.
			if (isActive)
			{
				QuestRewardNewVO[] rewards = (QuestRewardNewVO[])notification.Body;
				innerView.couponReward.setContent(rewards);
				innerView.couponReward.show();
			}
			break;
		case "payment_buy_gems_successed":
			// A purchase result is applied only when the panel object is active in the hierarchy,
			// so offer counts are not changed while it is hidden.
			if (innerView.gameObject.activeInHierarchy)
			{
				innerView.BuyGemsSuccessed(notification.Body.ToString());
			}
			break;
		}
	}

	public void OnBuy(KPayProduct item)
	{
		// Without a payout response there is no table for mapping a store product id to a payout,
		// so the click is ignored.
		if (PaymentProxy.payoutResponse == null)
		{
			return;
		}
		Payout payout = PaymentProxy.payoutResponse.PayoutByProductId(item.productIdentifier);
		OnBuyByPayout(payout);
	}

	public void OnBuyByPayout(Payout payout)
	{
		if (payout == null)
		{
			return;
		}
		
		// A month item the player is not allowed to buy shows the "mc.cannotbuy" confirmation and
		// returns before any payment or connecting indicator starts.
		if (payout.IsMounthItem())
		{
			if (!PlayerInfoProxy.Instance().CanBuyMonthVIP())
			{
				ConfirmationVO vo = new ConfirmationVO(DataStr.getString("mc.cannotbuy"), string.Empty, 1, null, false);
				ApplicationFacade.Instance.SendNotification(Commands.ShowConfirmation, vo);
				return;
			}
		}
		
		MainContainer.ShowConnecting(true);
		string strNaid = string.Empty;
		// The naid is sent as an MD5 hash from Utils.GetMd5Hash only when it is set; otherwise an
		// empty string is passed.
		if( !string.IsNullOrEmpty(ApplicationVO.naid) )
		{
			MD5 md5 = MD5.Create();
			strNaid = Utils.GetMd5Hash( md5, ApplicationVO.naid.ToString() );
		}
		// Requests a quantity of 1 and passes the response's external tracking id and the payout
		// id as a string.
		KPayMgr.AddPayment(payout.itunes_productid, 1, PaymentProxy.payoutResponse.result.externalTrkid, payout.payoutid.ToString(), strNaid);
	}

	public void handleAction( String action, object data, object sender)
	{
		switch (action)
		{
		case ActionCommands.payment_ac_buy:
			PaymentItem item = data as PaymentItem;
			// Cells whose price has not arrived yet have no storeData, so clicking them does not
			// start a purchase.
			if (item != null && item.storeData != null)
			{
				OnBuy(item.storeData);
			}
			break;
		case ActionCommands.payment_close_dialog:
			Pop(true);
			break;
		case ActionCommands.payment_card_detail:
			DeckItemVO vo = data as DeckItemVO;
			if(vo != null)
			{
				SendNotification(Commands.ShowCardBrowser, vo);
			}
			break;
		case ActionCommands.payment_vip_detail:
			OTATextureDialogVO otaVO = new OTATextureDialogVO();
			otaVO.textureName = "trigger_GrailKnight";
			SendNotification(Commands.ShowOTATextureDialog, otaVO);
			break;
		}
	}

	/// <summary>
	/// The cast yields null if the view component is not a PaymentPanelView.
	/// </summary>
	public PaymentPanelView innerView
	{
		get
		{
			return this.ViewComponent as PaymentPanelView;
		}
	}
}
