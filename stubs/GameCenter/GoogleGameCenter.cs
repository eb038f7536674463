// Stand-in for Google Play Games sign-in: a scene object that answers signed out.
using UnityEngine;

public class GoogleGameCenter : MonoBehaviour
{
	static GoogleGameCenter instance;

	/** Whether the player is signed in; false, only a test would set it. */
	public static bool Authenticated;

	/** Action told to actionHandler when the player has signed in; the data is the player's id. */
	public const string AC_LOGIN_SUCCESS = "ac_google_login_success";

	public PrivetorLab.Core.IActionHandler actionHandler;

	/** The service's object, made on first use. */
	public static GoogleGameCenter Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new GameObject("GoogleGameCenter").AddComponent<GoogleGameCenter>();
			}
			return instance;
		}
	}

	public bool IsAuthenticated()
	{
		return Authenticated;
	}

	/** Starts the Google Play Games service; with no account here the player stays signed out. */
	public void StartGPGS()
	{
	}

	/** Sign-in asked for by the player; there is no Google account here, so the player stays signed out. */
	public void ManualAuthenticate()
	{
	}

	/** The signed-in account's name; there is no account here, so it is empty. */
	public string GetAccountName()
	{
		return string.Empty;
	}

	/** Opens the Google Play Games achievements; signed out, nothing opens. */
	public void ShowAchievements()
	{
	}

	/** Opens the Google Play Games leaderboards; signed out, nothing opens. */
	public void ShowLeaderboards()
	{
	}

	/** A sign-in, as only a test makes it: the player is signed in as playerId and the handler is told. */
	public void OnAuthenticated(string playerId)
	{
		Authenticated = true;
		actionHandler.handleAction(AC_LOGIN_SUCCESS, playerId, this);
	}
}
