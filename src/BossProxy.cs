/*
 * Loads boss lists and starts boss battles. GetBossList picks the service by quest type, and by
 * the QuestProxy flag sends either to a per-service PHP endpoint or to gateway.php. Lists other
 * than maze ones pass through QuestProxy.FixBossByQuestMode before being cached in bossListVO and
 * announced. Battle remembers the boss id and source for its reply handler, which tags the reply
 * and may log an event. AddBoss, RemoveBoss and GetBossCount edit and count the cached list
 * locally, adding the separate BossCount.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using PureMVC.Interfaces;
using PureMVC.Patterns;

public class BossProxy : Proxy
{
    public new const string NAME = "BossProxy";
    /// <summary>
    /// Holds the list from the last completed list request, also edited by AddBoss and RemoveBoss.
    /// A null list is treated as no bosses.
    /// </summary>
    public BossListVO bossListVO;

    int bossCount = 0;

    /// <summary>
    /// Negative values are clamped, e.g. setting -3 stores 0.
    /// </summary>
    public int BossCount
    {
        get
        {
            return bossCount;
        }
        set
        {
            bossCount = (value < 0) ? 0 : value;
        }
    }

    /// <summary>
    /// BattleComplteHandler logs the boss battle event only when this holds an id other than -1.
    /// </summary>
    int bossId = -1;

    public BossProxy()
        : base(NAME)
    {

    }

    public void GetBossList(QuestType questType, String mapId)
    {
        // Maze bosses use their own service and skip the quest-mode fix applied in complteHandler.
        if (questType == QuestType.mazeBoss)
        {
            GetMazeBossList();
            return;
        }

        Dictionary<String, String> dic = new Dictionary<String, String>();

        if (questType == QuestType.cityEvent)
        {
            dic.Add("action", "CityEventService.getBossList");
            // Only the city event request uses mapId, sent as eventId; other quest types ignore
            // it.
            dic.Add("eventId", mapId);

            if (QuestProxy.QUEST_SERVICE_POST)
            {
                DServerConnection.instance.Post<BossListVO>(
                    "api/cityevent/getbosslist.php",
                    dic,
                    complteHandler,
                    null
                );
            }
            else
            {
                DServerConnection.instance.Post<BossListVO>(
                    "gateway.php",
                    dic,
                    complteHandler,
                    null
                );
            }
        }
        else
        {
            dic.Add("action", "PVEService.getBossList");

            if (QuestProxy.QUEST_SERVICE_POST)
            {
                DServerConnection.instance.Post<BossListVO>(
                    "api/pve/getbosslist.php",
                    dic,
                    complteHandler,
                    null
                );
            }
            else
            {
                DServerConnection.instance.Post<BossListVO>(
                    "gateway.php",
                    dic,
                    complteHandler,
                    null
                );
            }

        }

    }

    public void GetMazeBossList()
    {
        Dictionary<String, String> dic = new Dictionary<String, String>();

        dic.Add("action", "MazeService.getBossList");
        DServerConnection.instance.Post<BossListVO>(
            "api/maze/getbosslist.php",
            dic,
            GetBossListComplete,
            null
        );
    }

    private void complteHandler(BossListVO vo)
    {
        // bossList is passed by ref so the fix can replace the array itself before it is cached.
        QuestProxy.FixBossByQuestMode(ref vo.bossList);
        GetBossListComplete(vo);
    }

    private void GetBossListComplete(BossListVO vo)
    {

        bossListVO = vo;

        Facade.SendNotification("getBossListOk", vo);
    }

    /// <summary>
    /// Source of the latest Battle call, written onto the reply's source field when that reply
    /// arrives.
    /// </summary>
    String mSource;

    public void Battle(int battleId, int finder, String source, int bossId, int deckId)
    {
        this.bossId = bossId;
        mSource = source;

        Dictionary<String, String> dic = new Dictionary<String, String>();

        dic.Add("action", "PVEService.battle");
        dic.Add("battleId", battleId.ToString());
        dic.Add("finder", finder.ToString());
        dic.Add("source", source.ToString());
        dic.Add("deckId", deckId.ToString());

        if (ApplicationProxy.GAME_SERVICE_POST)
        {
            DServerConnection.instance.Post<PVEInfoVO>(
                "api/pve/battle.php",
                dic,
                BattleComplteHandler,
                null
            );
        }
        else
        {
            DServerConnection.instance.Post<PVEInfoVO>(
                "gateway.php",
                dic,
                BattleComplteHandler,
                null
            );
        }
    }

    public void SubmitPoints(int battleId, int point)
    {
        Dictionary<String, String> dic = new Dictionary<String, String>();

        dic.Add("action", "PVEService.submitPoints");
        dic.Add("battleId", battleId.ToString());
        dic.Add("count", point.ToString());
        // Adds the click total read from DotsController at send time.
        dic.Add("totalClick", DotsController.totalClick.ToString());

        if (ApplicationProxy.GAME_SERVICE_POST)
        {
            DServerConnection.instance.Post<SubmitPointsRetVO>(
                 "api/pve/submitpoints.php", dic, SubmitPointsHandler, null);
        }
        else
        {
            DServerConnection.instance.Post<SubmitPointsRetVO>(
                "gateway.php", dic, SubmitPointsHandler, null);
        }
    }

    private void SubmitPointsHandler(SubmitPointsRetVO vo)
    {
        Facade.SendNotification("submitPointsReturn", vo);
    }

    private void BattleComplteHandler(PVEInfoVO vo)
    {
        vo.source = mSource;

        Facade.SendNotification("getBattleInfoOk", vo);

        // A battle that completes a city also raises the interstitial ad notification with the
        // city-completion trigger.
        if (vo.cityCompleting)
            SendNotification("notification_interstitial_ads_type", INTERSTITIALADS_TRIGGERTYPE.Completing_City);

        if (this.bossId != -1)
        {
            System.Collections.Hashtable hashtable = new System.Collections.Hashtable();
            hashtable["uid"] = PlayerInfoProxy.Instance().data.uid;
            hashtable["bossId"] = this.bossId;
            FBEventLogger.logEvent("quest_boss_battle", 1, hashtable);
        }
    }

    /// <summary>
    /// Sends the same PVEService.battle action as Battle, but reads the reply as PVPInfoVO and
    /// announces it under the robot notification. It records neither the source nor the boss id.
    /// </summary>
    public void BattleRobot(int battleId, int finder, String source, int deckId)
    {
        Dictionary<String, String> dic = new Dictionary<String, String>();

        dic.Add("action", "PVEService.battle");
        dic.Add("battleId", battleId.ToString());
        dic.Add("finder", finder.ToString());
        dic.Add("source", source.ToString());
        dic.Add("deckId", deckId.ToString());

        if (ApplicationProxy.GAME_SERVICE_POST)
        {
            DServerConnection.instance.Post<PVPInfoVO>(
                "api/pve/battle.php",
                dic,
                BattleRobotComplteHandler,
                null
            );
        }
        else
        {
            DServerConnection.instance.Post<PVPInfoVO>(
                "gateway.php",
                dic,
                BattleRobotComplteHandler,
                null
            );
        }
    }

    private void BattleRobotComplteHandler(PVPInfoVO vo)
    {
        Facade.SendNotification("getBattleRobotInfoOk", vo);
    }

    public void AddBoss(BossItemVO bossItemVO)
    {
        if (bossItemVO == null)
        {
            return;
        }
        if ((bossListVO == null) || (bossListVO.bossList == null))
        {
            bossListVO = new BossListVO
            {
                bossList = new[] { bossItemVO }
            };
        }
        else
        {
            // Arrays have a fixed size, so the list is copied into one that is one slot longer.
            // For example, 2 bosses give a 3-slot array with the new boss at index 2.
            var length = bossListVO.bossList.Length;
            var bossArray = new BossItemVO[length + 1];
            Array.Copy(bossListVO.bossList, bossArray, length);
            bossArray[length] = bossItemVO;
            bossListVO.bossList = bossArray;
        }
    }

    public void RemoveBoss(BossItemVO bossitemVO)
    {
        if ((bossListVO == null) || (bossListVO.bossList == null))
        {
            return;
        }
        var bossArray = bossListVO.bossList;
        // Drops every entry whose bossId matches, not just the first.
        bossListVO.bossList =
            Array.FindAll(bossArray,
                          bossItem => !(bossItem.bossId == bossitemVO.bossId)
            );
        // An empty result is stored as null, so AddBoss and GetBossCount treat it like a missing
        // list.
        if (bossListVO.bossList.Length <= 0)
        {
            bossListVO.bossList = null;
        }
    }

    public int GetBossCount()
    {
        if ((bossListVO == null) || (bossListVO.bossList == null))
        {
            return bossCount;
        }
        // Counts cached bosses plus BossCount, e.g. 2 listed and BossCount 3 give 5. With no list,
        // only BossCount is returned.
        return bossListVO.bossList.Length + bossCount;
    }
}
