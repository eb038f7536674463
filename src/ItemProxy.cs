/*
 * Keeps the client-side copy of the player's items and the item config, and runs the item, shop
 * and inventory server calls. Each request goes through DServerConnection.instance.Post with a
 * completion callback. The static ITEM_SERVICE_POST flag picks a dedicated php endpoint or
 * gateway.php. Replies are acted on only when vo.success is true; the handler then patches
 * mItemList or ItemsConfig, refreshes the boss token count and sends a notification. Some fields
 * carry context from a request to its reply: the buy notification and callback, the last collected
 * item, and the inventory-open mode.
 */
using System.Collections.Generic;

public class ItemProxy : PureMVC.Patterns.Proxy
{
	public const int BOSSTOKEN_ID = 10037;
	public new const string NAME = "ItemProxy";
	
	/// <summary>
	/// The player's owned items. FindItem, the count updates and the exchange-item links all read
	/// or replace this array.
	/// </summary>
	private ItemVO[] mItemList = null;
	
	private ItemVO[] ItemsConfig = null;
	private ItemsVO itemsVO;
	/// <summary>
	/// Set to 1 by OpenInventory so that the config reply goes on to open the inventory instead of
	/// sending getItemsConfigComplete.
	/// </summary>
	private int GetItemsConfigSince = 0;
	
	public static bool INVENTORY_COLLETED = false;
	
	private string notificationBuyItem;	
	/// <summary>
	/// Stored by BuyItems and run by BuyItemsComplete. A second buy sent before the first reply
	/// overwrites it, and the same holds for notificationBuyItem.
	/// </summary>
	System.Action BuySuccessEvent;

	RewardBaseVO CrtUsedItemInInventory;
	/// <summary>
	/// 0 lets DoOpenInventory choose the view, 1 forces the global inventory and 2 forces the
	/// private one.
	/// </summary>
	int EnterGlobalInventoryForcely = 0; //0,1,2
	/// <summary>
	/// Set by the global inventory reply and cleared by the private one, so a plain open returns to
	/// whichever view loaded last.
	/// </summary>
	bool bEnteredGlobalInventoryRecently = false;
	RewardBaseVO CrtCollectedItemInInventory;
	
	public ItemProxy() : base("ItemProxy")
	{
	}
	public static bool ITEM_SERVICE_POST = true;
	public void GetItemsManifest(string uid, string worldId)
	{
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		parameters.Add("action", "ItemService.getItems");
		parameters.Add("from", "0");

		if (ITEM_SERVICE_POST)
		{
			DServerConnection.instance.Post<ItemsVO>("api/item/getitems.php", parameters, GetItemsManifest_complete);
		}
		else
		{
			DServerConnection.instance.Post<ItemsVO>("gateway.php", parameters, GetItemsManifest_complete);
		}
	}	
	
	/// <summary>
	/// Only a successful reply replaces the item list. A failed reply leaves the cache as it was
	/// and sends nothing.
	/// </summary>
	private void GetItemsManifest_complete(ItemsVO vo)
	{
		if (vo.success)
		{
			UpdateItemList(vo);
		}		
	}
	
	public void GetItemsConfig()
	{
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		parameters.Add("action", "ItemService.getItemConfig");
		DServerConnection.instance.Post<ItemsVO>("gateway.php", parameters, GetItemsConfigCompleted);		
	}	
	private void GetItemsConfigCompleted(ItemsVO vo)
	{
		if(vo.success)
		{
			UpdateItemsConfig(vo);

			// When OpenInventory started this request, the reply opens the inventory right away
			// instead of notifying listeners.
			switch (GetItemsConfigSince)
			{
				case 1://open global inventory
                    DoOpenInventory();
					break;
				default:
					SendNotification("getItemsConfigComplete");
					break;
			}
		}
	}
	
	public void UpdateBossToken()
	{
		ItemVO item = FindItem(BOSSTOKEN_ID);
		// Writes the count of item BOSSTOKEN_ID to the player's towerToken, or 0 when that item is
		// not in mItemList.
		PlayerInfoProxy.GetPlayerInfo().towerToken = item == null ? 0 : item.itemCount;
	}
	
