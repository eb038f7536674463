using UnityEngine;

/**
 * One upgrade of a guild base building in GvGBaseUpgrade: its donation progress and the button that opens
 * the donation of it.
 */
public class GvGUpgradeItem : MonoBehaviour
{
	/** the upgrade whose donation view was opened last (GvGDonateView donates to it) */
	public static int donatingId;

	public UIImageButton btn;
	public UILabel lblProgress;

	GvGUpgradeItemInfo info;
	GvGBuildingDetail building;

	public void SetContent(GvGUpgradeItemInfo upgrade, GvGBuildingDetail buildInfo)
	{
		info = upgrade;
		building = buildInfo;
		btn.isEnabled = info.enabledonatetag;
		UIEventListener.Get(btn.gameObject).onClick = OnClickDonate;
	}

	/** Shows the progress of the donation that was just made, on the item it was made for. */
	public void updateByDonate(GvGDonateVO donate)
	{
		if (donate == null || info == null || info.id != donatingId || lblProgress == null)
			return;
		int need = 0;
		int donated = 0;
		if (donate.items != null)
		{
			foreach (GvGDonateItemVO item in donate.items)
			{
				need += item.count;
				donated += item.donated;
			}
		}
		lblProgress.text = donated + "/" + need;
	}

	void OnClickDonate(GameObject go)
	{
		if (!info.enabledonatetag)
			return;
		donatingId = info.id;
		GvGProxy proxy = ApplicationFacade.Instance.RetrieveProxy(GvGProxy.NAME) as GvGProxy;
		proxy.EnterDonate(building == null ? -1 : building.index, info.id);
	}
}
