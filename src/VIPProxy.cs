/*
 * A PureMVC proxy registered under NAME that sends the VIP requests: packs, gifts, intros, gacha
 * entry, summon, retry, history, exchange, buying and claiming. Each public request posts an
 * "action" argument through DServerConnection.instance.Post and names a private handler. That
 * handler sends a notification only when the reply's success is true, so failed replies produce
 * nothing for listeners. When bFakeData is true, several requests build a reply locally and pass
 * it straight to the same handler. The summon needs SetSummonId first, and the cost fields are
 * read when the summon reply is handled.
 */
using System.Collections;
using System.Collections.Generic;

using PureMVC.Patterns;

public class VIPProxy : Proxy
{
	/// <summary>
	/// Passed to the base constructor, so the facade finds this proxy under this key.
	/// </summary>
	public const string NAME = "VIPProxy";
	bool bFakeData;
	/// <summary>
	/// costCurrentPayType and costAmountInt are set from outside and are read only in
	/// OnVipSummonCompleted, for event logging.
	/// </summary>
	public string costCurrentPayType;
	public int costAmountInt;
	/// <summary>
	/// Stored by SetSummonId and sent by VipSummon.
	/// </summary>
	private string gachaId;
	private string targetId;

	public VIPProxy() : base(NAME) { }

	#region VIPPack
	public void GetVIPPacksList()
	{
		if (bFakeData)
		{
			//attention! fake data 
			VIPPacksVO reply = new VIPPacksVO();
			reply.success = true;
			reply.items = new ItemVO[3];
			for (int i = 0; i < 3; i++)
			{
				reply.items[i] = new ItemVO();
				reply.items[i].itemId = i + 1;
				reply.items[i].itemDesc = "fake description for VIP pack " + i;
				reply.items[i].itemName = "fake name for VIP pack " + i;
				// The int is joined to the string, so packs 0 to 2 get normalCost "0:1000",
				// "0:2000" and "0:3000".
				reply.items[i].normalCost = 0 + ":" + (i + 1) * 1000;
			}
			OnGetVIPPacksCompleted(reply);
		}
		else
		{
			Dictionary<string, string> args = new Dictionary<string, string>();
			args.Add("action", "GameService.getVIPPacks");
			// The typed callback receives the deserialized VIPPacksVO.
			DServerConnection.instance.Post<VIPPacksVO>("gateway.php", args, new CompleteCallBack<VIPPacksVO>(OnGetVIPPacksCompleted));

		}
	}

	void OnGetVIPPacksCompleted(VIPPacksVO packs)
	{
		if (packs.success)
		{
			SendNotification("notification_get_vip_packs_reply", packs);
		}
	}
	#endregion