	void UpdateItemsConfig(ItemsVO vo)
	{
		if (vo != null)
		{
			// ItemsConfig takes the combined list from the reply, and the loops below tag each
			// group with its shop: 0 for items, 1 for exchange and 2 for guild.
			ItemsConfig = vo.GetAllItemList();
			vo.FixData();
			for (int i=0; i<vo.items.Length; i++)
			{
				vo.items[i].shopIndex = 0;
				vo.items[i].FixData();
			}
			for (int i=0; i<vo.exchangeItems.Length; i++)
			{
				vo.exchangeItems[i].shopIndex = 1;
				vo.exchangeItems[i].FixData();
			}
			for (int i=0; i<vo.guildItems.Length; i++)
			{
				vo.guildItems[i].shopIndex = 2;
				vo.guildItems[i].FixData();
			}
			
			UpdateBossToken();
		}
	}	
	
	public void ChecekItemConfig()
	{
		// Requests the config only when it is missing or empty. The reply arrives later, so
		// GetItemConfig still returns null until then.
		if (ItemsConfig == null || ItemsConfig.Length < 1)
		{
			GetItemsConfig();
		}
	}
	
	/// <summary>
	/// Linear search by itemId. It returns null when the config is not loaded or the id is absent.
	/// </summary>
	public ItemVO GetItemConfig(int id)
	{
		if (ItemsConfig != null)
		{
		for (int i=0; i<ItemsConfig.Length; i++)
		{
			if (ItemsConfig[i].itemId == id)
				return ItemsConfig[i];
		}
		}
		return null;
	}

	/// <summary>
	/// Gets the shop list.
	/// </summary>
	public void GetShopList()
	{
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		parameters.Add("action", "ItemService.getItems");
		parameters.Add("from", "1");
		if (ITEM_SERVICE_POST)
		{
			DServerConnection.instance.Post<ItemsVO>("api/item/getitems.php", parameters, GetShopList_complete);
		}
		else
		{
			DServerConnection.instance.Post<ItemsVO>("gateway.php", parameters, GetShopList_complete);
		}
	}
	
	private void GetShopList_complete(ItemsVO vo)
	{
		if (vo.success)
		{
			UpdateItemList(vo);			

			SendNotification("getShopListOk", vo);
		}
	}

	public void BuyItems(int itemId, int count, int shopIndex = 0, string notification = "buy_item_ok", System.Action BuySuccessEvent = null)
	{
		notificationBuyItem = notification;
		this.BuySuccessEvent = BuySuccessEvent;

		Dictionary<string, string> parameters = new Dictionary<string, string>();
		parameters.Add("action", "ItemService.buyItem");
		// Shops 0 and 2 identify the purchase by itemId and every other shop by exchangeId. For
		// example, shopIndex 1 with id 5 sends exchangeId=5.
		switch(shopIndex)
		{
			case 0:
				parameters.Add("itemId", itemId.ToString());
				break;
			case 2:
				parameters.Add("itemId", itemId.ToString());
				break;
			default:
				parameters.Add("exchangeId", itemId.ToString());
				break;
		}
		
		parameters.Add("itemCount", count.ToString());
		parameters.Add("shopIndex", shopIndex.ToString());
		if (ITEM_SERVICE_POST)
		{
			DServerConnection.instance.Post<UserItemsVO>("api/item/buyitem.php", parameters, BuyItemsComplete);
		}
		else
		{
			DServerConnection.instance.Post<UserItemsVO>("gateway.php", parameters, BuyItemsComplete);
		}
	}
	
	private void BuyItemsComplete(UserItemsVO vo)
	{
		if (vo.success)
		{
			// The UserItems setter only updates counts of items already in mItemList. Listeners
			// then receive the whole list under the notification chosen by the caller.
			UserItems = vo;
			SendNotification(notificationBuyItem, mItemList);

            // Items with a purchase limit above 0 also trigger a refresh of that shop entry's
            // limit display.
            if (vo.buyItem != null && vo.buyItem.purchaselimit > 0)
            {
                SendNotification("refresh_shop_item_purchaselimit", vo.buyItem);
            }

            if (BuySuccessEvent != null)
            {
                BuySuccessEvent();
            }
        }
	}

