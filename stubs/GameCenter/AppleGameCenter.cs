// Stand-in for Apple Game Center sign-in: the player is signed out, so there is no identity to show the server.
using System.Collections.Generic;

public static class AppleGameCenter
{
	/**
	 * The signed-in player's identity proof (publicKeyUrl, timestamp, signature, salt, playerID, bundleID);
	 * null while signed out, which is always unless a test sets it.
	 */
	public static Dictionary<string, object> gameCenterAuthenticateInfo;
}
