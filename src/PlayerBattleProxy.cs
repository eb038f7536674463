using System;
using PureMVC.Interfaces;
using PureMVC.Patterns;
using System.Collections.Generic;
using JsonFx.Json;

public class PlayerBattleProxy : Proxy
{
	public new const string NAME = "PlayerBattleProxy";

	Dictionary<string,string> parameter;
	readonly string action = "action";
	readonly string getKnightLevel = "DuelService.duelList";
	readonly string notStartMatch = "DuelService.notStartGame";
	readonly string doneMatch = "DuelService.completeGame";
	readonly string betting = "DuelService.betting";	
	readonly string myMatch = "DuelService.myGame";
	readonly string myWarReport = "DuelService.myWarReport";
	readonly string myBetting = "DuelService.myBetting";
	readonly string getUserInfo = "DuelService.getUserHonor";
	readonly string checkChallenge = "DuelService.getUserRanking";
	
	readonly string key_rivalId = "rivalId";
	readonly string key_matchId = "matchId";
	readonly string key_batGemCount = "batGemCount";
	readonly string key_batGoldCount = "batGoldCount";

	readonly string urlNoStartGame = "api/duel/notstartgame.php";
	readonly string urlKnightLevel = "api/duel/duellist.php";
	readonly string urlGetMyReport = "api/duel/mywarreport.php";
	readonly string urlGetMyMatch = "api/duel/mygame.php";
	readonly string urlGetMyBetting = "api/duel/mybetting.php";
	readonly string urlGetUserInfo = "api/duel/getuserhonor.php";
	readonly string urlCheckChallenge = "api/duel/getuserhonor.php";

	readonly string action_getDuleList = "DuelService.getDuelList";
	readonly string url_getDuelList ="api/duel/getduellist.php";
	
	PlayerBattleSiglePlayerInfoVo myInfoVo;

	//数据类型 这个函数只有请求类型相同的时候能够共用，其他时候不要用
	Func<string> valueType;
	
	int mRivalId;
	int mBetGems;
	int mBetGold;

	public PlayerBattleProxy ():base(NAME)
	{
		parameter = new Dictionary<string, string>();
	}

	public void CheckPlayerBattleDuel()
	{
		Dictionary<string,string> sendData = new Dictionary <string, string>();
		sendData.Add("action", "DuelService.getUserNew");
		DServerConnection.instance.Post<PlayerBattleToolBarStatus>(urlNoStartGame, sendData, CheckPlayerBattleDuelCallBack);
	}

	public void GetMatchInfo(bool getNoStartMatch)
	{
		parameter.Clear();
		parameter.Add(action, getNoStartMatch ? notStartMatch : doneMatch);
		valueType = delegate { return getNoStartMatch.ToString(); };
		DServerConnection.instance.Post<PlayerBattleMatchInfoVo>(urlNoStartGame, parameter, GetMatchInfoCallBack);
	}

	public void GetKnightInfo()
	{
		parameter.Clear();
		parameter.Add(action, getKnightLevel);
		DServerConnection.instance.Post<PlayerBattlePlayerInfoVo>(urlKnightLevel, parameter, GetKnightInfoCallBack);
	}

	public void GetMyMatchServer()
	{
		parameter.Clear();
		parameter.Add(action, myMatch);
		valueType=delegate { return 0.ToString(); };
		DServerConnection.instance.Post<PlayerBattleMineInfo>(urlGetMyMatch, parameter, GetMyMatchCallBack);
	}

	public void GetMyBettingServer()
	{
		parameter.Clear();
		parameter.Add(action, myBetting);
		valueType=delegate { return 1.ToString(); };
		DServerConnection.instance.Post<PlayerBattleMineInfo>(urlGetMyBetting, parameter, GetMyMatchCallBack);
	}
	
	public void GetMyReportSever()
	{
		parameter.Clear();
		parameter.Add(action, myWarReport);
		parameter.Add("playerId", myInfoVo.uid.ToString());
		valueType=delegate { return 2.ToString(); };
		DServerConnection.instance.Post<PlayerBattleMineInfo>(urlGetMyReport, parameter, GetMyMatchCallBack);
	}
	
