/*
 * Sends the quest requests for maps, areas, moves, entering, completion rewards and city event
 * rankings, and turns each reply into a notification. The endpoint follows the QuestType and the
 * QUEST_SERVICE_POST flag. Map replies, and area replies that use the default handler, are first
 * filtered by FixBossByQuestMode, so only bosses of the current normal or nightmare mode remain.
 * GetMaps keeps its focus city in mFocusCity for the reply handler, which also stores the map list
 * in VO. World boss calls always use their own endpoint, whatever the flag.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using PureMVC.Interfaces;
using PureMVC.Patterns;
using PureMVC.Core;
using System.Linq;
using Fenverix.Pandora;

/// <summary>
/// QuestProxy. 主要功能包括：副本查询、副本线路查询、移动、切换地图...
/// </summary>
public class QuestProxy : Proxy
{
    public new const string NAME = "QuestProxy";
    /// <summary>
    /// Set by each GetMaps call and read when its reply arrives; a second call before that reply
    /// replaces it.
    /// </summary>
    string mFocusCity;

    public QuestProxy() : base(NAME) { }

    /// <summary>
    /// 副本接口使用Post方式
    /// </summary>
    public static bool QUEST_SERVICE_POST = true;

    /// <summary>
    /// 透射掉剔除不属于当前进度数据
    /// </summary>
    public static void FixBossByQuestMode(ref BossItemVO[] bossList)
    {
        // A null array is left as is; otherwise the array is replaced, through ref, by a filtered
        // copy.
        if(bossList != null)
        {
            List<BossItemVO> _newBossList = new List<BossItemVO>();
            for (int i = 0; i < bossList.Length; i ++ )
            {
                BossItemVO _boss = bossList[i];
                // Worked example: in nightmare mode, quests "2_5", "1_3" and "0_7" keep only
                // "2_5"; in any other mode "2_5" is dropped and the other two are kept. Quests
                // with any other prefix are always kept.
                if (_boss.quest.StartsWith("2_")
                    && PlayerPrefsProxy.crtQuestMode != QuestMode.EQM_Nightmare
                    )
                    continue;
                if ((_boss.quest.StartsWith("1_") || _boss.quest.StartsWith("0_")) 
                    && PlayerPrefsProxy.crtQuestMode == QuestMode.EQM_Nightmare
                    )
                    continue;
                _newBossList.Add(_boss);
            }
            bossList = _newBossList.ToArray();
        }
    }

    /// <summary>
    /// 获取本服副本列表. API: gateway.php
    /// </summary>
    public void GetMaps(string focusCity = null)
    {
        mFocusCity = focusCity;

        var _parameter = new Dictionary<string, string>();
        _parameter.Add("action", "QuestService.getMaps");
        // Nightmare asks for map list "2", and any other mode asks for "0".
        _parameter.Add("id", (PlayerPrefsProxy.crtQuestMode == QuestMode.EQM_Nightmare) ? "2" : "0");
        // When QUEST_SERVICE_POST is false, this call and the other quest and city event calls
        // post the same parameters to gateway.php instead.
        if (QUEST_SERVICE_POST)
            DServerConnection.instance.Post<MapListVO>("api/quest/getmaps.php", _parameter, GetMapsComplteHandler);
        else
            DServerConnection.instance.Post<MapListVO>("gateway.php", _parameter, GetMapsComplteHandler);
    }
    void GetMapsComplteHandler(MapListVO vo)
    {
        vo.FixData();//修复客户端报错的原因
        PlayerInfoProxy _playerInfoProxy = Facade.RetrieveProxy("PlayerInfoProxy") as PlayerInfoProxy;
        // With an active sweep, the reply goes to the sweep flow: no map notifications are sent
        // and VO is not updated.
        if (vo.success && vo.sweep != null && vo.sweep.sweepstate != 0)
        {
            CityEventSweepProxy.Instance.RequestSweepEnterInfo(vo.sweep.eventId.ToString());
        }
        else
        {
            if (_playerInfoProxy != null) //提取自新地图提前解锁标记位的信息
            {
                //确认新地图状况
                int _key = 3;
                if (vo.QuestModeLockedFlag == 1)
                    _key |= 4;
                _playerInfoProxy.UpdateQuestModeLockedFlag(_key);//数据更新
            } 
            //剔除不属于当前进度的数据
            FixBossByQuestMode(ref vo.bossList);
            // The focus notification is sent before mapListReply, and VO is set only after both,
            // so listeners still see the previous list in VO.
            if (!string.IsNullOrEmpty(mFocusCity))
                SendNotification("focus_city_on_map_with_type", vo, mFocusCity);
            SendNotification("mapListReply", vo);
            VO = vo;
        }
    }

    /// <summary>
    /// 保存获取地图返回数据
    /// </summary>
    public MapListVO VO{ get ; private set; }

    /// <summary>
    /// 获取指定地图线路列表. API: gateway.php
    /// </summary>
    public void GetAreas(string id, QuestType type, CompleteCallBack<AreaListVO> callback = null)
    {
        // Without a callback, the reply is boss-filtered and sent as areaListReply; a given
        // callback receives the unfiltered reply.
        callback = callback ?? GetAreasComplteHandler;
        var _parameter = new Dictionary<string, string>();
        if (type == QuestType.cityEvent)
		{
            _parameter.Add("action", "CityEventService.getAreas");
            // City events send the id under eventId, and the other types send it as id.
            _parameter.Add("eventId", id);
            if (QUEST_SERVICE_POST)
                DServerConnection.instance.Post<AreaListVO>("api/cityevent/getareas.php", _parameter, callback);
            else
                DServerConnection.instance.Post<AreaListVO>("gateway.php", _parameter, callback);
        }
        else if (type == QuestType.worldBoss)
		{
			_parameter.Add("action","WorldBossService.getAreas");
			_parameter.Add("id",id);
			DServerConnection.instance.Post<AreaListVO>("api/worldboss/getareas.php", _parameter, callback);
		}
        else
		{
            _parameter.Add("action", "QuestService.getAreas");
            _parameter.Add("id", id);

            if (QUEST_SERVICE_POST)
                DServerConnection.instance.Post<AreaListVO>("api/quest/getareas.php", _parameter, callback);
            else
                DServerConnection.instance.Post<AreaListVO>("gateway.php", _parameter, callback);
		}
    }
    void GetAreasComplteHandler(AreaListVO vo)
    {
        //剔除不属于当前进度的数据
        FixBossByQuestMode(ref vo.bossList);
        SendNotification("areaListReply", vo);
    }

    /// <summary>
    /// 获取活动任务排名奖励 
    /// </summary>
    public void GetCityEventRankRewards(string eventId)
    {
        // Rank rewards and the rank list both key the event by eventId.
        var _parameter = new Dictionary<string, string>();
        _parameter.Add("action", "CityEventService.getRankRewards");
        _parameter.Add("eventId", eventId);
        if (QUEST_SERVICE_POST)
            DServerConnection.instance.Post<CityEventRankRewardsVO>("api/cityevent/getrankrewards.php", _parameter, GetCityEventRankRewardsComplete);
        else
            DServerConnection.instance.Post<CityEventRankRewardsVO>("gateway.php", _parameter, GetCityEventRankRewardsComplete);
    }

    public void GetCityEventRankRewardsComplete(CityEventRankRewardsVO vo)
    {
        SendNotification("city_event_get_rank_rewards_list_reply", vo);
    }

    /// <summary>
    /// 获取活动任务排行榜
    /// </summary>
    public void GetCityEventLeadBoard(string eventId)
    {
        var _parameter = new Dictionary<string, string>();
        _parameter.Add("action", "CityEventService.getRankList");
        _parameter.Add("eventId", eventId);
        if (QUEST_SERVICE_POST)
            DServerConnection.instance.Post<ArenaRankingListVO>("api/cityevent/getranklist.php", _parameter, GetCityEventLeadBoardComplete);
        else
            DServerConnection.instance.Post<ArenaRankingListVO>("gateway.php", _parameter, GetCityEventLeadBoardComplete);
    }

    public void GetCityEventLeadBoardComplete(ArenaRankingListVO vo)
    {
        // mergeSelfData runs before listeners see the ranking.
        vo.mergeSelfData();
        SendNotification("get_city_event_leadboard_reply", vo);
    }

    /// <summary>
    /// 点击一批万险降临点触发行走路线，并显示战斗. API: gateway.php
    /// </summary>
    public void Move(string id, QuestType type)
    {
        var _parameter = new Dictionary<string, string>();
        _parameter.Add("id", id);
        // ignoreRetry is sent with every move, whatever the quest type.
        _parameter.Add("ignoreRetry", "true");

        if (type == QuestType.cityEvent)
        {
            _parameter.Add("action", "CityEventService.move");
            if (QUEST_SERVICE_POST)
                DServerConnection.instance.Post<QuestMoveVO>("api/cityevent/move.php", _parameter, MoveCompleteHandler);
            else
                DServerConnection.instance.Post<QuestMoveVO>("gateway.php", _parameter, MoveCompleteHandler);
        }
        else if (type == QuestType.worldBoss)
        {
            _parameter.Add("action", "WorldBossService.move");
            DServerConnection.instance.Post<QuestMoveVO>("api/worldboss/move.php", _parameter, MoveCompleteHandler);
        }
        else
        {
            _parameter.Add("action", "QuestService.move");
            if (QUEST_SERVICE_POST)
                DServerConnection.instance.Post<QuestMoveVO>("api/quest/move.php", _parameter, MoveCompleteHandler);
            else
                DServerConnection.instance.Post<QuestMoveVO>("gateway.php", _parameter, MoveCompleteHandler);
        }
    }
    void MoveCompleteHandler(QuestMoveVO vo)
    {
        SendNotification("moveReply", vo);
    }

    /// <summary>
    /// 进入任务，触发战斗. API: gateway.php
    /// </summary>
    public void EnterQuest(string id, QuestType type = QuestType.quest)
    {
        var _parameter = new Dictionary<string, string>();
        // Only the id and the action are sent; the action and the endpoint follow the type, which
        // defaults to normal quests.
        _parameter.Add("id", id);

        if (type == QuestType.cityEvent)
        {
            _parameter.Add("action", "CityEventService.enter");
            if (QUEST_SERVICE_POST)
                DServerConnection.instance.Post<QuestEnterVO>("api/cityevent/enter.php", _parameter, EnterCompleteHandler);
            else
                DServerConnection.instance.Post<QuestEnterVO>("gateway.php", _parameter, EnterCompleteHandler);
        }
        else if (type == QuestType.worldBoss)
        {
            _parameter.Add("action", "WorldBossService.enter");
            DServerConnection.instance.Post<QuestEnterVO>("api/worldboss/enter.php", _parameter, EnterCompleteHandler);
        }
        else
        {
            _parameter.Add("action", "QuestService.enter");
            if (QUEST_SERVICE_POST)
                DServerConnection.instance.Post<QuestEnterVO>("api/quest/enter.php", _parameter, EnterCompleteHandler);
            else
                DServerConnection.instance.Post<QuestEnterVO>("gateway.php", _parameter, EnterCompleteHandler);
        }
    }

    void EnterCompleteHandler(QuestEnterVO vo)
    {
        // Replies without success send no enterQuest notification.
        if (vo.success)
        {
            SendNotification("enterQuest", vo);
        }
    }

    /// <summary>
    /// 进入任务，触发战斗. API: gateway.php
    /// </summary>
    public void EnterCityEventQuest(string id, string areaId)
    {
        // Unlike EnterQuest, this always posts to gateway.php and sends both an event id and an
        // area id; its reply goes through the same success check.
        var _parameter = new Dictionary<string, string>();
        _parameter.Add("action", "CityEventService.enter");
        _parameter.Add("eventId", id);
        _parameter.Add("areaId", areaId);
        DServerConnection.instance.Post<QuestEnterVO>("gateway.php", _parameter, EnterCompleteHandler);
    }

    /// <summary>
    /// 领取所有城市完成奖励. API: gateway.php
    /// </summary>
    public void ClaimQeustRewards(string id)
    {
        var _parameter = new Dictionary<string, string>();
        _parameter.Add("action", "QuestService.claimFullReward");
        _parameter.Add("id", id);
        // The reply is an area list, but unlike GetAreas, no boss filtering is done before
        // questCompletionReward.
        if (QUEST_SERVICE_POST)
            DServerConnection.instance.Post<AreaListVO>("api/quest/claimfullreward.php", _parameter, ClaimQeustRewardsCB);
        else
            DServerConnection.instance.Post<AreaListVO>("gateway.php", _parameter, ClaimQeustRewardsCB);
    }
    void ClaimQeustRewardsCB(AreaListVO vo)
    {
        SendNotification("questCompletionReward", vo);
    }
}
