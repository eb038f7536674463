/*
 * Sends dragon-nest requests (enter, VS info, battle) to their own PHP endpoints and forwards each
 * typed reply as a notification. GetVSInfo records the chosen dragon from its arguments and hands
 * VersusAnimMediator both this method and those arguments before posting.
 */
using System.Collections.Generic;
using PureMVC.Patterns;

public class DragonNestProxy : Proxy
{
    public new const string NAME = "DragonNestProxy";

    /// <summary>
    /// Set by GetVSInfo from args[0]; only that method reads it.
    /// </summary>
    DragonNestItemVO mCurDragon;

    public DragonNestProxy()
        : base(NAME)
    {
    }

    public void RequestDragonNest()
    {
        Dictionary<string, string> parames = new Dictionary<string, string>();
        parames.Add("action", "DragonService.enter");
        DServerConnection.instance.Post<DragonNestVO>("api/dragon/enter.php", parames, OnRequestDragonNest);
    }

    void OnRequestDragonNest( DragonNestVO vo)
    {
        SendNotification("module_dragon_nest", vo);
    }

    /// <summary>
    /// 获取VS动画界面数据
    /// </summary>
    public void GetVSInfo(object[] args)
    {
        // args[0] is expected to be a DragonNestItemVO, whose battleId is sent as "boss".
        mCurDragon = args[0] as DragonNestItemVO;
        VersusAnimMediator.RequestAction = GetVSInfo;
        VersusAnimMediator.args = args;
        Dictionary<string, string> parames = new Dictionary<string, string>();
        parames.Add("action", "VSService.getVSInfo");
        parames.Add("boss", mCurDragon.battleId.ToString());
        DServerConnection.instance.Post<VersusVO>("api/vs/getvsinfo.php", parames, OnGetVSInfo);
    }

    /// <summary>
    /// 获取VS信息,显示动画界面时用到
    /// </summary>
    /// <param name="vo"></param>
    private void OnGetVSInfo(VersusVO vo)
    {
        // Flags the reply as a dragon-nest fight before FixData runs and the versus animation is
        // notified.
        vo.isDragonNest = true;
        vo.FixData();
        SendNotification("module_versus_anim", vo);
    }

    /// <summary>
    /// 打援军
    /// </summary>
    public void Battle(BossItemVO boss, int deckId, bool mutipleSkip = false)
    {
        Dictionary<string, string> parames = new Dictionary<string, string>();
        parames.Add("action", "DragonService.battle");
        parames.Add("dragon", boss.battleId.ToString());
        // Tags the source as "dragon." plus the boss id, e.g. bossId 12 gives "dragon.12".
        parames.Add("source", "dragon." + boss.bossId);
        parames.Add("finder", boss.finder.ToString());
        parames.Add("deckId", deckId.ToString());
        // bool.ToString sends "True" or "False".
        parames.Add("skip", mutipleSkip.ToString());
        DServerConnection.instance.Post<PVEInfoVO>("api/dragon/battle.php", parames, OnBattle);
    }

    /// <summary>
    /// 请求战斗信息返回处理
    /// </summary>
    /// <param name="vo"></param>
    private void OnBattle(PVEInfoVO vo)
    {
        // Switches the background music before listeners receive the battle info.
        SoundHelper.PlayBG("MUS/Battle/Idle", true, 1);
        SendNotification("getBattleInfoOk", vo);
    }
}