	#region VIPGifts
	public void GetVIPGiftsList()
	{
		if (bFakeData)
		{
			//attention! fake data 
			VIPGiftPacksVO reply = new VIPGiftPacksVO();


			//monthlyGift
			{
				reply.MonthlyPacks = new VIPGiftPacksData();
				// The fake monthly pack has 360000 seconds left, one claimed pack and one card
				// looked up through the gds_proxy.
				reply.MonthlyPacks.LeftTimeInSecs = 360 * 1000;

				reply.MonthlyPacks.Packs = new VIPGiftPackData[1];
				reply.MonthlyPacks.Packs[0] = new VIPGiftPackData();
				reply.MonthlyPacks.Packs[0].bClaimed = true;
				reply.MonthlyPacks.Packs[0].Items = new QuestRewardNewVO[1];
				reply.MonthlyPacks.Packs[0].Items[0] = new QuestRewardNewVO();
				GDSProxy gds = ApplicationFacade.Instance.RetrieveProxy("gds_proxy") as GDSProxy;
				reply.MonthlyPacks.Packs[0].Items[0].card = gds.gds_GetDeckItemVO(39);
			}

			int iNumWeekPacks = 2;
			//weeklyGift
			{
				reply.WeeklyPacks = new VIPGiftPacksData();
				reply.WeeklyPacks.LeftTimeInSecs = 100 * 1000;

				reply.WeeklyPacks.Packs = new VIPGiftPackData[iNumWeekPacks];
				// In the fake weekly packs, each pack holds four items. Even k gets a card looked
				// up by (k + 1) * (i + 1). Odd k gets an extra item with count k + 1 and subtype
				// (k + 1) + (i + 1). Example: i = 1, k = 2 looks up card 6, and i = 1, k = 3 gives
				// count 4 and subtype 6.
				for (int i = 0; i < iNumWeekPacks; i++)
				{
					reply.WeeklyPacks.Packs[i] = new VIPGiftPackData();

					VIPGiftPackData pack = reply.WeeklyPacks.Packs[i];
					pack.LV = i;
					pack.bClaimed = (i < 3);
					pack.Items = new QuestRewardNewVO[4];
					for (int k = 0; k < 4; k++)
					{
						pack.Items[k] = new QuestRewardNewVO();
						if (k % 2 == 0)
						{
							GDSProxy gds = ApplicationFacade.Instance.RetrieveProxy("gds_proxy") as GDSProxy;
							pack.Items[k].card = gds.gds_GetDeckItemVO((k + 1) * (i + 1));
							pack.Items[k].count = 1;
						}
						else
						{
							pack.Items[k].extra = new RewardItemVO();
							pack.Items[k].extra.count = (k + 1);
							pack.Items[k].count = (k + 1);
							pack.Items[k].extra.type = 1;
							pack.Items[k].extra.subtype = (k + 1) + (i + 1);
						}
					}
				}
			}
			reply.success = true;
			OnGetVIPGiftsCompleted(reply);
		}
		else
		{
			Dictionary<string, string> args = new Dictionary<string, string>();
			args.Add("action", "GameService.vipGiftInfo");
			DServerConnection.instance.Post<VIPGiftPacksVO>("gateway.php", args, new CompleteCallBack<VIPGiftPacksVO>(OnGetVIPGiftsCompleted));
		}
	}

	void OnGetVIPGiftsCompleted(VIPGiftPacksVO gifts)
	{
		if (gifts.success)
		{
			SendNotification("notification_get_vip_gifts_reply", gifts);
		}
	}
	#endregion

	#region VIPIntro
	public void GetVIPIntrosList()
	{
		if (bFakeData)
		{
			string[] strIntros = new string[10];
			for (int i = 0; i < strIntros.Length; i++)
			{
				if (i < 5)
				{
					strIntros[i] = string.Empty;
				}
				else
				{
					strIntros[i] = "item_" + (10000 + i);
				}
			}

			// The fake intro reply carries only the success flag.
			VIPIntroVO reply = new VIPIntroVO();
			reply.success = true;
			OnGetVIPIntrosListCompleted(reply);
		}
		else
		{
			Dictionary<string, string> dictReq = new Dictionary<string, string>();
			dictReq.Add("action", "GameService.vipIntroInfo");
			DServerConnection.instance.Post<VIPIntroVO>("gateway.php", dictReq, new CompleteCallBack<VIPIntroVO>(OnGetVIPIntrosListCompleted));
		}
	}

	void OnGetVIPIntrosListCompleted(VIPIntroVO intros)
	{
		if (intros.success)
		{
			SendNotification("notification_get_vip_intros_reply", intros);
		}
	}
	#endregion

	#region VIPGacha
	public void GetVIPGachaList()
	{
		Dictionary<string, string> args = new Dictionary<string, string>();
		args.Add("action", "GachaService.enterVipSummon");
		// The gacha calls post to their own "api/gacha" scripts instead of gateway.php, but still
		// send the action name.
		DServerConnection.instance.Post<VIPGachaVO>("api/gacha/entervipsummon.php", args, new CompleteCallBack<VIPGachaVO>(OnGetVIPGachaListCompleted));
	}

