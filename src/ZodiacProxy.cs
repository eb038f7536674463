using System.Collections.Generic;
using PureMVC.Patterns;

/// <summary>
/// the zodiacs: their stars (seals), the versus screen of a seal and its battle.
/// </summary>
public class ZodiacProxy : Proxy
{
	public new const string NAME = "ZodiacProxy";

	private const string URL = "gateway.php";

	/** the seal being fought */
	private ZodiacSealVO curSeal;

	public ZodiacProxy() : base(NAME)
	{
	}

	/** loads the zodiacs and opens the zodiac module */
	public void RequestZodiacs()
	{
		Dictionary<string, string> dic = new Dictionary<string, string>();
		dic["action"] = "ZodiacService.getZodiacs";
		DServerConnection.instance.Post<ZodiacsVO>(URL, dic, delegate(ZodiacsVO vo)
		{
			if (vo.success)
			{
				SendNotification("module_zodiac", vo);
			}
		});
	}

	/** loads one star (seal) of a zodiac and opens it */
	public void RequestZodiacSeal(string zodiacId, string starId)
	{
		Dictionary<string, string> dic = new Dictionary<string, string>();
		dic["action"] = "ZodiacService.getSeal";
		dic["zodiac"] = zodiacId;
		dic["star"] = starId;
		DServerConnection.instance.Post<ZodiacSealVO>(URL, dic, delegate(ZodiacSealVO vo)
		{
			if (vo.success)
			{
				SendNotification("module_zodiac_seal", vo);
			}
		});
	}

	/** the versus screen of a seal; args: [0] the ZodiacSealVO */
	public void GetVSInfo(object[] args)
	{
		curSeal = args[0] as ZodiacSealVO;
		VersusAnimMediator.RequestAction = GetVSInfo;
		VersusAnimMediator.args = args;
		Dictionary<string, string> dic = new Dictionary<string, string>();
		dic["action"] = "VSService.getVSInfo";
		dic["zodiac"] = curSeal.id.ToString();
		dic["star"] = curSeal.star.ToString();
		DServerConnection.instance.Post<VersusVO>(URL, dic, delegate(VersusVO vo)
		{
			if (vo.success)
			{
				vo.isZodiacSeal = true;
				vo.FixData();
				SendNotification("module_versus_anim", vo);
			}
		});
	}

	/** fights the seal's boss; a won battle breaks the seal ("module_zodiac_seal_done") */
	public void Battle(int battleId, int finder, int deckId)
	{
		ZodiacSealVO seal = curSeal;
		Dictionary<string, string> dic = new Dictionary<string, string>();
		dic["action"] = "ZodiacService.battle";
		dic["battleId"] = battleId.ToString();
		dic["finder"] = finder.ToString();
		dic["deckId"] = deckId.ToString();
		if (seal != null)
		{
			dic["zodiac"] = seal.id.ToString();
			dic["star"] = seal.star.ToString();
		}
		DServerConnection.instance.Post<PVEInfoVO>(URL, dic, delegate(PVEInfoVO vo)
		{
			SendNotification("getBattleInfoOk", vo);
			if (vo.success && seal != null && vo.battle != null && vo.battle.winner == "self")
			{
				SendNotification("module_zodiac_seal_done", seal);
			}
		});
	}
}
