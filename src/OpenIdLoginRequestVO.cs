/**
 * A login through an open id (e.g. type "facebook"), as the SDK reports it in JSON: the id, its
 * type and the access token.
 */
public class OpenIdLoginRequestVO
{
	public string openId;
	public string type;
	public string token;
}