	public void UseItem(int itemId, int num=1)
	{
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		parameters.Add("action", "ItemService.useItem");
		parameters.Add("itemId", itemId.ToString());
		parameters.Add("itemCount", num.ToString());
		ModuleStackProxy moduleStackProxy = ApplicationFacade.Instance.RetrieveProxy("ModuleStackProxy") as ModuleStackProxy;
		string moduleName = moduleStackProxy.PeekModule();
		// The source is the module on top of the module stack. For quests of type cityEvent or
		// worldBoss the enum name is appended, giving for example "module_questing_worldBoss".
		parameters["source"] = moduleName;
        if (moduleName == "module_questing")
        {
            QuestingMediator mediator = Facade.RetrieveMediator("QuestingMediator") as QuestingMediator;
            QuestType type = mediator.GetCurQuestType();
            if (type == QuestType.cityEvent || type == QuestType.worldBoss)
            {
                parameters["source"] = moduleName + "_" + type.ToString();
            }
        }

		if (ITEM_SERVICE_POST)
		{
			DServerConnection.instance.Post<UserItemsVO>("api/item/useitem.php", parameters, UseItemComplete);
		}
		else
		{
			DServerConnection.instance.Post<UserItemsVO>("gateway.php", parameters, UseItemComplete);
		}
	}	

	private void UseItemComplete(UserItemsVO vo)
	{
		if (vo.success)
		{
			UserItems = vo;
			SendNotification("useItemComplete", vo);
		}
	}

	public void UseInventoryItem(int itemId, int num=1)
	{
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		parameters.Add("action", "ItemService.useItemEx");
		parameters.Add("itemId", itemId.ToString());
		parameters.Add("itemCount", num.ToString());
		ModuleStackProxy moduleStackProxy = ApplicationFacade.Instance.RetrieveProxy("ModuleStackProxy") as ModuleStackProxy;
		string moduleName = moduleStackProxy.PeekModule();
		parameters["source"] = moduleName;
		
		if (CrtUsedItemInInventory == null)
		{
			CrtUsedItemInInventory = new RewardBaseVO();
		}
		
		// Stores what was used as a reward-style record: type 1, the item id as subtype, and the
		// count.
		CrtUsedItemInInventory.type = 1; // package.item.type=1
		CrtUsedItemInInventory.subtype = itemId;
		CrtUsedItemInInventory.count = num;
		
		if (ITEM_SERVICE_POST)
		{
			DServerConnection.instance.Post<ItemUsedResponseVO>("api/item/useitem.php", parameters, UseInventoryItemComplete);
		}
		else
		{
			DServerConnection.instance.Post<ItemUsedResponseVO>("gateway.php", parameters, UseInventoryItemComplete);
		}
	}	

	private void UseInventoryItemComplete(ItemUsedResponseVO vo)
	{
		if (vo.success)
		{
			// Rewards granted by the use are merged into the item cache before listeners are told.
			// The level-up check runs after that.
			if (vo.added != null && vo.added.Count > 0)
			{
				AddPrivateInventoryItems(vo.added.ToArray());
			}
			SendNotification("useInventoryItemComplete", vo);
			PlayerInfoProxy.Instance().LevelUpEventProcess();
		}
	}
	
	public void SellItem(int itemId, int num=1)
	{
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		parameters.Add("action", "ItemService.sellItem");
		parameters.Add("itemId", itemId.ToString());
		parameters.Add("itemCount", num.ToString());
		// A request is sent only when ITEM_SERVICE_POST is true. When it is false, the method
		// sends nothing.
		if (ITEM_SERVICE_POST)
		{
			DServerConnection.instance.Post<UserItemsVO>("api/item/sellitem.php", parameters, vo => {
				if(vo.success)
				{
					UserItems = vo;
					SendNotification("sell_item_complete",vo);
				}
				return;
			});
		}
	}

	/// <summary>
	/// Inventory opening is a two-step process. The config is fetched first, and
	/// GetItemsConfigCompleted then calls DoOpenInventory because GetItemsConfigSince is 1.
	/// </summary>
	public void OpenInventory(int toGlobalInventoryForcely = 0)
	{
		GetItemsConfigSince = 1;
		EnterGlobalInventoryForcely = toGlobalInventoryForcely;
		GetItemsConfig();
	}

	void DoOpenInventory()
	{
		PlayerInfoProxy playerInfoProxy = ApplicationFacade.Instance.RetrieveProxy("PlayerInfoProxy") as PlayerInfoProxy;
		if (EnterGlobalInventoryForcely == 1)
		{
			GetGlobalInventory();
		}
		else if (EnterGlobalInventoryForcely == 2)
		{
			GetPrivateInventory();
		}
		else if ((playerInfoProxy != null) 
		    && (playerInfoProxy.data != null) 
		    && playerInfoProxy.data.globalPackChanged 
				|| bEnteredGlobalInventoryRecently)
		{
			GetGlobalInventory();
		}
		else
		{
			GetPrivateInventory();
		}
		// The forced mode is reset so that the next open chooses the view on its own.
		EnterGlobalInventoryForcely = 0;
	}

