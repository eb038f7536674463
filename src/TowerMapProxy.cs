/*
 * Requests the tower map and floor reward claims from the server as a PureMVC proxy. It keeps the
 * tower keys from the latest map reply and forwards each reply to the views as a notification.
 */
using UnityEngine;

using System.Collections.Generic;
using JsonFx.Json;
using PureMVC.Patterns;

public class TowerMapProxy : Proxy
{
	public new const string NAME			= "TowerMapProxy";	
	
    public TowerMapProxy():base(NAME)
    {
    }
	#region Servers
	public void getTowerMap()
	{	
		Dictionary<string, string> variables = new Dictionary<string, string>();
		variables.Add("action", "TowerService.getTower");
		
		DServerConnection.instance.Post<TowerMapVO>("api/tower/gettower.php", variables, onGetTowerMapCompleted);
	}
	private void onGetTowerMapCompleted(TowerMapVO map)
	{
        keyList = map.towerKeys;
		SendNotification("tower_map_ret", map);
	}
    /// <summary>
    /// Null until the first map reply arrives; replaced by each later reply.
    /// </summary>
    public int[] keyList;
    public void claimReward(int floorId)
    {

        Dictionary<string, string> variables = new Dictionary<string, string>();

        variables.Add("action", "TowerService.claim");
        // The floor id is posted as text, and the claim reply is forwarded unchanged.
        variables.Add("floorId", floorId.ToString());

        DServerConnection.instance.Post<TowerMapClaimRet>("api/tower/claim.php", variables, onClaimRewardCompleted);
    }



    private void onClaimRewardCompleted(TowerMapClaimRet v)
    {
        SendNotification("tower_map_claim_succeed", v);
    }
	#endregion
}
