using System.Collections.Generic;
using PureMVC.Patterns;

/// <summary>
/// the world bosses: the bosses the player found or joined, releasing them to the guild or the world,
/// searching one by its password, rewards, logs, the abyss bosses, the rank lists and the battle.
/// </summary>
public class WorldBossProxy : Proxy
{
	public new const string NAME = "WorldBossProxy";

	private const string URL = "gateway.php";

	/** the world boss event the rank lists are asked for */
	private string eventId;

	public WorldBossProxy() : base(NAME)
	{
	}

	private Dictionary<string, string> Params(string action)
	{
		Dictionary<string, string> dic = new Dictionary<string, string>();
		dic["action"] = action;
		return dic;
	}

	/** loads the world bosses of an event and opens the world boss module; from: the module it is opened from */
	public void GetWorldBoss(string id, string from)
	{
		Dictionary<string, string> dic = Params("WorldBossService.getWorldBoss");
		dic["eventId"] = id;
		DServerConnection.instance.Post<WorldBossGetVO>(URL, dic, delegate(WorldBossGetVO vo)
		{
			if (vo.success)
			{
				vo.id = id;
				vo.from = from;
				SendNotification("module_world_boss", vo);
			}
		});
	}

	/** finds a released boss by its password */
	public void Search(int password)
	{
		Dictionary<string, string> dic = Params("WorldBossService.search");
		dic["password"] = password.ToString();
		DServerConnection.instance.Post<WorldBossVO>(URL, dic, delegate(WorldBossVO vo)
		{
			if (vo.success)
			{
				SendNotification("world_boss_search_ok", vo);
			}
		});
	}

	/** lets the guild and/or the world fight a boss the player found */
	public void Release(int battleId, bool guild, bool world)
	{
		Dictionary<string, string> dic = Params("WorldBossService.release");
		dic["battleId"] = battleId.ToString();
		dic["guild"] = guild ? "1" : "0";
		dic["world"] = world ? "1" : "0";
		DServerConnection.instance.Post<WorldBossVO>(URL, dic, delegate(WorldBossVO vo)
		{
			if (vo.success)
			{
				SendNotification("world_boss_release_ok", vo);
			}
		});
	}

	/** the beaten bosses whose rewards wait */
	public void GetRewards()
	{
		DServerConnection.instance.Post<WorldBossListVO>(URL, Params("WorldBossService.getRewards"), delegate(WorldBossListVO vo)
		{
			if (vo.success)
			{
				SendNotification("world_boss_rewards_ok", vo);
			}
		});
	}

	public void ClaimReward(WorldBossItemVO item)
	{
		Dictionary<string, string> dic = Params("WorldBossService.claimReward");
		dic["battleId"] = item.battleId.ToString();
		DServerConnection.instance.Post<WorldBossClaimVO>(URL, dic, delegate(WorldBossClaimVO vo)
		{
			if (vo.success)
			{
				SendNotification("world_boss_claim_reward", vo);
			}
		});
	}

	public void ClaimAll()
	{
		DServerConnection.instance.Post<WorldBossClaimVO>(URL, Params("WorldBossService.claimAllRewards"), delegate(WorldBossClaimVO vo)
		{
			if (vo.success)
			{
				SendNotification("world_boss_claim_all_rewards", vo);
			}
		});
	}

	/** the bosses the player fought */
	public void GetLogs()
	{
		DServerConnection.instance.Post<WorldBossListVO>(URL, Params("WorldBossService.getLogs"), delegate(WorldBossListVO vo)
		{
			if (vo.success)
			{
				SendNotification("world_boss_logs_ok", vo);
			}
		});
	}

	/** the battle log of one boss */
	public void GetLog(int battleId)
	{
		Dictionary<string, string> dic = Params("WorldBossService.getLog");
		dic["battleId"] = battleId.ToString();
		DServerConnection.instance.Post<WorldBossVO>(URL, dic, delegate(WorldBossVO vo)
		{
			if (vo.success)
			{
				SendNotification("world_boss_log", vo.boss);
			}
		});
	}

	public void GetAbyssBosses()
	{
		DServerConnection.instance.Post<AbyssBossGetVO>(URL, Params("WorldBossService.getAbyssBosses"), delegate(AbyssBossGetVO vo)
		{
			if (vo.success)
			{
				SendNotification("world_boss_abyss_ok", vo);
			}
		});
	}

	/** pays the ticket of an abyss boss and gets the battle to fight */
	public void AbyssBossChallenge(int worldBossId)
	{
		Dictionary<string, string> dic = Params("WorldBossService.abyssChallenge");
		dic["worldBossId"] = worldBossId.ToString();
		DServerConnection.instance.Post<AbyssBossChallengeVO>(URL, dic, delegate(AbyssBossChallengeVO vo)
		{
			if (vo.success)
			{
				SendNotification("world_boss_abyss_vs", vo);
			}
		});
	}

	public void SetEventId(string id)
	{
		eventId = id;
	}

	/** a rank list of the event set by SetEventId, shown by RankRewardMediator */
	public void GetRankList(int type)
	{
		Dictionary<string, string> dic = Params("WorldBossService.getRankList");
		dic["eventId"] = eventId;
		dic["type"] = type.ToString();
		DServerConnection.instance.Post<RankeRewardVo>(URL, dic, delegate(RankeRewardVo vo)
		{
			SendNotification("set_content", vo);
		});
	}

	public void Battle(BossItemVO boss, int deckId)
	{
		Dictionary<string, string> dic = Params("WorldBossService.battle");
		dic["battleId"] = boss.battleId.ToString();
		dic["finder"] = boss.finder.ToString();
		dic["deckId"] = deckId.ToString();
		DServerConnection.instance.Post<PVEInfoVO>(URL, dic, delegate(PVEInfoVO vo)
		{
			vo.source = "world_boss";
			SendNotification("getBattleInfoOk", vo);
		});
	}
}