	public void GetPrivateInventory()
	{
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		
		// With bNewService set to true, the request goes to gateway.php with action
		// getPrivateInventoryEx.
		bool bNewService = true;
		if (bNewService)
		{
			parameters.Add("action", "ItemService.getPrivateInventoryEx");
            DServerConnection.instance.Post<InventoryVO>("gateway.php", parameters, GetPrivateInventoryCompleted);
		}
		else
		{
			parameters.Add("action", "ItemService.getPrivateInventory");
			if (ITEM_SERVICE_POST)
			{
				DServerConnection.instance.Post<InventoryVO>("api/item/getprivateinventory.php", parameters, GetPrivateInventoryCompleted);
			}
			else
			{
				DServerConnection.instance.Post<InventoryVO>("gateway.php", parameters, GetPrivateInventoryCompleted);
			}
		}
	}

	void GetPrivateInventoryCompleted(InventoryVO vo)
	{
		if (vo.success)
		{
			bEnteredGlobalInventoryRecently = false;
			SendNotification("get_private_inventory_reply", vo);
		}
	}

	public void GetGlobalInventory()
	{
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		
		// With bNewService set to true, the global view is fetched with PackService.getCardVault
		// through gateway.php.
		bool bNewService = true;
		if (bNewService)
		{
		    parameters.Add("action", "PackService.getCardVault");
	        DServerConnection.instance.Post<InventoryVO>("gateway.php", parameters, GetGlobalInventoryCompleted);
		}
		else
		{
			parameters.Add("action", "PackService.getGlobalPack");
			if (ITEM_SERVICE_POST)
			{
				DServerConnection.instance.Post<InventoryVO>("api/pack/getglobalpack.php", parameters, GetGlobalInventoryCompleted);
			}
			else
			{
				DServerConnection.instance.Post<InventoryVO>("gateway.php", parameters, GetGlobalInventoryCompleted);
			}
		}
	}

	void GetGlobalInventoryCompleted(InventoryVO vo)
	{
		if (vo.success)
		{
			bEnteredGlobalInventoryRecently = true;
			SendNotification("get_global_inventory_reply", vo);
		}
	}

	public void CollectGlobalInventoryItem(int type, int id, int num, int level = 0)
	{
		
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		
		// The item is recorded before the request so that the reply handler can credit it without
		// the server echoing it back.
		SetCrtCollectedItemInInventory(type, id, num);
		
		bool bNewService = true;
		if (bNewService)
		{
			// The content string is "type_id:level:num". For example, type 2, id 301, level 5 and
			// num 1 give "2_301:5:1".
			string content = type + "_" + id + ":" + level + ":" + num;
		    parameters.Add("action", "PackService.collectCardtoDeck");
		    parameters.Add("content", content);
	        DServerConnection.instance.Post<ItemCollectedResponseVO>("gateway.php", parameters, CollectGlobalInventoryItemCompleted);
		}
		else
		{
		    parameters.Add("action", "PackService.moveToPrivate");
		if (type == 2)
		{
			parameters.Add("type", "card");
			parameters.Add("level", level.ToString());
		}
		else
		{
			parameters.Add("type", "item");
		}
		
		parameters.Add("id", id.ToString());
		parameters.Add("count", num.ToString());
		
			if (ITEM_SERVICE_POST)
			{
				DServerConnection.instance.Post<BaseVO>("api/pack/movetoprivate.php", parameters, CollectGlobalInventoryItemCompleted);
			}
			else
			{
				DServerConnection.instance.Post<BaseVO>("gateway.php", parameters, CollectGlobalInventoryItemCompleted);
			}
		}
	}

	public void SellGlobalInventoryItem(int type, int id, int num, int level = 0)
	{
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		
		// Selling records the item and uses the same content format and reply handler as
		// collecting a single item.
		SetCrtCollectedItemInInventory(type, id, num);

		string content = type + "_" + id + ":" + level + ":" + num;
	    parameters.Add("action", "PackService.sellCardtoDeck");
	    parameters.Add("content", content);
        DServerConnection.instance.Post<ItemCollectedResponseVO>("api/pack/sellcardtodeck.php", parameters, CollectGlobalInventoryItemCompleted);
	}

