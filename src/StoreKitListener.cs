using UnityEngine;
using System;
using System.Collections.Generic;
 
/// <summary>
/// Receives KPay store callbacks. Every outcome hides the connecting indicator first, so a failed
/// or cancelled purchase never leaves it on screen.
/// </summary>
public class StoreKitListener : MonoBehaviour, PrivetorLab.KPay.IKPayObserver
{
	
#region Constant Variables

	public const string PAY_TYPE_GETLIST_ERROR	= "10";
	
#endregion	

#region Variables - Private

	// Creat a map for showing payment page, which is not actually needed for KPay purchaisng.  
	Dictionary<string, string> centsMap = new Dictionary<string, string>()
	{ 
		//T1: IAP2
		{"com.privetor.cncardgame.m1.tier3", "299"},
		{"com.privetor.cncardgame.tier3.tier5", "299"},
		//T1:IAP1, T2:IAP2
		{"com.privetor.cncardgame.tier5", "499"},
		//T1:IAP3 , T4:IAP1
		{"com.privetor.cncardgame.tier10", "999"},			
		//T2:IAP3 T3:IAP2  
		{"com.privetor.cncardgame.tier20", "1999"},
	   	//T2:IAP4  
		{"com.privetor.cncardgame.tier30", "2999"},
		//T2:IAP5 T3:IAP3
		{"com.privetor.cncardgame.tier50", "4999"},
		//T3:IAP4
		{"com.privetor.cncardgame.tier60", "9999"},
	};
#endregion 

	#region Variables - Public

	public static Action<List<Payout>> payoutListCallback;
	public static Action payoutListFailedCallback;

	#endregion

	#region Common Methods
	
	static void DebugPut(string method, string msg) 
	{
	}

	#endregion

	#region Privetor Pay Methods

	//register for events when enabled
	void OnEnable()
	{
		firstLoad = true;
		RegisterCallback();
	}
	
	/// <summary>
	/// Set true on each enable and cleared after the first product list, so the native payment
	/// observer is added only once per enable.
	/// </summary>
	public static bool firstLoad; // false if TapLytics interferes with initial request for products 

	//get products
	void RegisterCallback()
	{
		PrivetorLab.KPay.KPayMgr.InitWithObserver(this, false);
	}
	
