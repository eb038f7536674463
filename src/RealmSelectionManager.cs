/*
 * Realm selection panel. SetContent instantiates a RealmSelectionItem under the grid for each
 * non-null RealmInfo and highlights the row whose WorldID matches ApplicationVO.world. Four sort
 * buttons each install a comparator on the grid, request a reposition and highlight only their own
 * button. Enabling the panel sorts by login time and shows a screen mask, and disabling it hides
 * the mask. Rows call ShowRealmSelectionConfirmation, which sends a "showConfirmation"
 * notification; for create-account and switch, a yes answer changes the online server to that
 * world.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class RealmSelectionManager : MonoBehaviour
{
	/// <summary>
	/// Values are chosen per row in RealmSelectionItem.OnItemClick.
	/// </summary>
	public enum ERealmSelectionConfirmationType
	{
		ERSCT_PresentIn = 0,
		ERSCT_Maintenance = 1,
		ERSCT_CreateAccount = 2,
		ERSCT_Switch = 3,
		ERSCT_Full = 4
	}

	public RealmSelectionItem ItemPrefab;

	public UIDraggablePanel DragPannel;

	public UIGrid TableArea;

	public GameObject CloseButton;

	public GameObject SortRealmButton;

	public GameObject SortLanguageButton;

	public GameObject SortPlayerNameButton;

	public GameObject SortLoginTimeButton;

	public UISprite Check1;

	public UISprite Check2;

	public UISprite Check3;

	public Color redColor = new Color(0.93f, 0.59f, 0f);

	public Color greenColor = new Color(0f, 0.93f, 23f / 50f);

	public Color grayColor = new Color(0.917f, 0.937f, 0.917f);

	/// <summary>
	/// Tracks every instantiated row so ClearContent and RefreshRealmStatus can reach them.
	/// </summary>
	private List<RealmSelectionItem> RealmsList = new List<RealmSelectionItem>();

	private void Start()
	{
		// The close button is optional, but all four sort buttons and all three checks must be
		// assigned.
		if (CloseButton != null)
		{
			UIEventListener.Get(CloseButton).onClick = Close;
		}
		UIEventListener.Get(SortRealmButton).onClick = SortRealm;
		UIEventListener.Get(SortLanguageButton).onClick = SortLanguage;
		UIEventListener.Get(SortPlayerNameButton).onClick = SortPlayerName;
		UIEventListener.Get(SortLoginTimeButton).onClick = SortLoginTime;
		// Legend colours line up with the row indicators: green for smooth, red for suspended,
		// gray for disabled or maintenance.
		Check1.color = greenColor;
		Check2.color = redColor;
		Check3.color = grayColor;
	}

	private void OnEnable()
	{
		// All buttons are dimmed before SortLoginTime highlights its own, making login time the
		// default order each time the panel opens.
		SetSortButtonHighlight(SortRealmButton, bHighLight: false);
		SetSortButtonHighlight(SortPlayerNameButton, bHighLight: false);
		SetSortButtonHighlight(SortLanguageButton, bHighLight: false);
		SetSortButtonHighlight(SortLoginTimeButton, bHighLight: false);
		SortLoginTime(null);
		MainContainer.ShowScreenMask(true, false, false, null, base.gameObject, 0.6f);
	}

	private void OnDisable()
	{
		MainContainer.ShowScreenMask(false, false, false, null, null, 0.6f);
	}

	private void Close(GameObject obj)
	{
		// Deactivating first runs OnDisable, which removes the screen mask before the rows are
		// destroyed.
		base.gameObject.SetActive(false);
		ClearContent();
	}

	private void ClearContent()
	{
		foreach (RealmSelectionItem realms in RealmsList)
		{
			if (realms != null)
			{
				// DestroyImmediate removes rows at once, so a grid reposition in the same frame no
				// longer counts them.
				UnityEngine.Object.DestroyImmediate(realms.gameObject);
			}
		}
		RealmsList.Clear();
	}

	public void SetContent(RealmsInfosVO infos)
	{
		// A null argument clears all rows. A non-null one appends to RealmsList without removing
		// existing rows; Close is the other path that clears them.
		if (infos == null)
		{
			ClearContent();
			return;
		}
		if (RealmsList == null)
		{
			RealmsList = new List<RealmSelectionItem>();
		}
		// Without a prefab no rows are made, but the grid still repositions and the panel resets.
		if (ItemPrefab != null)
		{
			foreach (RealmInfo realmsInfo in infos.RealmsInfo)
			{
				if (realmsInfo == null)
				{
					continue;
				}
				RealmSelectionItem realmSelectionItem = UnityEngine.Object.Instantiate(ItemPrefab) as RealmSelectionItem;
				realmSelectionItem.transform.parent = TableArea.transform;
				realmSelectionItem.transform.localPosition = new Vector3(0f, 0f, 0f);
				realmSelectionItem.transform.localScale = new Vector3(1f, 1f, 1f);
				RealmsList.Add(realmSelectionItem);
				realmSelectionItem.SetContent(realmsInfo, this);
				// The id is turned into a string for the comparison: WorldID 12 matches a world of
				// "12".
				if (realmsInfo.WorldID + string.Empty == ApplicationVO.world)
				{
					realmSelectionItem.SetAsCurrentRealm(bIsCurrentRealm: true);
				}
			}
		}
		TableArea.repositionNow = true;
		DragPannel.ResetPosition();
	}

	/// <summary>
	/// Updates only the first row with the given world id, and only when its status differs; an
	/// unknown id changes nothing.
	/// </summary>
	public void RefreshRealmStatus(int worldID, RealmInfo.EWorldStatus status)
	{
		foreach (RealmSelectionItem realms in RealmsList)
		{
			if (realms.MyInfo.WorldID == worldID)
			{
				if (realms.MyInfo.WorldStatus != status)
				{
					realms.UpdateStatus(status);
				}
				break;
			}
		}
	}

	public void ShowRealmSelectionConfirmation(ERealmSelectionConfirmationType type, int worldID)
	{
		// Present-in, maintenance and full are notices with a null callback. Create-account and
		// switch pass a callback that changes server only when the answer is yes.
		switch (type)
		{
		case ERealmSelectionConfirmationType.ERSCT_PresentIn:
		{
			ConfirmationVO param4 = new ConfirmationVO(DataStr.getString("serverlist.warning1"), string.Empty, 1, null, true);
			ApplicationFacade.Instance.SendNotification("showConfirmation", param4);
			break;
		}
		case ERealmSelectionConfirmationType.ERSCT_Maintenance:
		{
			string str2 = DataStr.getString("serverlist.warning2", RealmInfo.GetWorldName(worldID));
			ConfirmationVO param2 = new ConfirmationVO(str2, string.Empty, 1, null, true);
			ApplicationFacade.Instance.SendNotification("showConfirmation", param2);
			break;
		}
		case ERealmSelectionConfirmationType.ERSCT_CreateAccount:
		{
			string str3 = DataStr.getString("serverlist.warning6", RealmInfo.GetWorldName(worldID));
			ConfirmationVO param3 = new ConfirmationVO(str3, string.Empty, 3, delegate(bool yes)
			{
				if (yes)
				{
					ApplicationProxy applicationProxy = ApplicationFacade.Instance.RetrieveProxy("ApplicationProxy") as ApplicationProxy;
					// worldID is captured by the closure and sent as its decimal string.
					applicationProxy.changeOnlineServer(worldID + string.Empty);
				}
			}, true);
			ApplicationFacade.Instance.SendNotification("showConfirmation", param3);
			break;
		}
		case ERealmSelectionConfirmationType.ERSCT_Switch:
		{
			string str = DataStr.getString("serverlist.warning4", RealmInfo.GetWorldName(worldID));
			ConfirmationVO param = new ConfirmationVO(str, string.Empty, 3, delegate(bool yes)
			{
				if (yes)
				{
					ApplicationProxy applicationProxy = ApplicationFacade.Instance.RetrieveProxy("ApplicationProxy") as ApplicationProxy;
					applicationProxy.changeOnlineServer(worldID + string.Empty);
				}
			}, true);
			ApplicationFacade.Instance.SendNotification("showConfirmation", param);
			break;
		}
		case ERealmSelectionConfirmationType.ERSCT_Full:
		{
			string str4 = DataStr.getString("serverlist.warning5", RealmInfo.GetWorldName(worldID));
			ConfirmationVO param5 = new ConfirmationVO(str4, string.Empty, 1, null, true);
			ApplicationFacade.Instance.SendNotification("showConfirmation", param5);
			break;
		}
		}
	}

	/// <summary>
	/// Grid comparator; children without a RealmSelectionItem compare equal. It sorts ascending by
	/// id: ids 3 and 7 give -4, so 3 comes first.
	/// </summary>
	public static int SortByRealmID(Transform a, Transform b)
	{
		RealmSelectionItem component = a.gameObject.GetComponent<RealmSelectionItem>();
		RealmSelectionItem component2 = b.gameObject.GetComponent<RealmSelectionItem>();
		if (component == null || component2 == null)
		{
			return 0;
		}
		return component.MyInfo.WorldID - component2.MyInfo.WorldID;
	}

	public static int SortByRealmLanguage(Transform a, Transform b)
	{
		RealmSelectionItem component = a.gameObject.GetComponent<RealmSelectionItem>();
		RealmSelectionItem component2 = b.gameObject.GetComponent<RealmSelectionItem>();
		if (component == null || component2 == null)
		{
			return 0;
		}
		// Equal languages tie-break on WorldID. Otherwise the app's language sorts first, and at
		// most one side can match it here. For example, with app language "en", "en" against "de"
		// returns -1. Other pairs fall back to string.Compare.
		int num = string.Compare(component.MyInfo.Language, component2.MyInfo.Language);
		if (num == 0)
		{
			return component.MyInfo.WorldID - component2.MyInfo.WorldID;
		}
		string appLanguage = PlayerPrefsProxy.GetAppLanguage();
		if (component.MyInfo.Language == appLanguage)
		{
			return -1;
		}
		if (component2.MyInfo.Language == appLanguage)
		{
			return 1;
		}
		return num;
	}

	public static int SortByPlayerName(Transform a, Transform b)
	{
		RealmSelectionItem component = a.gameObject.GetComponent<RealmSelectionItem>();
		RealmSelectionItem component2 = b.gameObject.GetComponent<RealmSelectionItem>();
		if (component == null || component2 == null)
		{
			return 0;
		}
		// Negated, so names sort in descending order: "Bob" against "Amy" turns a positive Compare
		// into a negative result, and "Bob" comes first. Ties fall back to WorldID.
		int num = 0 - string.Compare(component.MyInfo.PlayerName, component2.MyInfo.PlayerName);
		if (num == 0)
		{
			return component.MyInfo.WorldID - component2.MyInfo.WorldID;
		}
		return num;
	}

	public static int SortByLoginTime(Transform a, Transform b)
	{
		RealmSelectionItem component = a.gameObject.GetComponent<RealmSelectionItem>();
		RealmSelectionItem component2 = b.gameObject.GetComponent<RealmSelectionItem>();
		if (component == null || component2 == null)
		{
			return 0;
		}
		// Ascending seconds puts the most recent login first: 60 against 3600 gives -3540. Ties
		// fall back to WorldID.
		int num = component.MyInfo.SecondsSinceLastLogin - component2.MyInfo.SecondsSinceLastLogin;
		if (num == 0)
		{
			return component.MyInfo.WorldID - component2.MyInfo.WorldID;
		}
		return num;
	}

	/// <summary>
	/// Marks the active sort button at full alpha and the others at 0.4.
	/// </summary>
	private void SetSortButtonHighlight(GameObject btn, bool bHighLight)
	{
		UISprite component = btn.GetComponent<UISprite>();
		if (bHighLight)
		{
			component.alpha = 1f;
		}
		else
		{
			component.alpha = 0.4f;
		}
	}

	private void SortRealm(GameObject obj)
	{
		// Each sort handler follows the same sequence: install the comparator, flag a reposition,
		// highlight its own button, then reset the scrollbar.
		TableArea.RepositionComparasion(SortByRealmID);
		TableArea.repositionNow = true;
		SetSortButtonHighlight(SortRealmButton, bHighLight: true);
		SetSortButtonHighlight(SortPlayerNameButton, bHighLight: false);
		SetSortButtonHighlight(SortLanguageButton, bHighLight: false);
		SetSortButtonHighlight(SortLoginTimeButton, bHighLight: false);
		ResetScrollBar();
	}

	private void SortLanguage(GameObject obj)
	{
		TableArea.RepositionComparasion(SortByRealmLanguage);
		TableArea.repositionNow = true;
		SetSortButtonHighlight(SortRealmButton, bHighLight: false);
		SetSortButtonHighlight(SortPlayerNameButton, bHighLight: false);
		SetSortButtonHighlight(SortLanguageButton, bHighLight: true);
		SetSortButtonHighlight(SortLoginTimeButton, bHighLight: false);
		ResetScrollBar();
	}

	private void SortPlayerName(GameObject obj)
	{
		TableArea.RepositionComparasion(SortByPlayerName);
		TableArea.repositionNow = true;
		SetSortButtonHighlight(SortRealmButton, bHighLight: false);
		SetSortButtonHighlight(SortPlayerNameButton, bHighLight: true);
		SetSortButtonHighlight(SortLanguageButton, bHighLight: false);
		SetSortButtonHighlight(SortLoginTimeButton, bHighLight: false);
		ResetScrollBar();
	}

	private void SortLoginTime(GameObject obj)
	{
		TableArea.RepositionComparasion(SortByLoginTime);
		TableArea.repositionNow = true;
		SetSortButtonHighlight(SortRealmButton, bHighLight: false);
		SetSortButtonHighlight(SortPlayerNameButton, bHighLight: false);
		SetSortButtonHighlight(SortLanguageButton, bHighLight: false);
		SetSortButtonHighlight(SortLoginTimeButton, bHighLight: true);
		ResetScrollBar();
	}

	private void ResetScrollBar()
	{
		UIDraggablePanel dragPannel = DragPannel;
		dragPannel.ResetScrollBar();
	}
}
