/*
 * One row of the realm list. SetContent fills the labels from a RealmInfo, shows "-" when no
 * player exists there, colours the status dot and stores the owning manager. A click asks that
 * owner for a confirmation. The confirmation type depends on whether this is the current realm,
 * then on the world status, then on whether a player name is present.
 */
using UnityEngine;

public class RealmSelectionItem : MonoBehaviour
{
	/// <summary>
	/// The same colour values are used by RealmSelectionManager for its legend checks.
	/// </summary>
	public Color redColor = new Color(0.93f, 0.59f, 0f);

	public Color greenColor = new Color(0f, 0.93f, 23f / 50f);

	public Color grayColor = new Color(0.917f, 0.937f, 0.917f);

	public UISprite StatusIndicator;

	public UILabel Realm;

	public UILabel Language;

	public UILabel PlayerName;

	public UILabel LastLoginTime;

	public GameObject HighLightBG;

	public bool IsCurrentRealm;

	public RealmInfo MyInfo;

	/// <summary>
	/// Assigned only in SetContent; OnItemClick calls through it.
	/// </summary>
	private RealmSelectionManager Owner;

	private void Awake()
	{
		// The click handler is bound in Awake, so it is ready before any content is set.
		UIEventListener.Get(base.gameObject).onClick = OnItemClick;
	}

	private void Start()
	{
	}

	private void Update()
	{
	}

	public void SetContent(RealmInfo realmInfo, RealmSelectionManager owner)
	{
		MyInfo = realmInfo;
		Realm.text = RealmInfo.GetWorldName(realmInfo.WorldID);
		Language.text = RealmInfo.GetLanguageName(realmInfo.Language);
		// An empty name or "-" counts as no character in that realm; both labels then show "-".
		if (IsInvalidPlayerName(realmInfo.PlayerName))
		{
			PlayerName.text = "-";
			LastLoginTime.text = "-";
		}
		else
		{
			PlayerName.text = realmInfo.PlayerName;
			LastLoginTime.text = RealmInfo.GetDurationSinceLastLogin(realmInfo.SecondsSinceLastLogin);
		}
		UpdateStatus(realmInfo.WorldStatus);
		Owner = owner;
	}

	public void UpdateStatus(RealmInfo.EWorldStatus status)
	{
		// The new status is written back into MyInfo, so OnItemClick and RefreshRealmStatus read
		// the latest value. Statuses not listed leave the previous colour.
		MyInfo.WorldStatus = status;
		switch (status)
		{
		case RealmInfo.EWorldStatus.EWS_Suspend:
			StatusIndicator.color = redColor;
			break;
		case RealmInfo.EWorldStatus.EWS_Smooth:
			StatusIndicator.color = greenColor;
			break;
		case RealmInfo.EWorldStatus.EWS_Disable:
		case RealmInfo.EWorldStatus.EWS_Maintenance:
			StatusIndicator.color = grayColor;
			break;
		}
	}

	public void SetAsCurrentRealm(bool bIsCurrentRealm)
	{
		IsCurrentRealm = bIsCurrentRealm;
		HighLightBG.SetActive(bIsCurrentRealm);
	}

	private static bool IsInvalidPlayerName(string name)
	{
		// A null name is not treated as invalid, because null equals neither string.
		return name == string.Empty || name == "-";
	}

	private void OnItemClick(GameObject obj)
	{
		// Being the current realm outranks any status.
		if (IsCurrentRealm)
		{
			Owner.ShowRealmSelectionConfirmation(RealmSelectionManager.ERealmSelectionConfirmationType.ERSCT_PresentIn, MyInfo.WorldID);
			return;
		}
		switch (MyInfo.WorldStatus)
		{
		case RealmInfo.EWorldStatus.EWS_Suspend:
			// A suspended realm without a character reports Full; with one, it offers a switch.
			if (IsInvalidPlayerName(MyInfo.PlayerName))
			{
				Owner.ShowRealmSelectionConfirmation(RealmSelectionManager.ERealmSelectionConfirmationType.ERSCT_Full, MyInfo.WorldID);
			}
			else
			{
				Owner.ShowRealmSelectionConfirmation(RealmSelectionManager.ERealmSelectionConfirmationType.ERSCT_Switch, MyInfo.WorldID);
			}
			break;
		case RealmInfo.EWorldStatus.EWS_Smooth:
			// A smooth realm without a character offers account creation; with one, it offers a
			// switch.
			if (IsInvalidPlayerName(MyInfo.PlayerName))
			{
				Owner.ShowRealmSelectionConfirmation(RealmSelectionManager.ERealmSelectionConfirmationType.ERSCT_CreateAccount, MyInfo.WorldID);
			}
			else
			{
				Owner.ShowRealmSelectionConfirmation(RealmSelectionManager.ERealmSelectionConfirmationType.ERSCT_Switch, MyInfo.WorldID);
			}
			break;
		case RealmInfo.EWorldStatus.EWS_Disable:
		case RealmInfo.EWorldStatus.EWS_Maintenance:
			Owner.ShowRealmSelectionConfirmation(RealmSelectionManager.ERealmSelectionConfirmationType.ERSCT_Maintenance, MyInfo.WorldID);
			break;
		}
	}
}