	void SetCrtCollectedItemInInventory(int type, int id, int num)
	{
		if (CrtCollectedItemInInventory == null)
		{
			CrtCollectedItemInInventory = new RewardBaseVO();
		}
		CrtCollectedItemInInventory.type = type;
		CrtCollectedItemInInventory.subtype = id;
		CrtCollectedItemInInventory.count = num;
	}

	void CollectGlobalInventoryItemCompleted(BaseVO vo)
	{
		if (vo.success)
		{
			// Only type 1 entries reach mItemList through AddPrivateInventoryItems, so collecting
			// a card (type 2) leaves the item cache unchanged. The notification carries the
			// collected count as a string.
			if (CrtCollectedItemInInventory != null)
			{
				var items = new List<RewardBaseVO>() {
					CrtCollectedItemInInventory
				};
				AddPrivateInventoryItems(items.ToArray());
			}
			SendNotification("collect_global_inventory_single_item_complete", vo, CrtCollectedItemInInventory.count.ToString());
		}
	}

	public void CollectAllGlobalInventoryItems()
	{
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		
	    // Unlike the single-item and page versions, this request sends no content parameter.
	    parameters.Add("action", "PackService.collectCardtoDeck");
        DServerConnection.instance.Post<ItemCollectedResponseVO>("gateway.php", parameters, CollectAllGlobalInventoryItemsCompleted);
	}

	void CollectAllGlobalInventoryItemsCompleted(ItemCollectedResponseVO vo)
	{
		if (vo.success)
		{
			// vo.added is read without a null check, unlike the page handler below.
			AddPrivateInventoryItems(vo.added.ToArray());
			SendNotification("collect_global_inventory_all_items_complete", vo);
		}
	}
	
	public void CollectGlobalInventoryPage(string pageContent)
	{
		
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		
	    parameters.Add("action", "PackService.collectCardtoDeck");
	    parameters.Add("content", pageContent);
        DServerConnection.instance.Post<ItemCollectedResponseVO>("gateway.php", parameters, CollectGlobalInventoryPageCompleted);
	}
	
	void CollectGlobalInventoryPageCompleted(ItemCollectedResponseVO vo)
	{
		if (vo.success)
		{
			if (vo.added != null)
			{
				AddPrivateInventoryItems(vo.added.ToArray());
			}
			SendNotification("collect_glbal_inventory_page_complete", vo);
		}
	}

	/// <summary>
	/// Replaces the cache with list and repairs each entry. It then re-links the stored exchange
	/// and guild entries so their item references point at the new objects. The boss token update
	/// and the notification run even when list is null.
	/// </summary>
	public void UpdateItemList(ItemVO[] list)
	{
		if (list != null)
		{
			mItemList = list;
			for (int i=0; i<list.Length; i++)
			{
				list[i].FixData();
			}

			if (this.itemsVO != null)
			{
				UpdateExchangeItems(this.itemsVO.exchangeItems, 1);
				UpdateExchangeItems(this.itemsVO.guildItems, 2);
			}
		}
		UpdateBossToken();
		ApplicationFacade.Instance.SendNotification("item_list_updated");
	}

	/// <summary>
	/// Merges changes by itemId: a matching entry is replaced and an unknown id is appended. For
	/// example, a cache with ids 1 and 2 plus changes for 2 and 3 becomes 1, 2 (replaced) and 3.
	/// mItemList must already be loaded, because Array.FindIndex throws on a null array.
	/// </summary>
	public void UpdateItemChangedList(ItemVO[] list)
	{
		if (list != null)
		{
			List<ItemVO> added = null;
			
			int index;
			for (int i = 0; i < list.Length; i++)
			{
				list[i].FixData();
				index = System.Array.FindIndex(mItemList, item => item.itemId == list[i].itemId);
				if (index < 0)
				{
					added = added ?? new List<ItemVO>();
					added.Add(list[i]);
				}
				else
				{
					mItemList[index] = list[i];
				}
			}
			
			if (added != null && added.Count > 0)
			{
				ItemVO[] result = new ItemVO[mItemList.Length + added.Count];
				for (int i = 0; i < mItemList.Length; i++)
					result[i] = mItemList[i];
				for (int i = 0; i < added.Count; i++)
					result[mItemList.Length + i] = added[i];
				mItemList = result;
			}
		}
		UpdateBossToken();
		ApplicationFacade.Instance.SendNotification("item_list_updated");
	}

