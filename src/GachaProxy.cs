using System.Collections.Generic;
using PureMVC.Patterns;

/// <summary>
/// the gachas: the gacha list, the target gacha, the box gacha, and the VIP retry state of the last single draw.
/// </summary>
public class GachaProxy : Proxy
{
	public new const string NAME = "GachaProxy";

	/** the last draw was a single card */
	public bool isSingleGacha;
	/** the last single draw can be redrawn (VIP), and how many times */
	public bool gachaCanRetry;
	public int gachaRetryCount;
	/** the card id of the last single draw */
	public int lastGachaId;
	/** the gacha module shows its list from the start again */
	public bool resetPosition;

	public GachaProxy() : base(NAME)
	{
	}

	/** loads the gachas (gachaId: the one to show) and opens the gacha module with them */
	public void GetGacha(string gachaId)
	{
		Dictionary<string, string> dic = new Dictionary<string, string>();
		dic["action"] = "GachaService.getGachas";
		if (!string.IsNullOrEmpty(gachaId))
		{
			dic["gachaId"] = gachaId;
		}
		DServerConnection.instance.Post<GachaListVO>("gateway.php", dic, delegate(GachaListVO vo)
		{
			if (vo.success)
			{
				SendNotification("module_gacha", vo);
			}
		});
	}

	/** loads the target gacha of a gacha, shown by TargetGachaMediator */
	public void GetTargetGacha(GachaItemVO item)
	{
		Dictionary<string, string> dic = new Dictionary<string, string>();
		dic["action"] = "GachaService.getTargetGacha";
		dic["gachaId"] = item.gachaId;
		dic["isVip"] = item.isInVipGacha.ToString();
		DServerConnection.instance.Post<TargetGachaVO>("gateway.php", dic, delegate(TargetGachaVO vo)
		{
			if (vo.success)
			{
				SendNotification("moudle_target_gacha_ret", vo);
			}
		});
	}

	/** refills a box gacha, then shows it again */
	public void ResetGacha(string gachaId)
	{
		Dictionary<string, string> dic = new Dictionary<string, string>();
		dic["action"] = "GachaService.resetBoxGacha";
		dic["gachaId"] = gachaId;
		DServerConnection.instance.Post<BoxGachaVO>("gateway.php", dic, delegate(BoxGachaVO vo)
		{
			if (vo.success)
			{
				BoxGachaRewardVO reward = new BoxGachaRewardVO();
				reward.finalDeck = vo.finalDeck ?? new DeckItemVO[0];
				reward.gachaItem = vo.gachaItem;
				SendNotification(Notifications.SHOW_BOXGACHA_DIALOG, reward);
			}
		});
	}

	/** draws from a gacha (its target card raised): the summary shows the draw, a single card's reveal plays over it */
	public void DoGacha(GachaItemVO item)
	{
		Dictionary<string, string> dic = new Dictionary<string, string>();
		dic["action"] = "GachaService.doGacha";
		dic["UDID"] = ApplicationVO.UDID;
		dic["gachaId"] = item.gachaId;
		if (item.targetCardVO != null)
		{
			dic["targetId"] = item.targetCardVO.id.ToString();
		}
		DServerConnection.instance.Post<GachaResultVO>("api/gacha/dogacha.php", dic, delegate(GachaResultVO vo)
		{
			if (!vo.success)
			{
				return;
			}
			DeckItemVO[] cards = vo.drop != null ? vo.drop.cardList : null;
			isSingleGacha = cards != null && cards.Length == 1;
			gachaCanRetry = vo.retryInfo != null ? vo.retryInfo.gachaCanRetry : vo.gachaCanRetry;
			gachaRetryCount = vo.retryInfo != null ? vo.retryInfo.gachaRetryCount : vo.gachaRetryCount;
			SendNotification("module_gacha_summary", vo);
			if (isSingleGacha)
			{
				lastGachaId = cards[0].id;
				SendNotification(Notifications.MODULE_GACHA_ANI, lastGachaId.ToString());
			}
		});
	}

	/** the recent summons (GachaRecentView), as the VIP summon's history */
	public void GetSummonHistory()
	{
		Dictionary<string, string> dic = new Dictionary<string, string>();
		dic["action"] = "GachaService.summonHistory";
		DServerConnection.instance.Post<GachaEventsVO>("api/gacha/summonhistory.php", dic, delegate(GachaEventsVO vo)
		{
			if (vo.success)
			{
				SendNotification("gacha_summon_history_reply", vo);
			}
		});
	}

	/** redraws the last single card as a VIP; the answer goes to the gacha summary alone (VIPProxy's reply is the VIP summon's) */
	public void VipGachaRetry(DeckItemVO card)
	{
		Dictionary<string, string> dic = new Dictionary<string, string>();
		dic["action"] = "GachaService.doVipGachaRetry";
		dic["UDID"] = ApplicationVO.UDID;
		dic["cardId"] = card.id.ToString();
		dic["targetId"] = string.Empty;
		DServerConnection.instance.Post<GachaResultVO>("api/gacha/dogacha.php", dic, delegate(GachaResultVO vo)
		{
			if (vo.success)
			{
				SendNotification("gacha_vip_retry_reply", vo);
			}
		});
	}

	/** draws one card from a box gacha and shows it in the gacha summary */
	public void DoBoxGacha(string gachaId)
	{
		Dictionary<string, string> dic = new Dictionary<string, string>();
		dic["action"] = "GachaService.doBoxGacha";
		dic["gachaId"] = gachaId;
		DServerConnection.instance.Post<GachaResultVO>("gateway.php", dic, delegate(GachaResultVO vo)
		{
			if (!vo.success)
			{
				return;
			}
			isSingleGacha = true;
			gachaCanRetry = vo.retryInfo != null ? vo.retryInfo.gachaCanRetry : vo.gachaCanRetry;
			gachaRetryCount = vo.retryInfo != null ? vo.retryInfo.gachaRetryCount : vo.gachaRetryCount;
			if (vo.drop != null && vo.drop.cardList != null && vo.drop.cardList.Length > 0)
			{
				lastGachaId = vo.drop.cardList[0].id;
			}
			SendNotification("module_gacha_summary", vo);
		});
	}
}

/**
 * The answer to GachaService.getGachas: the gachas the gacha module lists.
 */
public class GachaListVO : BaseVO
{
	public GachaItemVO[] gachas;
}

/**
 * The answer to GachaService.resetBoxGacha: the box's cards and its state, shown as a BoxGachaRewardVO.
 */
public class BoxGachaVO : BaseVO
{
	public DeckItemVO[] finalDeck;
	public GachaItemVO gachaItem;
}
