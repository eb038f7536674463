/*
 * Sends the secret area's server requests, each to its own endpoint, and turns the replies into
 * notifications for the views. MoveTo keeps one notification name that OnMoveTo sends after the
 * move reply, so a second MoveTo before the first reply replaces it. GetVSInfo hands itself and
 * its arguments to VersusAnimMediator before posting. The battle and treasure replies reach
 * SecretAreaMapMediator through the facade.
 */
using System.Collections.Generic;
public class SecretAreaProxy : PureMVC.Patterns.Proxy
{
	public new const string NAME = "SecretAreaProxy";

	public SecretAreaProxy() : base(NAME)
	{
	}

	public void RequestEntrance()
	{
		var dic = new Dictionary<string, string>();
		dic.Add("action", "MysteriesService.getStatus");
		DServerConnection.instance.Post<SecretAreaEntranceVO>("api/mysteries/getstatus.php", dic, OnRequestEntrance);
	}

	private void OnRequestEntrance(SecretAreaEntranceVO vo)
	{
		SendNotification("module_secret_area_entrance", vo);
	}

	public void RequestMap()
	{
		var dic = new Dictionary<string, string>();
		dic.Add("action", "MysteriesService.enter");
		DServerConnection.instance.Post<SecretAreaMapVO>("api/mysteries/enter.php", dic, OnRequestMap);
	}

	private string notificationAfterMove;
	public void MoveTo(int pos, string notification=null)
	{
		// A null or empty name means the move reply triggers no follow-up notification.
		notificationAfterMove = notification;
		var dic = new Dictionary<string, string>();
		dic.Add("action", "MysteriesService.move");
		dic.Add("target", pos.ToString());
		DServerConnection.instance.Post<BaseVO>("api/mysteries/move.php", dic, OnMoveTo);
	}

	private void OnMoveTo(BaseVO vo)
	{
		if(!string.IsNullOrEmpty(notificationAfterMove))
		{
			SendNotification("sideBarClick", notificationAfterMove);
		}
	}

	private void OnRequestMap(SecretAreaMapVO vo)
	{
		SendNotification("module_secret_area_map", vo);
	}

	public void GetVSInfo(params object[] args)
	{
		/*
		 * args
		 * [0] - player Id
		 * [1] - child area Id
		 */
		VersusAnimMediator.RequestAction = GetVSInfo;
		// With RequestAction set just above, the stored args let VersusAnimMediator call this
		// request again; args needs at least two entries, since both are read with ToString.
		VersusAnimMediator.args = args;
		var dic = new Dictionary<string, string>();
		dic.Add("action", "VSService.getVSInfo");
		dic.Add("player", args[0].ToString());
		dic.Add("childArena", args[1].ToString());
		DServerConnection.instance.Post<VersusVO>("api/vs/getvsinfo.php", dic, OnGetVSInfo);
	}

	private void OnGetVSInfo(VersusVO vo)
	{
		// The result is marked as coming from the secret area before FixData runs and the versus
		// animation is shown.
		vo.isSecretArea = true;
		vo.FixData();
		SendNotification("module_versus_anim", vo);
	}

	public void Battle(int deckId)
	{
		var dic = new Dictionary<string, string>();
		dic.Add("action", "MysteriesService.battle");
		dic.Add("deckId", deckId.ToString());
		DServerConnection.instance.Post<PVPInfoVO>("api/mysteries/battle.php", dic, OnBattle);
	}

	private void OnBattle(PVPInfoVO vo)
	{
		// update
		SecretAreaMapMediator mediator = Facade.RetrieveMediator("SecretAreaMapMediator") as SecretAreaMapMediator;
		// Tells the map mediator to reload after the battle; the mediator must already be
		// registered under that name, because the cast result is used unchecked.
		mediator.refreshMap = true;

		vo.mergeSelfData();
		SendNotification("getPvPBattleInfoOk", vo);
	}

	public void OpenTreasure()
	{
		var dic = new Dictionary<string, string>();
		dic.Add("action", "MysteriesService.openTreasure");
		DServerConnection.instance.Post<BaseVO>("api/mysteries/opentreasure.php", dic, OnOpenTreasure);
	}

	private void OnOpenTreasure(BaseVO vo)
	{
		// update rewards
		SecretAreaMapMediator mediator = Facade.RetrieveMediator("SecretAreaMapMediator") as SecretAreaMapMediator;
		// The treasure reply's content is not read; the map mediator handles the claim action,
		// with this proxy passed along.
		mediator.handleAction("ac_map_claim_treasure", null, this);
	}

	public void Settlement()
	{
		var dic = new Dictionary<string, string> ();
		dic.Add ("action", "MysteriesService.drawAllRewards");
		DServerConnection.instance.Post<BaseVO> ("api/mysteries/drawallrewards.php", dic, OnSettlement);
	}

	private void OnSettlement(BaseVO vo)
	{
		// After all rewards are drawn, the current module is popped off the stack.
		SendNotification ("popModuleStack");
	}
}
