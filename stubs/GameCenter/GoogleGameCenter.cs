// Stand-in for Google Play Games sign-in: a scene object that answers signed out.
using UnityEngine;

public class GoogleGameCenter : MonoBehaviour
{
	static GoogleGameCenter instance;

	/** Whether the player is signed in; false, only a test would set it. */
	public static bool Authenticated;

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
}
