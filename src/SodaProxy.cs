/*
 * Sends a redemption request with a signature and a receipt, posting to the dedicated endpoint or
 * the shared gateway depending on ApplicationProxy.GAME_SERVICE_POST. The reply handler takes no
 * action either way.
 */
using System.Collections.Generic;

public class SodaProxy : PureMVC.Patterns.Proxy
{
	public new const string NAME = "SodaProxy";
	private Dictionary<string, string> dic;

	public SodaProxy() : base(NAME)
	{
	}

	public void Redeem(string signature, string receipt)
	{
		// A new dictionary is built on each call and replaces the field.
		this.dic = new Dictionary<string, string>();
		dic.Add("action", "GameService.redeem");
		dic.Add("signature", signature);
		dic.Add("receipt", receipt);

		if (ApplicationProxy.GAME_SERVICE_POST)
			DServerConnection.instance.Post<RedeemV0> ("api/game/redeem.php", dic, complteHandler);
		else
			DServerConnection.instance.Post<RedeemV0> ("gateway.php", dic, complteHandler);
	}

	private void complteHandler(RedeemV0 vo)
	{
		if ( vo.success && vo.redemptionSucccess )
		{
			// nothing to do
		}
	}
}
