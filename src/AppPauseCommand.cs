/*
 * Reacts to a pause notification whose body is a bool: true runs the going-inactive path and false
 * the resume path, which is empty. The inactive path clears every scheduled local push and
 * collects PushVO entries from the player, boss and home proxies. Each entry needs its own
 * PlayerPrefsProxy toggle and a delay above 30 seconds. The list is then sorted by date and each
 * available entry is scheduled through PushMgr. Last, the app quits if
 * EscapeResponseManager.QuitGame is set.
 */
using UnityEngine;
using System.Collections.Generic;
using PureMVC.Patterns;
using PureMVC.Interfaces;
using PrivetorLab.KPush;

public class AppPauseCommand : SimpleCommand
{
    public AppPauseCommand()
    {

    }

    public override void Execute(INotification notification)
    {
        // Unboxing throws if the body is null or not a bool, so senders must always pass one.
        if ( ((bool)notification.Body) )
        {
            appBecameDeActive();
        }
        else 
        {
            appBecameActive();
        }
    }

    private void appBecameActive() 
    {
    }

    private void appBecameDeActive() 
    {
        // Clearing first means each pause replaces the earlier schedule instead of adding to it.
        PrivetorLab.KPush.PushMgr.clearAllLocalPush();
        
        int time;
        List<PushVO> pushVoList = new List<PushVO>();
        PlayerPrefsProxy prefs = Facade.RetrieveProxy("PlayerPrefsProxy") as PlayerPrefsProxy;
        // Returning here leaves no pushes scheduled and also skips the quit step at the end.
        if (prefs == null)
        {
            return;
        }


        //体力新鲜
        PlayerInfoProxy pip = Facade.RetrieveProxy("PlayerInfoProxy") as PlayerInfoProxy;
        if (pip != null && pip.data != null)
        {
            PlayerInfo playerInfo = pip.data;
            // Seconds since the player data was stamped, on the same realtimeSinceStartup clock,
            // subtracted from each countdown below.
            float cost = Time.realtimeSinceStartup - playerInfo.fixData.updateTime;
            // Example: max 10, current 7, speed 300, recover 120, cost 20 gives
            // (10-7-1)*300+120-20 = 700 seconds.
            float ap = (playerInfo.MaxAPFromQuestMode - playerInfo.APFromQuestMode - 1) * playerInfo.APRecoverSpeedFromQuestMode + playerInfo.APRecoverFromQuestMode - cost;
            // The cast truncates and +1 rounds a positive fraction up, so 700.4 becomes 701.
            time = (int)ap + 1;

            // A full bar gives a negative time, and anything 30 seconds or less is not worth a
            // notification, so both are dropped.
            if (time > 30 && prefs.PushAPRecovery)
                pushVoList.Add(new PushVO(DataStr.getString("push.restore.stamina"), time));
    
            //魔法新鲜
            float bp = (playerInfo.MaxBPFromQuestMode - playerInfo.BPFromQuestMode - 1) * playerInfo.BPRecoverSpeedFromQuestMode + playerInfo.BPRecoverFromQuestMode - cost;
            time = (int)bp + 1;
            //magic recover
            if (time > 30 && prefs.PushBPRecovery)
                pushVoList.Add(new PushVO(DataStr.getString("push.restore.mana"), time));

            //月卡过期
            time = pip.SecondsLeftByMonthVIP() - 86400; //提前一天通知

            // With the one-day lead subtracted, a card with a day or less left (plus 30 seconds)
            // gets no push.
            if (time > 30 && prefs.PushMonthlyCard)
                pushVoList.Add(new PushVO(DataStr.getString("push.monthlyCard.expired"), time));
        }

        //boss即将结束
        BossProxy bp1 = Facade.RetrieveProxy("BossProxy") as BossProxy;
        if (bp1 != null && bp1.bossListVO != null && bp1.bossListVO.bossList != null && bp1.bossListVO.bossList.Length > 0)
        {
            ApplicationProxy appPro = Facade.RetrieveProxy("ApplicationProxy") as ApplicationProxy;
            // Only the first boss in the list is checked.
            BossItemVO boss = bp1.bossListVO.bossList[0];
            // Subtracting 600 fires the push ten minutes before the boss's die time, measured
            // against the app's game clock.
            time = (int)(boss.dieTime - appPro.gameTime - 600);
            if (time > 30 && prefs.PushBossEnd)
                pushVoList.Add(new PushVO(DataStr.getLocalString("push.BossEnd"), time));
        }

        HomeProxy hp = Facade.RetrieveProxy("HomeProxy") as HomeProxy;
        if (hp != null && hp.loadInfoVO != null)
        {
            LoadInfoVO liv = hp.loadInfoVO;
            // Elapsed whole seconds since the home data's fixTime, subtracted from every sec2
            // countdown below.
            int delay = (int)(Time.realtimeSinceStartup - hp.loadInfoVO.fixTime);

            //boss塔体力新鲜
            time = liv.sec2TowerEndurance - delay;
            // The same pattern repeats for each event: countdown minus delay, kept only above 30
            // seconds and when its toggle is on.
            if (time > 30 && prefs.PushBTRecovery)
                pushVoList.Add(new PushVO(DataStr.getString("push.restore.bossTower"), time));
            //gvg准备中
            time = liv.sec2GvgDeploy - delay;
            if (time > 30 && prefs.PushGVGPrepare)
                pushVoList.Add(new PushVO(DataStr.getString("push.gvg.readyFight"), time));

            time = liv.sec2GvgBattle - delay;
            if (time > 30 && prefs.PushGVGStart)
                pushVoList.Add(new PushVO(DataStr.getString("push.gvg.start"), time));

            time = liv.sec2GvgReward - delay;
            if (time > 30 && prefs.PushGVGReward)
                pushVoList.Add(new PushVO(DataStr.getString("push.gvg.reward"), time));

            //cave expedition开始
            time = liv.sec2CeStart - delay;
            if (time > 30 && prefs.PushCEStart)
                pushVoList.Add(new PushVO(DataStr.getString("push.CE.start"), time));

            //cave expedition沙盗结束
            time = liv.sec2CeSweepingEnd - delay;
            if (time > 30 && prefs.PushCERushEnd)
                pushVoList.Add(new PushVO(DataStr.getString("push.CERush.finish"), time));

            //3v3开始
            time = liv.sec2RoundArenaStart - delay;
            if (time > 30 && prefs.PushArenaStart)
                pushVoList.Add(new PushVO(DataStr.getString("push.3V3.start"), time));
        }

        //排序处理下推送列表才能依次推送
        if(pushVoList.Count > 1)
        {
            // The comparer orders entries by ascending date; List.Sort is not stable, so entries
            // with equal dates may come in either order.
            pushVoList.Sort(sortPushByDate);
        }

        for (int i = 0; i < pushVoList.Count; i++)
        {
            // Entries whose available flag is false stay in the list but are never scheduled.
            if (pushVoList[i].available)
                PrivetorLab.KPush.PushMgr.localPush(pushVoList[i]);
        }

        //退出游戏
        if (EscapeResponseManager.QuitGame)
        {
            // Quitting comes after scheduling so the pushes are registered before the app exits.
            Application.Quit();
        }
    }

    private int sortPushByDate(PushVO vo1, PushVO vo2)
    {
        // Earlier dates sort first.
        return vo1.date.CompareTo(vo2.date);
    }
}
