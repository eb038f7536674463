/*
 * Connects the player battle view to PlayerBattleProxy in both directions. The constructor binds
 * the view's callback fields to private methods, and each of those forwards a user action to a
 * proxy request. Results come back as notifications, and HandleNotification routes them to view
 * setters. Notification Type strings carry extra arguments: a bool, a toggle index or an enum
 * name. The proxies are looked up lazily from ApplicationFacade. playerInfoCache links a history
 * request to its reply, so history data only shows correctly after CheckHistory has run.
 */
using UnityEngine;
using System.Collections;
using PureMVC.Interfaces;
using System.Collections.Generic;
using System;
public class PlayerBattleMediator : ModuleMediator
{
    public const string MediatorName = "player_battle_mediator";
    private PlayerBattleView view;
    private PlayerBattleProxy proxy;
    private HomeProxy homePorxy;
    /// <summary>
    /// Player whose history was last requested through CheckHistory, paired with the history reply
    /// when it arrives.
    /// </summary>
    private PlayerBattleSiglePlayerInfoVo playerInfoCache;
    public Action GameTickAction;
    private static Dictionary<string, int> atv;

    public PlayerBattleMediator(PlayerBattleView view) : base(MediatorName, view)
    {
        this.view = view;
        this.view.OnGetMatchAction = new Action<bool>(GetMatchInfo);
        this.view.GetMyMatchAction = new Action<PlayerBattleToggleStatus>(GetMyMatch);
        this.view.OnBattleAction = new Action<int>(PlayerBattle);
        this.view.OnChallengeAction = new Action<PlayerBattleBatVo>(PlayerChallenge);
        this.view.OnBettingAction = new Action<PlayerBattleBatVo>(SendBettingInfo);
        this.view.OnRecordBattleAction = new Action<int>(BattleRecord);
        this.view.OnHistoryAction = new Action<PlayerBattleSiglePlayerInfoVo>(CheckHistory);
        // Combines two view handlers into one delegate: view.OnGameTick runs first, then
        // OtherGameTickAtion. The method groups are captured here, so later changes to the view's
        // members do not affect this delegate.
        GameTickAction = this.view.OnGameTick;
        GameTickAction += view.OtherGameTickAtion;
        view.RewardToggleSelected += RerardToggleSelected;
        
    }

    public PlayerBattleProxy Proxy
    {
        get
        {
            // Resolved on first use rather than in the constructor, so the proxy only has to be
            // registered before the first request.
            if (proxy == null)
                proxy = ApplicationFacade.Instance.RetrieveProxy("PlayerBattleProxy") as PlayerBattleProxy;
            return proxy;
        }
    }

    public HomeProxy HomePorxy
    {
        get
        {
            if (homePorxy == null)
                homePorxy = ApplicationFacade.Instance.RetrieveProxy("HomeProxy") as HomeProxy;
            return homePorxy;
        }
    }

    public override string GetModuleName()
    {
        return MediatorName;
    }

    public override IList<string> ListNotificationInterests()
    {
        // Extends the base list, so the base mediator's own notifications still arrive alongside
        // the module ones.
        IList<string> notificationInterests = base.ListNotificationInterests();
        notificationInterests.Add("module_player_battle");
        notificationInterests.Add("module_player_battle_match_info");
        notificationInterests.Add("module_player_battle_knight_level_info");
        notificationInterests.Add("module_player_battle_get_match_info");
        notificationInterests.Add("module_player_battle_get_knight_level_info");
        notificationInterests.Add("module_player_battle_get_mine_info");
        notificationInterests.Add("module_player_battle_mine_report");
        notificationInterests.Add("module_player_battle_refresh_sigle");
        notificationInterests.Add("module_player_battle_mask");
        notificationInterests.Add("module_player_battle_history");
        notificationInterests.Add("module_player_battle_refresh_user_info");
        notificationInterests.Add("module_player_battle_reward");
        notificationInterests.Add("module_player_battle_check_challenge");
        notificationInterests.Add("module_player_battle_refresh_top_status");
        notificationInterests.Add("game_tick");
        notificationInterests.Add(RankRewardMediator.SET_CONTENT);

        return notificationInterests;
    }

