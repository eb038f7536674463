/*
 * Makes this object clickable at Start; each click sends the module_buy_gems notification through
 * the application facade.
 */
using UnityEngine;

public class BuyMoreView : MonoBehaviour {

    void Start() {
        UIButtonMessage msg = gameObject.AddComponent<UIButtonMessage>();
        msg.target = this.gameObject;
        msg.functionName = "OnBuyClick";

        msg.trigger = UIButtonMessage.Trigger.OnClick;
    }

    void OnBuyClick() {
        ApplicationFacade.Instance.SendNotification("module_buy_gems");
    }
}