	//unregister when disabled
	void OnDisable()
	{
		// Other platforms keep their KPay registration when this component is disabled.
		if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
			//unregister
			PrivetorLab.KPay.KPayMgr.DestoryAll();
		}
	}
	
	//call back function
	public void storeUserIdReceived(string param)
	{
	}
	
	//call back function
	public void purchaseFailedError(string error)
	{
		MainContainer.ShowConnecting(false, null, null);
	}
	
	//call back function
	public void productListReceived(PrivetorLab.KPay.KPayProduct[] allProducts)
	{
		PrivetorLab.Util.KDebug.Log("productListReceived:{0}", allProducts);
		
		// Products are stored before the package filter below, so listeners notified later see the
		// new list.
		PaymentProxy.SetProducts(allProducts);

		// 从本地查询是否有需要后台过滤掉的产品
		PaymentProxy.payoutList = new List<Payout>();
		// Keeps only server packages whose store product id was returned, in server order, and
		// overwrites their price with the store's formatted price. payoutResponse.result must
		// already be loaded. A product id returned twice adds its package twice.
		for (int i = 0; i < PaymentProxy.payoutResponse.result.packages.Count; ++i)
		{
			for (int j = 0; j < allProducts.Length; ++j)
			{
				if (PaymentProxy.payoutResponse.result.packages[i].itunes_productid == allProducts[j].productIdentifier)
				{
					PaymentProxy.payoutResponse.result.packages[i].price = allProducts[j].formattedPrice;
					PaymentProxy.payoutList.Add(PaymentProxy.payoutResponse.result.packages[i]);
				}
			}
		}
		
		// The payment module is not notified while the offer tool is the peeked module. The offer
		// price update below is always sent.
		if (PaymentProxy.peekModule != "module_offertool")
		{
			PaymentProxy.CallSendNotification("module_payment", PaymentProxy.allProducts);
		}
		// 更新新的offerlist
        PaymentProxy.CallSendNotification("notification_offer_update_price", null);
		MainContainer.ShowConnecting(false, null, null);

		//only for the first time
		if(firstLoad) {
			//add native payment observer event here,
			//avoid TapLytics interference with initial purchasing
			PrivetorLab.KPay.KPayMgr.AddNativePaymentObserver();
			firstLoad = false;
		}
	}
	
	//call back function
	public void productListRequestFailed(string error)
	{
		MainContainer.ShowConnecting(false, null, null);

		//tell the popup list request failed
		if(payoutListFailedCallback != null) payoutListFailedCallback();	
		
		// Each callback reports with its own code, so product list failures, cancels and failures
		// can be told apart.
		ServerProxy.ReportClientError("<ProductListRequestFailed>" + error, "1000", false);
	}
	
	
	//call back function
	public void purchaseCanceled(PrivetorLab.KPay.KPayTransaction transaction)
	{
		MainContainer.ShowConnecting(false, null, null);

		string error_message = string.Format("<PayCanceled> ErrorCode: {0}, {1}", transaction.error_code, transaction);
		ServerProxy.ReportClientError(error_message, "2000", false);
	}
	
	//call back function
	public void purchaseFailed(PrivetorLab.KPay.KPayTransaction transaction)
	{
		MainContainer.ShowConnecting(false, null, null);
		
		string error_message = string.Format("<PayFailed> ErrorCode: {0}, {1}", transaction.error_code, transaction);
		ServerProxy.ReportClientError(error_message, "3000", false);

		// Only products found in allProducts are recorded. The last argument is 1 here and 0 on a
		// verified purchase.
		var curProduct = PaymentProxy.allProducts.Find(p => p.productIdentifier == transaction.productIdentifier);
		if (curProduct != null) PrivetorLab.GATA.GATA.OnRecharge(transaction.biTransactionId, transaction.productIdentifier, curProduct.localPrice, curProduct.currencyCode, PrivetorLab.Core.KPlat.curPlatStr, 1);
	}

    public string GetNanigansProductValue(string productid, bool isNet = true, bool isCents = true)
    {
        // Unknown product ids give "0". For example, tier5 with the defaults gives 4.99 * 100 *
        // 0.63, about 314.37, and with (false, false) it gives "4.99".
        float value = 0;
        float n = isNet ? 0.63f : 1;
        float c = isCents ? 100 : 1;

        if (productid == "com.privetor.cncardgame.tier3.tier5") { value = 2.99f; }
        else if (productid == "com.privetor.cncardgame.tier20") { value = 19.99f; }
        else if (productid == "com.privetor.cncardgame.tier30") { value = 29.99f; }
        else if (productid == "com.privetor.cncardgame.tier50") { value = 49.99f; }
        else if (productid == "com.privetor.cncardgame.tier5") { value = 4.99f; }
        else if (productid == "com.privetor.cncardgame.tier60") { value = 99.99f; }
        else if (productid == "com.privetor.cncardgame.tier10") { value = 9.99f; }

        return (value * c * n).ToString();
    }
	
	//call back function
	public void productPurchaseAwaitingConfirmation(PrivetorLab.KPay.KPayTransaction transaction)
	{
		//T1 start
		MainContainer.ShowConnecting(false, null, null);
		
		// Returns without finishing the transaction, so it stays open with KPay.
		if(PaymentProxy.allProducts == null)
		{
			ServerProxy.ReportClientError("productPurchaseAwaitingConfirmationEvent failed:  PaymentProxy.allProducts is null", "1001", false);
			return;
		}
		
		PrivetorLab.KPay.KPayProduct product = PaymentProxy.allProducts.Find(p => p.productIdentifier == transaction.productIdentifier);
		// An unknown product also returns without verifying or finishing.
		if (product == null) return;
		
		Dictionary<string, string> payVariables = null;

		//T1 end
		// for iap on iOS
		decimal result = 0;
		bool decimalConvert = decimal.TryParse(product.price,
		                                       System.Globalization.NumberStyles.Currency,
		                                       null, out result);

		payVariables = new Dictionary<string, string> 
		{
			{ "action", "PayService.verifyReceipt" },
			{ "cents", product.localCents },				//this is not min unit price
			{ "currency", product.currencyCode },			//localized currency code
			{ "response-data", transaction.purchaseData },
			{ "response-signature", transaction.dataSignature },
			//S6
			{ "externalTrkid", transaction.externalTrkid },	//no use, can be returned null, will assigned to transactionId at server
			{ "payoutid", transaction.payoutid },			//KPay product id
			{ "productid", transaction.productIdentifier }	//storekit product id
		};
		
		DServerConnection.instance.Post<PayResultVO>("api/pay/verifyreceipt.php", payVariables,
			delegate(PayResultVO payResponse)
			{
				// An empty response leaves the transaction unfinished.
				if (payResponse == null || payResponse.result == null) {
					return;
				}

				foreach(var param in payResponse.result) {				
					PrivetorLab.Util.KDebug.Log( ".... Key:{0} Value:{1}" , param.Key, param.Value );
				}
			
			
				switch(payResponse.result["success"]) 
				{
					// A new activation and a repeated activation are handled the same way, so a
					// replayed receipt still finishes and refreshes gems.
					case "true":
					case "alreadyactivated":
						if(payResponse.couponReward != null)
						{
						    ApplicationFacade.Instance.SendNotification("paymentShowCouponRewards", payResponse.couponReward);
						}

						// The transaction is finished only after the server has accepted the
						// receipt.
						PrivetorLab.KPay.KPayMgr.FinishTransaction(transaction.transactionIdentifier);
						PaymentProxy.CallSendNotification("payment_update_gems", payResponse.gems);
                        ApplicationFacade.Instance.SendNotification("payment_buy_gems_successed", transaction.productIdentifier);
                        //update offer req
                        ApplicationFacade.Instance.SendNotification("notification_update_offer");
                       
                        #region S'Adx报告
                        // Sends the plain dollar price, not cents or net. The currency is always
                        // "USD", whatever the local currency is.
                        PrivetorLab.Adx.ADX.SendAdXEvent("Sale",GetNanigansProductValue(product.productIdentifier, false, false).ToString(),"USD");
                        #endregion

                        #region S'ADS报告
                        PrivetorLab.ADS.KADS.MatLogPurchase(product.localPrice, product.currencyCode, transaction.quantity);
                        #endregion

                        //GA data
						PrivetorLab.GATA.GATA.OnRecharge(transaction.biTransactionId, transaction.productIdentifier, product.localPrice, product.currencyCode, PrivetorLab.Core.KPlat.curPlatStr, 0);

						break;
                    //for testing purpose, if the purchased product doesn't belong to the current user Id
					case "false":
						//If receipt is shown as 'false', it can be safely marked closed in storekit - we can safely finish this transaction.
						PrivetorLab.KPay.KPayMgr.FinishTransaction(transaction.transactionIdentifier);
						break;
					// Any other result leaves the transaction open.
					default:
						break;
				}			
		
			}, null
		);

	}
	//end
	#endregion
}
