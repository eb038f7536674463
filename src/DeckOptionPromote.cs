/*
 * Prompt for buying one more deck profile slot. SetContent reads the price of the next slot and
 * colors it by whether the player can pay. The add button either sends the buy command or, for
 * gems, opens payment.
 */
using UnityEngine;

public class DeckOptionPromote : MonoBehaviour
{

    public UISprite sp_gold;
    public UILabel lb_num;
    public UIImageButton btnBuy;

	public int cost;
	public string costType;
	public bool canBuy;

    public void SetContent()
    {
        // The next slot's index equals the number of owned profiles.
        int idx = DeckProxy.deckProfile.nProfile;
        cost = DeckProxy.deckProfile.slotCost[idx].costNum;
        costType = DeckProxy.deckProfile.slotCost[idx].costType;

		PlayerInfo pi = PlayerInfoProxy.Instance().data;
        canBuy = (PlayerInfoProxy.Instance().GetResourceByName(costType) >= cost);

		string color = canBuy ? "[00ff00]" : "[ff0000]";
        string txt = color + cost + "[-]";

        PrideRo.Utils.SetLabel(lb_num, txt);
        // A gem price keeps the button enabled even when the player is short, so OnAddClick can
        // open payment; a gold price needs enough gold.
        btnBuy.isEnabled = costType == "gems" || pi.gold >= cost;
        sp_gold.spriteName = costType == "gold" ? "common_icon_gold" : "common_icon_gems";
    }

    void OnCloseClick()
    {
        gameObject.SetActive(false);
    }

    void OnAddClick()
    {
        // If the price is in gold and the player cannot pay, the click does nothing.
        if (canBuy)
        {
            OnCloseClick();
            ApplicationFacade.Instance.SendNotification("command_buy_deck_profile");
        }
        else if (costType == "gems")
        {
            PaymentProxy proxy = ApplicationFacade.Instance.RetrieveProxy("PaymentProxy") as PaymentProxy;
            proxy.Payouts();
        }
    }
    
}