	/// <summary>
	/// Tags each entry with shopIndex and resolves its reward in this order: extra, then card, then
	/// equip. Only the first non-null one is used. An extra reward is linked to the cached item
	/// whose id equals its subtype, or to null if that item is not owned.
	/// </summary>
	public void UpdateExchangeItems(ExchangeItemVO[] exItems, int shopIndex)
	{
		if (exItems != null && exItems.Length > 0)
		{
			for (int i=0; i<exItems.Length; i++)
			{
				var vo = exItems[i];
				vo.shopIndex = shopIndex;
				vo.FixData();

				if (vo.reward.extra != null)
				{
					vo.item = FindItem(vo.reward.extra.subtype);
				}
				else if (vo.reward.card != null)
				{
					vo.card = vo.reward.card;
				}
				else if (vo.reward.equip != null)
				{
					vo.equip = vo.reward.equip;
					vo.equip.fixData();
					vo.equip.fixData();
				}
			}
		}
	}

	/// <summary>
	/// Keeps the whole reply in itemsVO for later re-linking by the array overload and
	/// GetSlotMachineItem. Shop indices are 0 for items, 1 for exchange, 2 for guild, 4 for the
	/// slot machine and 5 for the duel shop.
	/// </summary>
	public void UpdateItemList(ItemsVO vo)
	{
		if (vo != null)
		{
			this.itemsVO = vo;
			vo.FixData();
			mItemList = vo.GetAllItemList();
			for (int i = 0; i < vo.items.Length; i++)
			{
				vo.items[i].shopIndex = 0;
				vo.items[i].FixData();
			}

			UpdateExchangeItems(vo.exchangeItems, 1);
			UpdateExchangeItems(vo.guildItems, 2);
            UpdateExchangeItems(vo.slotMachineItems, 4);
			UpdateExchangeItems(vo.duelShop, 5);

			UpdateBossToken();
		}
		ApplicationFacade.Instance.SendNotification("item_list_updated");
	}

	/// <summary>
	/// Only rewards of type 1 are kept. With no cache yet, the list is built from them directly.
	/// </summary>
	private void AddPrivateInventoryItems(RewardBaseVO[] vo)
	{
		if (vo != null)
		{
			List<RewardBaseVO> items = new List<RewardBaseVO>();
			for (int i = 0; i < vo.Length; i++)
			{
				if (vo[i].type == 1)
				{
					items.Add(vo[i]);
				}
			}
			
			if (mItemList == null)
			{
				mItemList = new ItemVO[items.Count];
				for (int i = 0; i < mItemList.Length; i++)
				{
					items[i].fixData();
					ItemVO newItem = new ItemVO();
					newItem.itemId = items[i].subtype;
					newItem.itemCount = items[i].count;
					mItemList[i] = newItem;
				}
			}
			else
			{
				// Matched rewards add to the existing count and are set to null so that only new
				// ids are appended. For example, a cache holding id 7 with count 3 plus rewards
				// (7, 2) and (9, 1) ends with id 7 at 5 and a new entry for id 9 at 1. Two rewards
				// with the same new id become two separate entries.
				int removeCount = 0;
				for (int iNew = 0; iNew < items.Count; iNew++)
				{
					RewardBaseVO newItem = items[iNew];
					for (int iCurrent = 0; iCurrent < mItemList.Length; iCurrent++)
					{
						if (newItem.subtype == mItemList[iCurrent].itemId)
						{
							newItem.fixData();
							mItemList[iCurrent].itemCount += newItem.count;
							items[iNew] = null;
							removeCount++;
							break;
						}
					}
				}
				
				int size = items.Count - removeCount;
				if (size > 0)
				{
					var tempList = new List<ItemVO>(mItemList);
					for (int i = 0; i < items.Count; i++)
					{
						if (items[i] != null)
						{
							ItemVO newItem = new ItemVO();
							RewardBaseVO newCard = items[i];
							newCard.fixData();
							newItem.itemId = newCard.subtype;
							newItem.itemCount = newCard.count;
							
							tempList.Add(newItem);
						}
					}
					mItemList = tempList.ToArray();
				}
			}
		}
	}
	
