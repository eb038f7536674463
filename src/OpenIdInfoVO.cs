/**
 * The account bound to an OpenID (Game Center, Google Play, Facebook).
 */
public class OpenIdInfoVO : BaseVO
{
	/** "gamecenter", "googleplay" or "facebook" */
	public string type;
	public string openid;
	/** the OpenID of the player's current account, empty when it has none */
	public string player_openid;
	/** the account bound to this OpenID, empty when none */
	public string naid;
	public string access_token;
}