	public void GetHistoryServer(PlayerBattleSiglePlayerInfoVo playerInfo)
	{
		parameter.Clear();
		parameter.Add(action, myWarReport);	
		parameter.Add("playerId", playerInfo.uid.ToString());
		DServerConnection.instance.Post<PlayerBattleMatchInfoVo>(urlGetMyReport, parameter, GetHistoryCallBack);
	}

	public void GetUserInfoServer(int playerId)
	{
		parameter.Clear();
		parameter.Add(action, getUserInfo);	
		parameter.Add("playerId", playerId.ToString());
		DServerConnection.instance.Post<PlayerBattlePlayerInfoVo>(urlGetUserInfo, parameter, GetUserInfoCallBack);
	}

	
	public void SendBettingInfo(PlayerBattleBatVo batInfo)
	{
		parameter.Clear();
		parameter.Add(action, betting);
		parameter.Add(key_rivalId, batInfo.batPlayerId.ToString());
		parameter.Add(key_matchId, batInfo.matchId.ToString());
		parameter.Add(key_batGemCount, batInfo.batGemCount.ToString());
		parameter.Add(key_batGoldCount, batInfo.batGoldCount.ToString());
		DServerConnection.instance.Post<PlayerBattleRefreshVo>(urlNoStartGame, parameter, SendBettingCallBack);
	}

	public void CheckChallengeLegal(int mUserid,int opponentId)
	{
		parameter.Clear();
		parameter.Add(action, checkChallenge);
		parameter.Add("userId", mUserid.ToString());
		parameter.Add("rivalId", opponentId.ToString());
		DServerConnection.instance.Post<PlayerBattleChallengeCheck>(urlCheckChallenge, parameter, CheckChallengeCallBack);
	}

	#region CallBack
	void GetMatchInfoCallBack(PlayerBattleMatchInfoVo matchInfo)
	{
		SendNotification("module_player_battle_match_info", matchInfo, valueType ());
	}

	void GetKnightInfoCallBack(PlayerBattlePlayerInfoVo kngihtInfo)
	{
		myInfoVo = kngihtInfo.userinfo;
		SendNotification("module_player_battle_knight_level_info", kngihtInfo);
	}

	void GetMyMatchCallBack(PlayerBattleMineInfo myReport)
	{
		if(myReport.userinfo!=null)
			myInfoVo=myReport.userinfo;
		SendNotification("module_player_battle_mine_report", myReport, valueType());
	}
	
	void GetHistoryCallBack(PlayerBattleMatchInfoVo history)
	{
		SendNotification("module_player_battle_history", history);
	}
	
	void GetUserInfoCallBack(PlayerBattlePlayerInfoVo userinfo)
	{
		SendNotification("module_player_battle_refresh_user_info", userinfo);
	}

	void SendBettingCallBack(PlayerBattleRefreshVo bettingMatchinfo)
	{
		RefreshSigle(bettingMatchinfo, PlayerBattleViewState.Match);
	}

	void RefreshSigle(PlayerBattleRefreshVo vo, PlayerBattleViewState state)
	{
		SendNotification("module_player_battle_refresh_sigle", vo, state.ToString());
	}

	void CheckPlayerBattleDuelCallBack(PlayerBattleToolBarStatus vo)
	{
		SendNotification("set_side_bar_tip", new SideButtonTipVO("module_player_battle", vo.duelNew ? -1 : 0));
	}

	void CheckChallengeCallBack(PlayerBattleChallengeCheck vo)
	{
		SendNotification("module_player_battle_check_challenge", vo, false.ToString());
	}

	#endregion
	
	public void Challenge(int rivalId, int betGems, int betGold)
	{
		mRivalId = rivalId;
		mBetGems = betGems;
		mBetGold = betGold;

		DeckProxy deckProxy = Facade.RetrieveProxy(DeckProxy.NAME) as DeckProxy;
		deckProxy.GetDeck("get_deck_duel_challenge", string.Empty, string.Empty);
	}
	
