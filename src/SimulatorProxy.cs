/*
 * Requests a simulated PVP battle from the gateway, merges the reply's own data and sends it out
 * under the same notification as a real battle result.
 */
using System.Collections.Generic;
public class SimulatorProxy : PureMVC.Patterns.Proxy
{
	public new const string NAME = "SimulatorProxy";

	public SimulatorProxy() : base(NAME)
	{
	
	}

	public void Battle()
	{
		var dic = new Dictionary<string, string> ();
		dic.Add("action", "PVPService.simulator");
		DServerConnection.instance.Post<PVPInfoVO> ("gateway.php", dic, pvpbattle_complteHandler);
	}

	public void pvpbattle_complteHandler (PVPInfoVO vo)
	{
		vo.mergeSelfData();
		SendNotification("getPvPBattleInfoOk",vo);
	}
}
