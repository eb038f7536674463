/*
 * Sends the two open-id calls, an info lookup and a signup, to the gateway and republishes each
 * reply as a command notification. Both calls build the same parameter set: the id, type and
 * token, plus the Naid value from PlayerPrefsProxy. For the gamecenter type, the stored
 * authentication fields are added as well.
 */
using System.Collections.Generic;

using PureMVC.Patterns;
using JsonFx.Json;

public class OpenIdProxy : Proxy {

    public new const string NAME = "OpenIdProxy";

    public OpenIdProxy()
        : base(OpenIdProxy.NAME) {
    }
    public void GetInfo(string openId, string type, string token) {
        Dictionary<string, string> p = new Dictionary<string, string>();
        p.Add("action", "UserService.getOpenIdInfo");
        p.Add("naid", prefsProxy.Naid);
        p.Add("openid", openId);
        p.Add("token", token);
        p.Add("type", type);
        // The six authentication fields are added only when the type is gamecenter and the
        // authentication data exists; otherwise the request goes without them.
        if (type == "gamecenter" && AppleGameCenter.gameCenterAuthenticateInfo != null)
        {
            p.Add("publicKeyUrl", AppleGameCenter.gameCenterAuthenticateInfo["publicKeyUrl"].ToString());
            p.Add("timestamp", AppleGameCenter.gameCenterAuthenticateInfo["timestamp"].ToString());
            p.Add("signature", AppleGameCenter.gameCenterAuthenticateInfo["signature"].ToString());
            p.Add("salt", AppleGameCenter.gameCenterAuthenticateInfo["salt"].ToString());
            p.Add("playerID", AppleGameCenter.gameCenterAuthenticateInfo["playerID"].ToString());
            p.Add("bundleID", AppleGameCenter.gameCenterAuthenticateInfo["bundleID"].ToString());
        }
        DServerConnection.instance.Post<OpenIdInfoVO>("gateway.php", p, GetGameCenterInfoComplteHandler);
    }

    private void GetGameCenterInfoComplteHandler(OpenIdInfoVO vo) {
        // Any exception thrown while observers handle the notification is caught and discarded, so
        // it goes no further than this handler.
        try {
            this.Facade.SendNotification("command_get_openid_info_ok", vo);
        } catch {
        }
    }

    public void SignupOpenId(string openId, string type, string token) {
        Dictionary<string, string> p = new Dictionary<string, string>();
        p.Add("action", "UserService.signupOpenId");
        p.Add("openid", openId);
        p.Add("type", type);
        p.Add("token", token);
        p.Add("naid", prefsProxy.Naid);
        // Same rule as in GetInfo: the extra fields need both the gamecenter type and stored
        // authentication data.
        if (type == "gamecenter"  && AppleGameCenter.gameCenterAuthenticateInfo != null) {
            p.Add("publicKeyUrl", AppleGameCenter.gameCenterAuthenticateInfo["publicKeyUrl"].ToString());
            p.Add("timestamp", AppleGameCenter.gameCenterAuthenticateInfo["timestamp"].ToString());
            p.Add("signature", AppleGameCenter.gameCenterAuthenticateInfo["signature"].ToString());
            p.Add("salt", AppleGameCenter.gameCenterAuthenticateInfo["salt"].ToString());
            p.Add("playerID", AppleGameCenter.gameCenterAuthenticateInfo["playerID"].ToString());
            p.Add("bundleID", AppleGameCenter.gameCenterAuthenticateInfo["bundleID"].ToString());
        }
        DServerConnection.instance.Post<BaseVO>("gateway.php", p, SignupGameCenterComplteHandler);
    }

    private void SignupGameCenterComplteHandler(BaseVO vo) {
        this.Facade.SendNotification("command_signup_openid_ok", vo);
    }

    /// <summary>
    /// Retrieved from the facade on every access, so PlayerPrefsProxy must be registered before
    /// either request is made.
    /// </summary>
    private PlayerPrefsProxy prefsProxy
    {
        get
        {
            PlayerPrefsProxy prefsProxy = Facade.RetrieveProxy("PlayerPrefsProxy") as PlayerPrefsProxy;
            return prefsProxy;
        }
    }
}