	public void SaveChallengeParty()
	{
		if (!CheckAndAlertParty()) return;

		Dictionary<string, string> sendData = new Dictionary <string, string>();
		sendData.Add("action", "DuelService.challenge");
		sendData.Add("rival", mRivalId.ToString());
		sendData.Add("gems", mBetGems.ToString());
		sendData.Add("gold", mBetGold.ToString());
		sendData.Add("deckInfoStr", ParseDeckInfo() );
		DServerConnection.instance.Post<PlayerBattleRefreshVo>("api/duel/challenge.php", sendData, OnSaveChallengeParty);
	}

	public void OnSaveChallengeParty(PlayerBattleRefreshVo vo)
	{
		SendNotification("popModuleStack");
		RefreshSigle(vo, PlayerBattleViewState.KnightLevel);
	}
	
	public void Fight(int rivalId)
	{
		mRivalId = rivalId;
		
		DeckProxy deckProxy = Facade.RetrieveProxy(DeckProxy.NAME) as DeckProxy;
		deckProxy.GetDeck("get_deck_duel_fight", string.Empty, string.Empty);
	}
	
	public void SaveFightParty()
	{
		if (!CheckAndAlertParty()) return;

		Dictionary<string, string> sendData = new Dictionary <string, string>();
		sendData.Add("action", "DuelService.toFight");
		sendData.Add("rival", mRivalId.ToString());
		sendData.Add("deckInfoStr", ParseDeckInfo() );
		DServerConnection.instance.Post<PlayerBattleRefreshVo>("api/duel/tofight.php", sendData, OnSaveFightParty);
	}

	public void OnSaveFightParty(PlayerBattleRefreshVo vo)
	{
		SendNotification("popModuleStack");
		RefreshSigle(vo, PlayerBattleViewState.Challenge);
	}

	private bool CheckAndAlertParty()
	{
		if (DeckProxy.cardSlots.Count == 0 || DeckProxy.cardSlots[0] == null)
		{
			ConfirmationVO vo = new ConfirmationVO (DataStr.getString ("error.10015"), string.Empty, 1);
			SendNotification ("showConfirmation", vo);
			return false;
		}

		DeckProxy deckProxy = Facade.RetrieveProxy(DeckProxy.NAME) as DeckProxy;
		if (deckProxy.CaculateTotalCost() > PlayerInfoProxy.Instance().data.maxBP)
		{
			DeckProxy.HandleBpExceed();
			return false;
		}

		return true;
	}

	private string ParseDeckInfo()
	{
		int[] deckArray = new int[12];
		for (int i = 0; i < 12; i++)
		{
			DeckItemVO item = i < DeckProxy.cardSlots.Count ? DeckProxy.cardSlots[i] : null;
			if (item != null)
			{
				deckArray[i] = item.gid;
			}
			else
			{
				deckArray[i] = 0;
			}
		}
		return JsonWriter.Serialize(deckArray);
	}

	public void ReplayBattle(int matchId)
	{
		Dictionary<string,string> sendData = new Dictionary <string, string>();
		sendData.Add("action", "DuelService.warReport");
		sendData.Add("matchId", matchId.ToString());
		DServerConnection.instance.Post<PVPInfoVO>("api/duel/warreport.php", sendData, OnReplayBattle );
	}

	private void OnReplayBattle(PVPInfoVO vo)
	{
		MainContainer.SetOTABackground("duel_bg", true);
		SoundHelper.PlayBG("MUS/Battle/Main", true, 1);

		SendNotification("getPvPBattleInfoOk", vo);
	}


	#region mirror require
	public void RewardGetDuelList(int pageType)
	{
		parameter.Clear();
		parameter.Add(action, action_getDuleList);
		parameter.Add("type",pageType.ToString());
		DServerConnection.instance.Post<RankeRewardVo>(url_getDuelList, parameter, RewardDuelListCallBack);
	}
	
	private void RewardDuelListCallBack(RankeRewardVo vo)
	{
		SendNotification("set_content", vo);
	}
	#endregion
}
