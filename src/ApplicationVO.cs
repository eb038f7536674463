using System.Collections.Generic;
using UnityEngine;

/**
 * The client's session settings and state: which server it talks to, who is signed in, the versions
 * of the client's data, and the features the server has switched on. DServerConnection sends most
 * of these with every request.
 */
public static class ApplicationVO
{
	/** feature ids the code asks IsFeatureOn about by name */
	public enum IsFeatureOnType
	{
		VIP = 105
	}

	#region server
	/** the server urls by name; MainMediator starts with serverDict[serverSelected] */
	public static Dictionary<string, string> serverDict = new Dictionary<string, string>();
	public static string serverSelected = string.Empty;

	/** the server the game started with, and the one requests go to (the server may move it) */
	public static string rootServer;
	public static string apiServer;
	/** true keeps the api server on rootServer whatever GameService.getUrl answers */
	public static bool ForbidServerURLRedirection = false;
	public static string appUrl;
	public static string cdnUrl;

	/** true sends requests through WWW instead of the certificate-pinning SSLRequest */
	public static bool disablePinning = true;

	/** performance test: send requests to gateway1.php with prod_code_version (development builds) */
	public static bool bProdTest = false;
	public static string prod_code_version = string.Empty;
	#endregion

	#region versions
	public static string gameVersion = Versions.game_version;
	/** the version of the strings, and of the game data, the client holds */
	public static string stringVersion = string.Empty;
	public static string gdsVersion = string.Empty;
	#endregion

	#region device
	private static string mMobileId;

	/** this device's id */
	public static string mobileId
	{
		get
		{
			if (mMobileId == null)
			{
				mMobileId = SystemInfo.deviceUniqueIdentifier;
			}
			return mMobileId;
		}
		set
		{
			mMobileId = value;
		}
	}

	/** the device id sent with purchases */
	public static string UDID
	{
		get { return mobileId; }
	}
	#endregion

	#region session
	public static string uid;
	public static string world;
	public static string loginToken;
	/** the player's uid as PlayerInfo holds it */
	public static string playerId;
	/** the Privetor account id of this session */
	public static string naid;
	/** the Privetor account and token the player typed in to sign in with */
	public static string input_naid;
	public static string input_access_naid;

	public static ChatInfoVO chatInfo;

	/** feature id -> 0 (off) or not 0 (on), as the sign-in answer lists them */
	public static Dictionary<int, int> FeatureToggle;
	#endregion

	/**
	 * Whether the server has switched the feature on; nothing is on before the sign-in has listed the features.
	 */
	public static bool IsFeatureOn(int featureId)
	{
		int state;
		return FeatureToggle != null && FeatureToggle.TryGetValue(featureId, out state) && state != 0;
	}
}
