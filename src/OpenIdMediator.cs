/*
 * Turns external sign-in (openid) events into account actions: a login request asks the
 * OpenIdProxy for info about the external id, and the reply decides what happens next. PlayerPrefs
 * keep, per provider type, the last seen openid and how many times the player declined the switch
 * prompt. An unlinked account (no player_openid and no naid) is signed up with the provider's
 * access token. A linked account that differs from the stored naid gets a confirmation that, if
 * accepted, stores naid and token and restarts the game.
 */
using System;
using System.Collections.Generic;
using PureMVC.Interfaces;
using PureMVC.Patterns;
using PureMVC.Core;
using PrivetorLab.Social;
using UnityEngine;


public class OpenIdMediator:Mediator
{
	public const string NAME ="OpenIdMediator";

	public OpenIdMediator():base(NAME) {
	}
	/// <summary>
	/// Keyed by openId concatenated with type; entries are never removed, so a repeated
	/// non-facebook request for the same pair is dropped for this mediator's lifetime.
	/// </summary>
	Dictionary<string, bool> mRequests = new Dictionary<string, bool>();

	string prefix_times = "promot_times_";
	string prefix_id = "promot_openid_";

	public override IList<string> ListNotificationInterests ()
	{
		IList<string> list = base.ListNotificationInterests ();
		list.Add ("command_login_with_openid");
		list.Add ("command_get_openid_info_ok");
		list.Add ("command_signup_openid_ok");
		return list;
	}

	public override void HandleNotification (INotification notification)
	{
		base.HandleNotification (notification);

		object body = notification.Body;
		switch(notification.Name) {
		case "command_login_with_openid":
		{
			OpenIdLoginRequestVO vo = body as OpenIdLoginRequestVO;
			GetOpenIdInfo(vo);
			break;	
		}	
		case "command_get_openid_info_ok":
		{
			OpenIdInfoVO vo = body as OpenIdInfoVO;
			OnGameCenterInfo(vo);
			break;	
		}	
		case "command_signup_openid_ok":
		{
			break;	
		}	
		}
	}

	void OnGameCenterInfo(OpenIdInfoVO info)
	{
		string type = info.type;
		string openid = info.openid;
		int promot_times = getPromotTimes(type);
		string local_id = getPromotId(type);

		Debug.LogWarning("OpenID Access Token received. Type: "+info.type);
		// A new openid for this type resets the decline counter, so a different account is
		// prompted afresh.
		if (local_id != openid)
		{
			SetPrefs(openid, type, 0);
			promot_times = 0;
		}
		
		// The reset above is kept even when this returns early.
		if(prefsProxy.Naid == info.naid) {
			return;
		}
		
		// Gamecenter leaves the token empty.
		if(string.IsNullOrEmpty(info.player_openid) && string.IsNullOrEmpty(info.naid)) {
			string accesstoken = string.Empty;
			if(type == "googleplay") {
				accesstoken = KGoogleService.getInstance().GetAccessToken();
			}
			
			if(type == "facebook") {
				accesstoken = KBFacebook.Instance.GetAccessToken();
			}
			
			if(type == "gamecenter") {
			}
			openIdProxy.SignupOpenId(openid, type, accesstoken);
			return;
		}
		
		// Empty naid selects the create tip; any naid selects the login tip.
		string tip_key = string.IsNullOrEmpty(info.naid) ? "settings.google.tip.create" : "settings.gamecenter.tip.login";
		ConfirmationVO vo = new ConfirmationVO(DataStr.getString(tip_key),"Tip", 3, 
		(yes) => {
			if(yes) {
				SetPrefs(openid, type, 0);
				prefsProxy.Naid = info.naid == null? string.Empty : info.naid;
				prefsProxy.AccessToken = info.access_token == null? string.Empty : info.access_token;
				Facade.SendNotification("restart_game",DataStr.getString("common.restartGame"));
			}else {
				// Declining raises the stored count for this openid.
				SetPrefs(openid, type, promot_times+1);
			}
		}, false
		);
		
		// Example: count 2 shows the prompt; declining stores 3, so later info for the same openid
		// shows nothing.
		if(promot_times < 3) {
			SendNotification("showConfirmation", vo);
		}
	}

	void SetPrefs(string openId, string type, int promotTimes)
	{
		string times = prefix_times + type;
		string id = prefix_id + type;
		PlayerPrefs.SetString(id, openId);
		PlayerPrefs.SetInt(times, promotTimes);
	}

	int getPromotTimes(string type)
	{
		string promot_times = prefix_times + type;
		return PlayerPrefs.GetInt(promot_times, 0);
	}
	
	string getPromotId(string type)
	{
		string local_id = prefix_id + type;
		return PlayerPrefs.GetString(local_id,string.Empty);
	}

	void GetOpenIdInfo(OpenIdLoginRequestVO vo)
	{
		string openId = vo.openId;
		string type = vo.type;

		// Facebook skips the duplicate check, so every facebook request reaches the proxy.
		if(type == "facebook") {
			openIdProxy.GetInfo(openId, type, vo.token);
			return;
		}
		
		if(!mRequests.ContainsKey(openId+type)) {
			mRequests[openId+type] = true;
			openIdProxy.GetInfo(openId, type, vo.token);
		}
	}

	/// <summary>
	/// Looked up on each access; the as-cast yields null if the registered proxy has another type.
	/// </summary>
	private OpenIdProxy openIdProxy
	{
		get { return Facade.RetrieveProxy("OpenIdProxy") as OpenIdProxy; }
	}

	private PlayerPrefsProxy prefsProxy
	{
		get { return this.Facade.RetrieveProxy("PlayerPrefsProxy") as PlayerPrefsProxy; }
	}
}
