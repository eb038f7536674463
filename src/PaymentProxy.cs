using System.Collections.Generic;
using PureMVC.Interfaces;
using PureMVC.Patterns;

public class PaymentProxy : Proxy
{
	public new const string NAME = "PaymentProxy";
	public static string focusId = string.Empty;
	public static string peekModule = string.Empty;
	
	public PaymentProxy() : base(NAME)
	{
	}

	//设置使用上面的service请求还是GET
	public static bool PAY_SERVICE_POST = true;

	public static PayoutVO payoutResponse;
	public static List<PrivetorLab.KPay.KPayProduct> allProducts;
	public static List<Payout> payoutList;

	public static void SetProducts(PrivetorLab.KPay.KPayProduct[] pds)
	{
		allProducts = new List<PrivetorLab.KPay.KPayProduct>();

		if (pds != null)
		{
			for (int i = 0; i < pds.Length; i++)
			{
				allProducts.Add(pds[i]);
			}
		}
	}

	public static void CallSendNotification(string notification, object data)
	{
		ApplicationFacade.Instance.SendNotification(notification, data);
	}

	public void Payouts(CompleteCallBack<PayoutVO> callback = null)
	{
		if (callback == null)
		{
			callback = PayOutCallBack;
		}

		ModuleStackProxy moduleStackProxy = ApplicationFacade.Instance.RetrieveProxy(ModuleStackProxy.NAME) as ModuleStackProxy;
		peekModule = moduleStackProxy.PeekModule();
		Dictionary<string, string> data = new Dictionary<string, string>
		{
			{"action","PayService.payouts"}
		};
		//如果是在shop页面根据品牌选择的样式，这边需要加参数 source，值为当前页面的id
		data["source"] = peekModule;

		if (PAY_SERVICE_POST)
			DServerConnection.instance.Post<PayoutVO>("api/pay/payouts.php", data, callback);
		else
			DServerConnection.instance.Post<PayoutVO>("gateway.php", data, callback);
	}

	public void PayOutCallBack(PayoutVO payoutResponse)
	{
		PaymentProxy.payoutResponse = payoutResponse;
		SendNotification("payment_manifest", payoutResponse);

		InitProducts(payoutResponse);
	}

	public void InitProducts(PayoutVO payoutResponse)
	{
		PaymentProxy.payoutResponse = payoutResponse;
		MainContainer.ShowConnecting(true);
		PrivetorLab.KPay.KPayMgr.RequestProducts(payoutResponse.ProductIds());
	}
}
