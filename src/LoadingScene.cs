using UnityEngine;

/**
 * The loading screen's component (on the loading screen's object, a UIPanel under the scene root MainContainer):
 * tells whether the loading screen is still up,
 * and keeps the deep link the game was opened with until the player can be taken there.
 * A deep link is "scheme://moduleKey[/parameter]"; it opens like a system message button (see SystemMessageCon).
 */
public class LoadingScene : MonoBehaviour
{
	public static LoadingScene _instance;

	/** true from the loading screen's start until SetActive(false) */
	public static bool IsInLoadingScreen;

	/** false while the player is busy (e.g. moving on the gvg map): a deep link received then waits for DeepLinkAfterAction */
	public static bool canDeeplinkShow = true;

	/** the panel the loading screen's views are put in */
	public UIPanel RootPanel;

	static string deepLink = string.Empty;
	static bool deepLinkConfirmed;
	static bool deepLinkPopupShown;

	void Awake()
	{
		_instance = this;
		IsInLoadingScreen = true;
		if (RootPanel == null)
		{
			RootPanel = GetComponent<UIPanel>();
		}
	}

	public static void SetActive(bool active)
	{
		IsInLoadingScreen = active;
		if (_instance != null)
		{
			_instance.gameObject.SetActive(active);
		}
	}

	public static string GetDeepLink()
	{
		return deepLink;
	}

	/** whether the player has already agreed to follow the current deep link */
	public static void SetDeeplinkConfirmState(bool confirmed)
	{
		deepLinkConfirmed = confirmed;
	}

	/** takes a deep link: asks the player first, then opens it; kept for later while the game can't show it */
	public static void DeepLinkReceive(string link)
	{
		deepLink = link ?? string.Empty;
		if (string.IsNullOrEmpty(deepLink) || !canDeeplinkShow || FTEProxy.IsInFTEStage())
		{
			return;
		}
		if (!deepLinkConfirmed)
		{
			deepLinkPopupShown = true;
			ConfirmationVO vo = new ConfirmationVO(DataStr.getString("deeplink.confirm"), string.Empty, ConfirmationVO.BUTTON_OK_CANCEL, OnDeepLinkConfirm);
			ApplicationFacade.Instance.SendNotification("showConfirmation", vo);
			return;
		}
		OpenDeepLink();
	}

	/** called when an action (a tutorial stage, a move) is over: shows the deep link that waited for it */
	public static void DeepLinkAfterAction()
	{
		canDeeplinkShow = true;
		if (!string.IsNullOrEmpty(deepLink))
		{
			DeepLinkReceive(deepLink);
		}
	}

	public static void CloseDeepLinkPopup()
	{
		if (deepLinkPopupShown)
		{
			deepLinkPopupShown = false;
			ApplicationFacade.Instance.SendNotification("hideConfirmation");
		}
	}

	static void OnDeepLinkConfirm(bool yes)
	{
		deepLinkPopupShown = false;
		if (yes)
		{
			deepLinkConfirmed = true;
			OpenDeepLink();
		}
		else
		{
			deepLink = string.Empty;
		}
	}

	static void OpenDeepLink()
	{
		string link = deepLink;
		deepLink = string.Empty;
		deepLinkConfirmed = false;
		int schemeEnd = link.IndexOf("://");
		if (schemeEnd >= 0)
		{
			link = link.Substring(schemeEnd + 3);
		}
		link = link.Trim('/');
		int slash = link.IndexOf('/');
		string moduleKey = slash < 0 ? link : link.Substring(0, slash);
		string parameter = slash < 0 ? string.Empty : link.Substring(slash + 1);
		if (string.IsNullOrEmpty(moduleKey))
		{
			return;
		}
		if (string.IsNullOrEmpty(parameter))
		{
			ApplicationFacade.Instance.SendNotification("sideBarClick", moduleKey);
		}
		else
		{
			ApplicationFacade.Instance.SendNotification("open_moduld_with_parameter", new OpenModuleWithParameterVO(moduleKey, parameter));
		}
	}
}
