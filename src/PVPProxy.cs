using System;
using System.Collections;
using System.Collections.Generic;
using PureMVC.Interfaces;
using PureMVC.Patterns;
using JsonFx.Json;
using UnityEngine;

public class PVPProxy : Proxy
{
	public new const string NAME = "PVPProxy";
	private string lastBigArenaId;
	private string lastSmallArenaId;

	public static int eventBigArenaId = 0;

	private float LastArenaRequestTime;
	
	public PVPProxy() : base(NAME){
	}

	//设置使用上面的service请求还是GET
	static private bool ARENA_SERVICE_POST = true;
	
	public void GetBigArena() {
		float time = Time.realtimeSinceStartup;
		if( time - LastArenaRequestTime > 2.0f ) {
			Dictionary<string,string> sendData = new Dictionary <string, string>();
			sendData.Add("action", "ArenaService.getBigArena");
			if(ARENA_SERVICE_POST)
				DServerConnection.instance.Post<BigArenaVO>("api/arena/getbigarena.php", sendData, BigArenaComplteHandler );
			else
				DServerConnection.instance.Post<BigArenaVO>("gateway.php", sendData, BigArenaComplteHandler );
		}
	}
	
	private void BigArenaComplteHandler( BigArenaVO vo ){
		LastArenaRequestTime = Time.realtimeSinceStartup;
		vo.FixData();
		SendNotification("pvp_big_arena_loaded", vo );
	}
	
	public void EnterSmallArena(int bigArenaId, int smallArenaId ) {
		lastBigArenaId = "" + bigArenaId;
		lastSmallArenaId = "" + smallArenaId;
		Dictionary<string,string> sendData = new Dictionary <string, string>();
		sendData.Add("action", "ArenaService.enterSmallArena");
		sendData.Add("bigArena", "" + bigArenaId);
		sendData.Add("childArena", "" + smallArenaId );
		if(ARENA_SERVICE_POST)
			DServerConnection.instance.Post<FightingRoomVO>("api/arena/enter.php", sendData, EnterSmallArenaComplteHandler );
		else
			DServerConnection.instance.Post<FightingRoomVO>("gateway.php", sendData, EnterSmallArenaComplteHandler );
	}
	
	private void EnterSmallArenaComplteHandler( FightingRoomVO vo ){
		vo.FixData();
		SendNotification("pvp_small_arena_loaded", vo );
	}
	
	public void RefreshSmallArena(int bigArenaId, int smallArenaId ) {
		lastBigArenaId = "" + bigArenaId;
		lastSmallArenaId = "" + smallArenaId;
		Dictionary<string,string> sendData = new Dictionary <string, string>();
		sendData.Add("action", "ArenaService.refreshSmallArena");
		sendData.Add("bigArena", "" + bigArenaId);
		sendData.Add("childArena", "" + smallArenaId );
		if(ARENA_SERVICE_POST)
			DServerConnection.instance.Post<FightingRoomVO>("api/arena/refresh.php", sendData, RefreshSmallArenaComplteHandler );
		else
			DServerConnection.instance.Post<FightingRoomVO>("gateway.php", sendData, RefreshSmallArenaComplteHandler );
	}
	
	private void RefreshSmallArenaComplteHandler( FightingRoomVO vo ){
		vo.FixData();
		SendNotification("pvp_small_arena_reload", vo );
	}
	
	public void getRankingList( int arenaId, int smallArenaId ) {
		Dictionary<string,string> sendData = new Dictionary <string, string>();
		sendData.Add("action", "ArenaService.getRankList");
		sendData.Add("bigArena", ""+arenaId);
		sendData.Add("childArena", ""+smallArenaId );
		if(ARENA_SERVICE_POST)
			DServerConnection.instance.Post<ArenaRankingListVO>("api/arena/getranklist.php", sendData, rankList_complteHandler );
		else
			DServerConnection.instance.Post<ArenaRankingListVO>("gateway.php", sendData, rankList_complteHandler );
	}
	private void rankList_complteHandler( ArenaRankingListVO vo ){
		vo.mergeSelfData();
		SendNotification("pvp_arena_ranklist_loaded", vo);
	}