	void OnGetVIPGachaListCompleted(VIPGachaVO gacha)
	{
		if (gacha.success)
		{
			SendNotification("notification_get_vip_gacha_reply", gacha);
		}
	}

	/// <summary>
	/// VipSummon sends whatever values were stored last, so call this before each summon.
	/// </summary>
	public void SetSummonId(string gachaId, string targetId)
	{
		this.gachaId = gachaId;
		this.targetId = targetId;
	}

	public void VipSummon()
	{
		Dictionary<string, string> args = new Dictionary<string, string>();
		args.Add("action", "GachaService.doVipSummon");
		args.Add("gachaId", gachaId);
		args.Add("targetId", targetId);
		args.Add("ignoreRetry", "true");
		DServerConnection.instance.Post<VIPGachaResultVO>("api/gacha/dovipsummon.php", args, new CompleteCallBack<VIPGachaResultVO>(OnVipSummonCompleted));
	}

	void OnVipSummonCompleted(VIPGachaResultVO vo)
	{
		if (vo.success)
		{
			SendNotification("notification_vip_summon_reply", vo);
			// The notification goes out first. PureMVC delivers it synchronously, so a handler
			// that changes costCurrentPayType or costAmountInt changes what gets logged here. The
			// event is logged only for the "item:105" pay type, with costAmountInt as its value.
			if (costCurrentPayType == "item:105")
			{
				Hashtable data = new Hashtable();
				data["uid"] = PlayerInfoProxy.Instance().data.uid;
				data["VIPLevel"] = PlayerInfoProxy.Instance().data.VIPLV;
				FBEventLogger.logEvent("VIP_token_use", costAmountInt, data);
			}
		}
	}

	/// <summary>
	/// The retry posts to the dogacha script with the device UDID and the card id, and the reply is
	/// read as a GachaResultVO.
	/// </summary>
	public void VipGachaRetry(DeckItemVO card, string targetId)
	{
		Dictionary<string, string> args = new Dictionary<string, string>();
		args.Add("action", "GachaService.doVipGachaRetry");
		args.Add("UDID", ApplicationVO.UDID);
		args.Add("cardId", card.id.ToString());
		args.Add("targetId", targetId);
		DServerConnection.instance.Post<GachaResultVO>("api/gacha/dogacha.php", args, new CompleteCallBack<GachaResultVO>(OnVipGachaRetryComplteHandler));
	}

	void OnVipGachaRetryComplteHandler(GachaResultVO vo)
	{
		if (vo.success)
		{
			SendNotification("notification_vip_gacha_retry_reply", vo);
		}
	}

	public void VipSummonHistory()
	{
		Dictionary<string, string> args = new Dictionary<string, string>();
		args.Add("action", "GachaService.vipSummonHistory");
		DServerConnection.instance.Post<VipGachaEventsVO>("api/gacha/vipsummonhistory.php", args, new CompleteCallBack<VipGachaEventsVO>(OnVipSummonHistoryCompleted));
	}

	void OnVipSummonHistoryCompleted(VipGachaEventsVO vo)
	{
		if (vo.success)
		{
			SendNotification("notification_vip_summon_history_reply", vo);
		}
	}

	public void VipExchange(int ExchangeIndex)
	{
		Dictionary<string, string> args = new Dictionary<string, string>();
		args.Add("action", "GachaService.vipExchange");
		// The index is sent as the exchangeId string.
		args.Add("exchangeId", ExchangeIndex.ToString());
		DServerConnection.instance.Post<BaseVO>("api/gacha/vipexchange.php", args, new CompleteCallBack<BaseVO>(OnVipExchangeCompleted));
	}

	void OnVipExchangeCompleted(BaseVO vo)
	{
		if (vo.success)
		{
			// This success notification carries no body.
			SendNotification("notification_vip_exchange_reply");
		}
	}
	#endregion

