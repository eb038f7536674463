using System.Collections.Generic;
using PureMVC.Patterns;

/// <summary>
/// asks the server for both sides of a coming battle (VSService.getVSInfo) and shows them in the versus screen
/// ("module_versus_anim"); VersusAnimMediator repeats the request (RequestAction/args) when it comes back to it.
/// </summary>
public class VersusProxy : Proxy
{
	public new const string NAME = "VersusProxy";

	/** the arena rival being fought */
	public ArenaRivalItemVO rival;

	public VersusProxy() : base(NAME)
	{
	}

	/**
	 * a boss battle; args: [0] battle id, [1] where the battle comes from ("bossList", "world_boss", ...)
	 */
	public void EnterVersusBoss(params object[] args)
	{
		VersusAnimMediator.RequestAction = EnterVersusBoss;
		VersusAnimMediator.args = args;
		string source = args.Length > 1 && args[1] != null ? args[1].ToString() : string.Empty;
		Dictionary<string, string> dic = new Dictionary<string, string>();
		dic["action"] = "VSService.getVSInfo";
		dic["boss"] = args[0].ToString();
		dic["source"] = source;
		DServerConnection.instance.Post<VersusVO>("gateway.php", dic, delegate(VersusVO vo)
		{
			if (vo.boss != null && string.IsNullOrEmpty(vo.boss.source))
			{
				vo.boss.source = source;
			}
			vo.isWorldBoss = source == "world_boss";
			ShowVersus(vo);
		});
	}

	/** an arena battle against a player */
	public void EnterVersusPlayer(string uid, string bigArenaId, string smallArenaId, string serverId, bool isGlobal)
	{
		VersusAnimMediator.RequestAction = delegate(object[] args)
		{
			EnterVersusPlayer((string)args[0], (string)args[1], (string)args[2], (string)args[3], (bool)args[4]);
		};
		VersusAnimMediator.args = new object[] { uid, bigArenaId, smallArenaId, serverId, isGlobal };
		Dictionary<string, string> dic = new Dictionary<string, string>();
		dic["action"] = "VSService.getVSInfo";
		dic["player"] = uid;
		dic["bigArena"] = bigArenaId;
		dic["childArena"] = smallArenaId;
		dic["rivalServerId"] = serverId;
		DServerConnection.instance.Post<VersusVO>("gateway.php", dic, delegate(VersusVO vo)
		{
			vo.isGlobal = isGlobal;
			vo.arenaId = smallArenaId;
			ShowVersus(vo);
		});
	}

	/**
	 * a tournament battle; args: [0] rival uid, [1] tournament arena id ("3v3", "RandomArena", ...),
	 * [2] child arena, [3] rival server id, [4] the sides come from different worlds
	 */
	public void EnterTournamentVSPlayer(object[] args)
	{
		VersusAnimMediator.RequestAction = EnterTournamentVSPlayer;
		VersusAnimMediator.args = args;
		string arenaId = args[1].ToString();
		bool isGlobal = (bool)args[4];
		Dictionary<string, string> dic = new Dictionary<string, string>();
		dic["action"] = "VSService.getVSInfo";
		dic["player"] = args[0].ToString();
		dic["arenaId"] = arenaId;
		dic["childArena"] = args[2].ToString();
		dic["rivalServerId"] = args[3].ToString();
		DServerConnection.instance.Post<VersusVO>("gateway.php", dic, delegate(VersusVO vo)
		{
			vo.isGlobal = isGlobal;
			vo.arenaId = arenaId;
			vo.isTournament = 1;
			ShowVersus(vo);
		});
	}

	/** a battle against a guild member; args: [0] the member's uid */
	public void EnterVersusGuildMember(object[] args)
	{
		VersusAnimMediator.RequestAction = EnterVersusGuildMember;
		VersusAnimMediator.args = args;
		Dictionary<string, string> dic = new Dictionary<string, string>();
		dic["action"] = "VSService.getVSInfo";
		dic["guildMember"] = args[0].ToString();
		DServerConnection.instance.Post<VersusVO>("gateway.php", dic, ShowVersus);
	}

	private void ShowVersus(VersusVO vo)
	{
		if (!vo.success)
		{
			return;
		}
		vo.FixData();
		SendNotification("module_versus_anim", vo);
	}
}
