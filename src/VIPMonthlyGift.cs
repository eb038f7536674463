/*
 * Shows only the first pack of the monthly set, built from PackPrefab under PackRoot, along with
 * its renewal countdown. The claim button is enabled only for an unclaimed pack when GDSProxy
 * reports the monthly gift enabled for the player. A claim disables the button at once, and
 * OnClaimed then marks the pack as claimed at the player's VIP level.
 */
using UnityEngine;
using PrideRo;

/** The VIP monthly gift of the gift tab: its pack, the time until it renews and the claim button. */
public class VIPMonthlyGift : MonoBehaviour
{
	public Transform PackRoot;

	public GameObject PackPrefab;

	public UILabel EndTime;

	public UIImageButton ClaimTrigger;

	private GameObject packItem;

	void Start()
	{
		UIEventListener.Get(ClaimTrigger.gameObject).onClick = OnClaim;
	}

	public void SetContent(VIPGiftPacksData monthlyGift)
	{
		// The previous pack object is destroyed first, so repeated calls never stack packs.
		ClearContent();
		bool canClaim = false;
		PlayerInfo playerInfo = PlayerInfoProxy.GetPlayerInfo();
		if (monthlyGift != null && monthlyGift.Packs != null && monthlyGift.Packs.Length > 0)
		{
			VIPGiftPackData pack = monthlyGift.Packs[0];
			packItem = UnityEngine.Object.Instantiate(PackPrefab) as GameObject;
			packItem.transform.parent = PackRoot;
			packItem.transform.localPosition = Vector3.zero;
			packItem.transform.localScale = Vector3.one;
			packItem.GetComponent<VIPWeeklyGiftPack>().SetContent(playerInfo.VIPLV, pack.LV, pack.Items, pack.bClaimed, string.Empty);
			EndTime.text = Utils.ts2DHM(monthlyGift.LeftTimeInSecs);

			GDSProxy gds = ApplicationFacade.Instance.RetrieveProxy("gds_proxy") as GDSProxy;
			canClaim = !pack.bClaimed && gds.IsVipMonthlyGiftEnabled(playerInfo);
		}
		// Without any pack data, the button stays disabled.
		ClaimTrigger.isEnabled = canClaim;
	}

	private void OnClaim(GameObject obj)
	{
		VIPProxy vipProxy = ApplicationFacade.Instance.RetrieveProxy("VIPProxy") as VIPProxy;
		vipProxy.ClaimVIPMonthlyGift();
		// Disabled before the answer arrives, so no second claim can be sent in the meantime.
		ClaimTrigger.isEnabled = false;
	}

	public void OnClaimed(VIPGiftPacksVO gifts)
	{
		if (packItem != null)
		{
			packItem.GetComponent<VIPWeeklyGiftPack>().OnClaimed(PlayerInfoProxy.GetPlayerInfo().VIPLV);
		}
		ClaimTrigger.isEnabled = false;
	}

	public void ClearContent()
	{
		if (packItem != null)
		{
			UnityEngine.Object.Destroy(packItem);
			packItem = null;
		}
	}
}