	#region buyVIP
	public void BuyVIPPack(int packId)
	{
		if (bFakeData)
		{
			BaseVO reply = new BaseVO();
			reply.success = true;
			OnBuyVIPPackCompleted(reply);
		}
		else
		{
			Dictionary<string, string> args = new Dictionary<string, string>();
			args.Add("action", "GameService.vipBuyVip");
			args.Add("itemId", packId.ToString());
			// The server reply is read as ItemsVO. The handler takes a BaseVO parameter, so it
			// accepts this reply as well as the bare fake BaseVO above.
			DServerConnection.instance.Post<ItemsVO>("gateway.php", args, new CompleteCallBack<ItemsVO>(OnBuyVIPPackCompleted));
		}
	}

	void OnBuyVIPPackCompleted(BaseVO vo)
	{
		if (vo.success)
		{
			SendNotification("notification_buy_vip_pack_reply", vo);
		}
	}
	#endregion

	#region claimGifts
	public void ClaimVIPWeeklyGifts()
	{
		Dictionary<string, string> args = new Dictionary<string, string>();
		args.Add("action", "GameService.vipDrawWeeklyGift");
		DServerConnection.instance.Post<BaseVO>("gateway.php", args, new CompleteCallBack<BaseVO>(OnClaimVIPWeeklyGiftsCompleted));
	}

	void OnClaimVIPWeeklyGiftsCompleted(BaseVO vo)
	{
		if (vo.success)
		{
			SendNotification("notification_claim_weekly_gift_reply");
		}
	}

	public void ClaimVIPMonthlyGift()
	{
		if (bFakeData)
		{
			VIPGiftPacksVO reply = new VIPGiftPacksVO();

			//monthlyGift
			{
				reply.MonthlyPacks = new VIPGiftPacksData();
				// The fake claim reply sets 20 seconds left and one claimed pack holding a single
				// card.
				reply.MonthlyPacks.LeftTimeInSecs = 20;

				reply.MonthlyPacks.Packs = new VIPGiftPackData[1];
				reply.MonthlyPacks.Packs[0] = new VIPGiftPackData();
				reply.MonthlyPacks.Packs[0].bClaimed = true;
				reply.MonthlyPacks.Packs[0].Items = new QuestRewardNewVO[1];
				reply.MonthlyPacks.Packs[0].Items[0] = new QuestRewardNewVO();
				GDSProxy gds = ApplicationFacade.Instance.RetrieveProxy("gds_proxy") as GDSProxy;
				reply.MonthlyPacks.Packs[0].Items[0].card = gds.gds_GetDeckItemVO(39);
			}
			reply.success = true;
			OnClaimVIPMonthlyGiftsCompleted(reply);
		}
		else
		{
			Dictionary<string, string> args = new Dictionary<string, string>();
			args.Add("action", "GameService.vipDrawMonthlyGift");
			DServerConnection.instance.Post<VIPGiftPacksVO>("gateway.php", args, new CompleteCallBack<VIPGiftPacksVO>(OnClaimVIPMonthlyGiftsCompleted));
		}
	}

	void OnClaimVIPMonthlyGiftsCompleted(VIPGiftPacksVO vo)
	{
		if (vo.success)
		{
			SendNotification("notification_claim_monthly_gift_reply", vo);
		}
	}
	#endregion

	#region noAdsForever
	/// <summary>
	/// Sends the same vipBuyVip action as BuyVIPPack, but its success notification carries no body.
	/// </summary>
	public void OnUseVIPItem(int itemId)
	{
		Dictionary<string, string> args = new Dictionary<string, string>();
		args.Add("action", "GameService.vipBuyVip");
		args.Add("itemId", itemId.ToString());
		DServerConnection.instance.Post<BaseVO>("gateway.php", args, new CompleteCallBack<BaseVO>(OnUseVIPItemCompleted));
	}

	public void OnUseVIPItemCompleted(BaseVO vo)
	{
		if (vo.success)
		{
			SendNotification("notification_use_vip_item_reply");
		}
	}

	#endregion
}