	/// <summary>
	/// Returns the first entry with that itemId, or null when nothing is loaded or the id is
	/// absent.
	/// </summary>
	public ItemVO FindItem(int id)
	{
		if (mItemList != null)
		{
			for (int i=0; i<mItemList.Length; i++)
			{
				if (id == mItemList[i].itemId)
				{
					return mItemList[i];
				}
			}
		}
		return null;
	}
	
	public int GetItemCount(int id)
	{
		ItemVO item = FindItem(id);
		return item == null ? 0 : item.itemCount;
	}

	/// <summary>
	/// Re-links the slot machine entries to the current item cache before returning them. itemsVO
	/// must already be set by a shop or manifest reply.
	/// </summary>
	public ExchangeItemVO[] GetSlotMachineItem()
	{
		//Update server data to client
		UpdateExchangeItems(this.itemsVO.slotMachineItems, 4);
		return this.itemsVO.slotMachineItems;
	}
	
	/// <summary>
	/// Write-only. Assigning a reply copies each listed count onto the matching cached item. Ids
	/// not in mItemList are ignored rather than added.
	/// </summary>
	protected UserItemsVO UserItems
	{
		set
		{
			if (value != null && value.userItems != null)
			{
				List<UserItem> list = value.userItems;
				for (int i = 0; i < list.Count; i++)
				{
					ItemVO item = FindItem(list[i].itemId);
					if (item != null)
					{
						item.itemCount = list[i].itemCount;
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Unlock a new page of private inventory
	/// </summary>
	public void UnlockNewPage()
	{
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		parameters.Add("action", "ItemService.unLockInventorySlots");
		DServerConnection.instance.Post<BaseVO>("gateway.php", parameters, UnlockNewPageCompleted);
	}

	public void UnlockNewPageCompleted(BaseVO vo)
	{
		if (vo.success)
		{
			SendNotification("inventory_unlock_new_page_completed", vo);
		}
	}
	
	public static bool isSpecialItem(SpecialItemType t)
	{
		// Both bounds are exclusive, so IDENTIFY_SOUL and ENHANCE_STONE themselves are not
		// special. Only enum values declared strictly between them qualify.
		if (t>SpecialItemType.IDENTIFY_SOUL&&t<SpecialItemType.ENHANCE_STONE)
		{
			return true;
		}
		return false;
	}

    public void fuseItem(int itemId, int count)
    {
        Dictionary<string, string> parameters = new Dictionary<string, string>();
        parameters.Add("action", "ItemService.fuseStone");
        parameters.Add("id", itemId.ToString());
        parameters.Add("count", count.ToString());
        DServerConnection.instance.Post<BaseVO>("api/item/fuseitem.php", parameters, OnFuseItem);
    }

    /// <summary>
    /// Sends the notification whether or not vo.success is true, so listeners must check it.
    /// </summary>
    void OnFuseItem(BaseVO vo)
    {
        SendNotification("fuse_stone_complete", vo);
    }

	/// <summary>
	/// Returns null when the proxy is not registered or the config does not contain the id. The
	/// config must be loaded first, for example through ChecekItemConfig.
	/// </summary>
	public static int? GetItemPrice(int itemId)
	{
		var itemProxy = ApplicationFacade.Instance.RetrieveProxy(ItemProxy.NAME) as ItemProxy;
		if (itemProxy == null) return null;
		var itemConfig = itemProxy.GetItemConfig(itemId);
		if (itemConfig == null) return null;
		return itemConfig.price;
	}

	/// <summary>
	/// An item not in the cache counts as 0. When the count is short and needShowBuyItemView is
	/// true, the buy dialog is requested. The callback runs synchronously with the same result that
	/// is returned.
	/// </summary>
	public static bool IsItemEnough(int itemId, int needCount, bool needShowBuyItemView = false, System.Action<bool> callback = null)
	{
		var isEnough = false;
		var itemProxy = ApplicationFacade.Instance.RetrieveProxy(ItemProxy.NAME) as ItemProxy;
		isEnough = itemProxy.GetItemCount(itemId) >= needCount;
		if (needShowBuyItemView && !isEnough)
		{
			var buyItemVO = new BuyMultiItemMessageVO(itemId);
			ApplicationFacade.Instance.SendNotification("show_buy_multi_item", buyItemVO);
		}
		if (callback != null) callback(isEnough);
		return isEnough;
	}
}