    public override void HandleNotification(PureMVC.Interfaces.INotification notification)
    {
        base.HandleNotification(notification);
        var body = notification.Body;
        switch (notification.Name)
        {
            case "module_player_battle":
                // Opening the module requests match info including waiting matches and clears the
                // view's cached state before the data arrives.
                this.GetMatchInfo(true);
                this.Push(false);
                view.CleanCache(true);
                bool show = HomePorxy.loadInfoVO.duelNew;
                // Sends -1 to the side bar tip while duelNew is set, and 0 otherwise. The mine
                // report case clears the flag and sends 0.
                SendNotification("set_side_bar_tip", new SideButtonTipVO("module_player_battle", show ? -1 : 0));
                break;
            case "module_player_battle_match_info":
                bool getWait;
                // Type carries the wait flag as text. If parsing fails, getWait stays false.
                bool.TryParse(notification.Type, out getWait);
                var matchData = body as PlayerBattleMatchInfoVo;               
                view.SetContent(matchData, getWait);
                break;
            case "module_player_battle_knight_level_info":
                var kightData = body as PlayerBattlePlayerInfoVo;
                view.SetContent(kightData);
                break;
            case "module_player_battle_mine_report":
                int togStatusId;
                // Type carries the toggle index as text. A non-numeric Type gives 0, which is then
                // cast to PlayerBattleToggleStatus.
                int.TryParse(notification.Type, out togStatusId);
                var mineInfo = body as PlayerBattleMineInfo;
                HomePorxy.loadInfoVO.duelNew = false;
                SendNotification("set_side_bar_tip", new SideButtonTipVO("module_player_battle", 0));
                view.SetContent(mineInfo, (PlayerBattleToggleStatus)togStatusId);
                break;
            case "module_player_battle_refresh_sigle":
                view.CleanCache(false);
                var playerInfo = body as PlayerBattleRefreshVo;
                // Type must hold the exact name of a PlayerBattleViewState member. Enum.Parse
                // throws on an unknown name or a null Type.
                view.SetSigleContent(playerInfo, (PlayerBattleViewState)Enum.Parse(typeof(PlayerBattleViewState), notification.Type));
                break;
            case "module_player_battle_get_match_info":
                GetMatchInfo(true);
                break;
            case "module_player_battle_get_knight_level_info":
                proxy.GetKnightInfo();
                break;
            case "module_player_battle_get_mine_info":
                proxy.GetMyMatchServer();
                break;
            case "game_tick":
                // Ticks are skipped while the view object is inactive, so hidden countdowns are
                // not updated.
                if (GameTickAction != null && view.gameObject.activeSelf)
                {
                    GameTickAction();
                }
                break;
            case "module_player_battle_mask":
                // The body must be a boxed bool, otherwise the cast throws.
                view.ShowMask((bool)body);
                break;
            case "module_player_battle_history":
                // Pairs the reply with the player cached by CheckHistory. This requires the
                // history request to have gone through CheckHistory.
                view.SetHistory(playerInfoCache, body as PlayerBattleMatchInfoVo);
                break;
            case "module_player_battle_refresh_user_info":
                view.RefreshUserInfo((body as PlayerBattlePlayerInfoVo).userinfo);
                break;
            case "module_player_battle_reward":
                view.ShowRewardView();
                break;
            case "module_player_battle_check_challenge":
                // The same notification is used twice. A Type of "True" starts the check, and
                // "False" delivers the server's result. bool.Parse throws on any other text.
                bool isFirst =  bool.Parse(notification.Type);
                if(isFirst)
                {
                    // Sends the local player's uid and the target id, taken from the body's string
                    // form, to the server for validation.
                    Proxy.CheckChallengeLegal(int.Parse(PlayerInfoProxy.Instance().data.uid), int.Parse(notification.Body.ToString()));
                }    
                else
                {
                    PlayerBattleChallengeCheck val = notification.Body as PlayerBattleChallengeCheck;
                    // A failed check goes to the view's handler. A passed check refreshes the user
                    // info returned with it.
                    if(!val.Predicate)
                    {
                        view.CheckChallengeLegal();
                    }   
                    else
                    {
                        view.RefreshUserInfo(val.userinfo);
                    }    
                }    
                break;
            case "module_player_battle_refresh_top_status":
                view.UpdateTopStatus();
                break;
            case RankRewardMediator.SET_CONTENT:
                // the duel ranking rewards (PlayerBattleProxy.RewardGetDuelList) fill the reward popup
                if (view.rewardView.gameObject.activeInHierarchy)
                {
                    // Results that arrive while the popup is hidden are dropped, not queued.
                    view.rewardView.SetContent(body as RankeRewardVo);
                }
                break;

        }


    }

    public override void OnModuleSwitchedIn()
    {
        base.OnModuleSwitchedIn();
        MainContainer.SetBackground("Bg/bg_deck");
        SendNotification("showSideToolBar", "module_player_battle");
    }

    public override void OnModuleReturned(string lastModule)
    {
        base.OnModuleReturned(lastModule);
        // Restores the view state it cached before another module was switched in.
        view.ReturnToCache();
    }

    private void GetMatchInfo(bool getWaitMatch)
    {
        this.Proxy.GetMatchInfo(getWaitMatch);
    }

    private void GetMyMatch(PlayerBattleToggleStatus toggleStatus)
    {
        // Maps the three toggles to their server requests: matches, bets and reports. Any other
        // value sends nothing.
        switch (toggleStatus)
        {
            case PlayerBattleToggleStatus.One:
                Proxy.GetMyMatchServer();
                break;
            case PlayerBattleToggleStatus.Two:
                Proxy.GetMyBettingServer();
                break;
            case PlayerBattleToggleStatus.Three:
                Proxy.GetMyReportSever();
                break;
            default:
                break;
        }

    }

    private void BattleRecord(int matchId)
    {
        this.Proxy.ReplayBattle(matchId);
    }

    private void SendBettingInfo(PlayerBattleBatVo batInfo)
    {
        this.Proxy.SendBettingInfo(batInfo);
    }
    private void PlayerBattle(int id)
    {
        this.Proxy.Fight(id);
    }

    private void PlayerChallenge(PlayerBattleBatVo batInfo)
    {
        // Sends only the target id and the two stake amounts. The other fields of the bet object
        // are not used.
        this.Proxy.Challenge(batInfo.batPlayerId, batInfo.batGemCount, batInfo.batGoldCount);
    }


    private void CheckHistory(PlayerBattleSiglePlayerInfoVo playerInfo)
    {
        // A null player is ignored and leaves the previous cache unchanged.
        if (playerInfo != null)
        {
            this.playerInfoCache = playerInfo;
            Proxy.GetHistoryServer(playerInfo);
        }
    }

    private void GetUserInfo(int playerId)
    {
        this.Proxy.GetUserInfoServer(playerId);           
    }


    private void RerardToggleSelected(int pageType)
    {
        // The page type index from the reward popup selects which duel ranking list the proxy
        // requests.
        this.Proxy.RewardGetDuelList(pageType);
    }

}