	public void getRankingList2( int arenaId, int smallArenaId ) {
		Dictionary<string,string> sendData = new Dictionary <string, string>();
		sendData.Add("action", "ArenaService.getRankList");
		sendData.Add("bigArena", ""+arenaId);
		sendData.Add("childArena", ""+smallArenaId );
		if(ARENA_SERVICE_POST)
			DServerConnection.instance.Post<ArenaRankingListVO>("api/arena/getranklist.php", sendData, rankList_complteHandler2 );
		else
			DServerConnection.instance.Post<ArenaRankingListVO>("gateway.php", sendData, rankList_complteHandler2 );
	}
	private void rankList_complteHandler2( ArenaRankingListVO vo ){
		vo.mergeSelfData();
		SendNotification("pvp_arena_result_loaded", vo);
	}
	public void getRankingList_dummy() {
		Dictionary<string,string> sendData = new Dictionary <string, string>();
		sendData.Add("action", "ArenaService.getSpecialRankList");
		if(ARENA_SERVICE_POST)
			DServerConnection.instance.Post<ArenaRankingListVO>("api/arena/getspecialranklist.php", sendData, getRankingList_dummy );
		else
			DServerConnection.instance.Post<ArenaRankingListVO>("gateway.php", sendData, getRankingList_dummy );
	}

	private void getRankingList_dummy( ArenaRankingListVO vo ){
		vo.mergeSelfData();
		SendNotification("response_get_dummy_ranklist", vo);
	}
	
	public void battleWithUser(string uid,int serverId , int deckId, string tournamentArenaId = "", int isTournament = 0 ) {
		//random arena battle
		if( isTournament == 1 && tournamentArenaId.Equals("RandomArena")){
			RandomArenaBattle(uid, serverId);
			return;
		}

		Dictionary<string,string> sendData = new Dictionary <string, string>();
		sendData.Add("action", isTournament==1 ? "ArenaService.battleTournamentArena": "ArenaService.battle");
		sendData.Add("rival", uid );
		sendData.Add("rivalServerId", serverId.ToString());
		sendData.Add("bigArena", lastBigArenaId);
		sendData.Add("childArena", lastSmallArenaId);
		sendData.Add("deckId", deckId.ToString() );
		sendData.Add("isTournament", isTournament.ToString() );
		sendData.Add("arenaId", isTournament==1 ? tournamentArenaId:lastSmallArenaId  );
		if(ARENA_SERVICE_POST)
			DServerConnection.instance.Post<PVPInfoVO>("api/arena/battle.php", sendData, pvpbattle_complteHandler );		
		else
			DServerConnection.instance.Post<PVPInfoVO>("gateway.php", sendData, pvpbattle_complteHandler );
	}

	public void RandomArenaBattle(string rival, int rivalServerId)
	{
		Dictionary<string, string> sendData = new Dictionary<string, string>();
		sendData.Add("action", "RandomArenaService.battle");
		sendData.Add("rival", rival);
		sendData.Add("rivalServerId", rivalServerId.ToString());
		sendData.Add("arenaId", "RandomArena");
		sendData.Add("isTournament", "1");
		DServerConnection.instance.Post<PVPInfoVO>("api/randomarena/battle.php", sendData, pvpbattle_complteHandler);
	}
	
	public void pvpbattle_complteHandler( PVPInfoVO vo ){
		vo.mergeSelfData();

		SendNotification("getPvPBattleInfoOk", vo);

		Hashtable eventParams = new Hashtable ();
		eventParams ["uid"] = PlayerInfoProxy.Instance().data.uid;
		eventParams ["arenaId"] = lastSmallArenaId == null ? "globalArena" : lastSmallArenaId;
		FBEventLogger.logEvent ("arena_battle", 1, eventParams);
	}
	
	public void UseItem(int itemId, int arenaId, int smallArenaId ) {
		Dictionary<string,string> sendData = new Dictionary <string, string>();
		sendData.Add("action", "ArenaService.useItem");
		sendData.Add("bigArena", ""+arenaId);
		sendData.Add("childArena", ""+smallArenaId );
		sendData.Add("itemId", itemId.ToString() );
		if(ARENA_SERVICE_POST)
			DServerConnection.instance.Post<StreakItemUsedVO>("api/arena/useitem.php", sendData, useItem_complteHandler );
		else
			DServerConnection.instance.Post<StreakItemUsedVO>("gateway.php", sendData, useItem_complteHandler );
	}
	
	private void useItem_complteHandler( StreakItemUsedVO vo ){
		SendNotification( "pvp_small_arena_item_used", vo);
	}
}
