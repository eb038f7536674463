/*
 * A confirmation popup for a gem cost. SetContent compares the player's gems with the cost, shows
 * the cost in green or red, enables the buy button only when it can be afforded, stores the
 * callback and shows the popup. On the buy click, an affordable cost hides the popup and runs the
 * callback; otherwise, when costType is "gems", it opens the payment flow.
 */
using UnityEngine;

public class GemsConfirm : MonoBehaviour
{
	public UISprite sp_gold;
	
	public UILabel lb_num;

	public UILabel lb_desc;

	public UIImageButton btnBuy;

	public int cost;

	public string costType;

	public bool canBuy;

	public delegate void ConfirmCallback();
	
	private ConfirmCallback addCB;

	public void SetContent(int _cost, string desc, ConfirmCallback callback){
		cost = _cost;
		canBuy = PlayerInfoProxy.Instance().GetResourceByName("gems") >= cost;
		// "[-]" closes the colour code, so only the number is coloured.
		string tmpstr = (canBuy ? "[00ff00]" : "[ff0000]") + cost + "[-]";
		PrideRo.Utils.SetLabel(lb_num, tmpstr);
		PrideRo.Utils.SetLabel(lb_desc, desc);

		// canBuy is worked out only here and is not checked again at click time.
		btnBuy.isEnabled = canBuy;
		
		addCB = callback;
		
		this.gameObject.SetActive(true);
	}

	void OnCloseClick(){
		this.gameObject.SetActive(false);
	}

	void OnAddClick(){
		if(canBuy){
			// Because the popup is hidden first, a callback that calls SetContent again leaves it
			// visible.
			OnCloseClick();
			addCB();
		}else if (costType == "gems"){
			PaymentProxy proxy = ApplicationFacade.Instance.RetrieveProxy("PaymentProxy") as PaymentProxy;
			proxy.Payouts(null);
		}
	}
}
