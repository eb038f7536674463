using System.Collections.Generic;
using UnityEngine;
using PrideRo;

/** The VIP packs on sale in the buy tab, one shop item each: buying a pack the player has not got, using one the player owns. */
public class VIPPackContainer : MonoBehaviour
{
	public UITable PacksRoot;

	public ShopItem PackPrefab;

	private List<ShopItem> packItems = new List<ShopItem>();

	public void SetPacks(VIPPacksVO data)
	{
		for (int i = 0; i < packItems.Count; i++)
		{
			UnityEngine.Object.Destroy(packItems[i].gameObject);
		}
		packItems.Clear();
		if (data.items == null)
		{
			return;
		}
		for (int i = 0; i < data.items.Length; i++)
		{
			ShopItem item = Utils.AddChild<ShopItem>(PacksRoot.transform, PackPrefab);
			item.SetContent(data.items[i]);
			item.buyHandler = OnPackClick;
			packItems.Add(item);
		}
	}

	/** lays the packs out again */
	public void Reset()
	{
		PacksRoot.repositionNow = true;
	}

	/** a pack was used: reload the packs, their owned counts changed */
	public void OnUsePack()
	{
		VIPProxy vipProxy = ApplicationFacade.Instance.RetrieveProxy("VIPProxy") as VIPProxy;
		vipProxy.GetVIPPacksList();
	}

	private void OnPackClick(ShopVO shopVO, int count)
	{
		ItemVO pack = shopVO as ItemVO;
		VIPProxy vipProxy = ApplicationFacade.Instance.RetrieveProxy("VIPProxy") as VIPProxy;
		if (pack.itemCount > 0)
		{
			vipProxy.OnUseVIPItem(pack.itemId);
		}
		else
		{
			vipProxy.BuyVIPPack(pack.itemId);
		}
	}
}
