/*
 * Tutorial dialog offering a VIP item: showDialog reads the item id and count from the first two
 * entries of VIPFteItemInfo, shows the clan portrait and the reward, and the use button spends
 * that item and hides the dialog 0.3 s later.
 */
using UnityEngine;

public class VipFteDialog : MonoBehaviour
{
	public UILabel ConfirmContent;
	
	public UIEventListener useNow;
	
	public EXT_UITexture ClanAvatar;
	
	public CommonReward reward;
	
	private int itemId;
	
	private int itemCount;
	
	void Start()
	{
		useNow.onClick = onUseNow;
	}
	
	public void showDialog()
	{
		GDSProxy gDSProxy = ApplicationFacade.Instance.RetrieveProxy("gds_proxy") as GDSProxy;
		itemId = gDSProxy.gdsVO.VIPFteItemInfo[0];
		itemCount = gDSProxy.gdsVO.VIPFteItemInfo[1];
		gameObject.SetActive(true);
		ClanAvatar.setTexturePath("FTE/head_" + PlayerInfoProxy.GetPlayerInfo().clan, false);
		// The count is set both on the reward and on its extra record, with the item id as the
		// subtype.
		QuestRewardNewVO questRewardNewVO = new QuestRewardNewVO();
		questRewardNewVO.extra = new RewardItemVO();
		questRewardNewVO.extra.count = itemCount;
		questRewardNewVO.count = itemCount;
		questRewardNewVO.extra.type = 1;
		questRewardNewVO.extra.subtype = itemId;
		reward.SetContentCustomly(questRewardNewVO, true, false, true, false);
	}
	
	private void onUseNow(GameObject obj)
	{
		ItemProxy itemProxy = ApplicationFacade.Instance.RetrieveProxy("ItemProxy") as ItemProxy;
		itemProxy.UseItem(itemId, itemCount);
		// Invoke looks the method up by name, so renaming updateVipMainAndClose would silently
		// drop the delayed close.
		Invoke("updateVipMainAndClose", 0.3f);
	}
	
	private void updateVipMainAndClose()
	{
		gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Hides the dialog and asks the VIP proxy for the packs list.
	/// </summary>
	private void onKeepIt(GameObject obj)
	{
		base.gameObject.SetActive(false);
		VIPProxy vIPProxy = ApplicationFacade.Instance.RetrieveProxy("VIPProxy") as VIPProxy;
		vIPProxy.GetVIPPacksList();
	}
	
	void Update()
	{

	}
}
