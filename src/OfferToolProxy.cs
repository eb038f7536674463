/*
 * Requests the current offer-tool data and passes it on as the module_offertool notification,
 * blocking touch input while the request is pending.
 */
using System.Collections.Generic;

using PureMVC.Patterns;

public class OfferToolProxy : Proxy {
    public new const string NAME = "offertool_proxy";

    public OfferToolProxy()
        : base(OfferToolProxy.NAME) {

    }
    
	public void GetNewOfferToolInfo (int offerId = 0) {
		// Touch is re-enabled only in the completion handler, so input stays off until the reply
		// is handled.
		MainContainer.DisableTouch(true);
		Dictionary<string, string> param = new Dictionary<string, string>();
        param.Add("action", "UserService.getNewOfferInfo");
		param.Add("ignoreRetry", "true");
		param.Add("offerId", offerId.ToString());
        // The global service flag picks either the dedicated endpoint or the gateway. An offerId
        // of 0 is sent when none is given.
        if (ApplicationProxy.GAME_SERVICE_POST)
        {
            DServerConnection.instance.Post<MultiOfferToolVO>(api_user_getofferinfo, param, GetOfferToolCompleteHandler);
        }
        else
        {
            DServerConnection.instance.Post<MultiOfferToolVO>("gateway.php", param, GetOfferToolCompleteHandler);
        }
	}
    const string api_user_getofferinfo = "api/user/getofferinfo.php";
    private void GetOfferToolCompleteHandler(MultiOfferToolVO vo )
    {
        MainContainer.DisableTouch(false);
        this.SendNotification("module_offertool", vo);
    }

}
