/*
 * Drives play on a boss tower floor against the server. The proxy holds the floor, the player's
 * current cell (from), the destination (to), a step count and the last target cell. Enter, move,
 * interact and battle replies reset from and to to the server's player cell and zero the count
 * through ResetMove. Callers step the player with SetTo and IncreaseCount, then Move sends the
 * walk, or Interact acts on a cell; its reply may lead to GetVSInfo and then Battle or
 * BattleRobot, or to Exit. Enter, Exit, Interact and BattleRobot raise a screen mask that their
 * handlers lower.
 */
using System;
using System.Collections.Generic;
using PureMVC.Patterns;
using System.Text;

public class BossTowerMapProxy : Proxy
{
    public new const string NAME = "BossTowerMapProxy";

    /// <summary>
    /// Set locally by Enter, then replaced by the floor id the server returns.
    /// </summary>
    private int floorId;
    private int target;
    private int from;
    private int to;
    /// <summary>
    /// Steps taken since the last reset. Move sends nothing while this is zero unless skipcheck is
    /// set.
    /// </summary>
    private int count;

    /// <summary>
    /// Background names kept from the request so the matching reply can be stamped with them.
    /// </summary>
    private string versusBg, battleBg;

    public BossTowerMapProxy()
        : base(NAME)
    {
    }

    /** 步数计数增加 */
    public void IncreaseCount()
    {
        ++this.count;
    }

    /** 进入层 */
    public void Enter(int floorId = 0)
    {
        //防止消息交错.

        MainContainer.ShowScreenMask(true, false, false, null, null, 0.6f);
        // Stored before the request so Exit and Move have a floor even before the reply; the
        // reply's floorId then overrides it.
        this.floorId = floorId;
        Dictionary<String, String> _params = new Dictionary<String, String>();
        _params.Add("action", "TowerService.enter");
        _params.Add("floorId", floorId.ToString());
        DServerConnection.instance.Post<BossTowerMapEnterVO>(
            "api/tower/enter.php", _params, HandleEnterComplteHandler, null);
    }

    private void HandleEnterComplteHandler(BossTowerMapEnterVO vo)
    {
        MainContainer.ShowScreenMask(false, false, false, null, null, 0.6f);
        this.floorId = vo.floorId;
        ResetMove(vo.playerIndex);
        // Sends the floor and limit joined by '.', e.g. floor 3 with limit 5 gives "3.5".
        this.SendNotification(
            "tower_map_udpate_limit",
            vo.floorId + "." + vo.limit);
        SendNotification("notification_boss_tower_map_enter_reply", vo);
    }

    /** 退出层 */
    public void Exit(int endurance)
    {
        MainContainer.ShowScreenMask(true, false, false, null, null, 0.6f);

        Dictionary<String, String> _params = new Dictionary<String, String>();
        _params.Add("action", "TowerService.exitFloor");
        _params.Add("floorId", this.floorId.ToString());
        _params.Add("endurance", endurance.ToString());
        DServerConnection.instance.Post<BossTowerMapExitVO>(
            "api/tower/exitfloor.php", _params, HandleExitCompleteHandler, null);
    }

    private void HandleExitCompleteHandler(BossTowerMapExitVO vo)
    {
        MainContainer.ShowScreenMask(false, false, false, null, null, 0.6f);
        //顶栏中的Extra Reward应该在层完成时立即增加。
        this.SendNotification(
            "tower_map_udpate_star_count", vo.starCount);
        SendNotification("notification_boss_tower_map_exit_reply", vo);
    }

    /** 移动到某个格子 */
    public void Move(int endurance, bool skipcheck, ICollection<uint> explored)
    {
        // With no steps counted there is no walk to send, unless skipcheck forces the request.
        if (!skipcheck && this.count == 0)
        {
            return;
        }
        Dictionary<String, String> _params = new Dictionary<String, String>();
        _params.Add("action", "TowerService.interact");
        _params.Add("floorId", this.floorId.ToString());
        _params.Add("from", this.from.ToString());
        _params.Add("to", this.to.ToString());
        _params.Add("count", this.count.ToString());
        _params.Add("endurance", endurance.ToString());
        // Explored cells are sent as comma-separated text, e.g. 4, 7 and 9 give "4,7,9"; an empty
        // collection gives an empty string.
        StringBuilder sb = new StringBuilder();
        int xx = 0;
        foreach (uint x in explored)
        {
            if (xx > 0)
            {
                sb.Append(",");
            }
            sb.Append(x.ToString());
            ++xx;
        }
        _params.Add("checkData", sb.ToString());
        DServerConnection.instance.Post<BossTowerMapInteractVO>(
            "api/tower/interact.php", _params, HandleMoveCompleteHandler, null);
    }

    private void HandleMoveCompleteHandler(BossTowerMapInteractVO vo)
    {
        // The server's player cell becomes the new starting point, and the step count restarts at
        // 0.
        ResetMove(vo.playerIndex);
        SendNotification("notification_boss_tower_map_interact_reply", vo);
    }

    /** 与cell进行互动 */
    public void Interact(int to, int target, int endurance, ICollection<uint> explored)
    {
        MainContainer.ShowScreenMask(true, false, false, null, null, 0.6f);
        // Kept so the reply handler can ask for the versus info of this cell.
        this.target = target;
        Dictionary<String, String> _params = new Dictionary<String, String>();
        _params.Add("action", "TowerService.interact");
        _params.Add("floorId", floorId.ToString());
        _params.Add("from", from.ToString());
        // Uses the to argument here, not the stored to field.
        _params.Add("to", to.ToString());
        _params.Add("target", target.ToString());
        _params.Add("count", count.ToString());
        _params.Add("endurance", endurance.ToString());
        StringBuilder sb = new StringBuilder();
        int x = 0;
        foreach (uint y in explored)
        {
            if (x > 0)
            {
                sb.Append(",");
            }
            sb.Append(y.ToString());
            ++x;
        }
        _params.Add("checkData", sb.ToString());

        DServerConnection.instance.Post<BossTowerMapInteractVO>(
            "api/tower/interact.php",
            _params,
            HandleInteractComplteHandler,
            null
        );

    }

    private void HandleInteractComplteHandler(BossTowerMapInteractVO vo)
    {
        MainContainer.ShowScreenMask(false, false, false, null, null, 0.6f);
        ResetMove(vo.playerIndex);

        switch (vo.type)
        {
            case BossTowerMapInteractType.boss:
            case BossTowerMapInteractType.robot:
                // Boss and robot cells first fetch versus info for the stored target, using a
                // background chosen by GDSProxy for this floor.
                GetVSInfo(new object[] { 
                    floorId, 
                    this.target, 
                    GDSProxy.Instance.GetBossTowerVSBg(1, floorId) });
                break;
            case BossTowerMapInteractType.chest:
                SendNotification("notification_tower_map_show_extra_reward", vo);
                break;
            case BossTowerMapInteractType.exit:
                // When every treasure and every boss on the floor is done, the floor is exited at
                // once with the top bar's endurance; otherwise the player is asked first.
                if (vo.state.treasureNum == vo.state.treasureNumMax &&
                    vo.state.bossNum == vo.state.bossNumMax)
                {
                    this.Exit(TowerMapTopBar.endurance);
                }
                else
                {
                    SendNotification("notification_boss_tower_map_ask_exit");
                }
                break;
        }

        // Sent after the switch for every reply type, in addition to any notification chosen
        // above.
        SendNotification("notification_boss_tower_map_interact_reply", vo);
    }

    /** 获取VS信息 */
    public void GetVSInfo(object[] args)
    {
        // Registers this method and its arguments with VersusAnimMediator so the same request can
        // be issued again from there.
        VersusAnimMediator.RequestAction = GetVSInfo;
        VersusAnimMediator.args = args;
        // args must hold boxed ints for the floor and cell at indexes 0 and 1 and a background at
        // index 2; other types fail the casts.
        int floorId = (int)args[0];
        int cell = (int)args[1];
        string bg = args[2].ToString();
        this.versusBg = bg;
        Dictionary<String, String> _params = new Dictionary<String, String>();
        _params.Add("action", "TowerService.getVSInfo");
        _params.Add("floorId", floorId.ToString());
        _params.Add("target", cell.ToString());
        DServerConnection.instance.Post<VersusVO>(
            "api/tower/vs.php",
            _params,
            HandleGetVSInfoComplteHandler,
            null
        );
    }
    private void HandleGetVSInfoComplteHandler(VersusVO vo)
    {
        if (vo != null && vo.bosstower != null)
        {
            // Attaches the background chosen by the caller to the reply for the versus animation.
            vo.bosstower.versusBg = this.versusBg;
        }
        SendNotification("module_versus_anim", vo);
        SendNotification("notification_boss_tower_map_getvs_reply", vo);
    }

    /** 战斗 */
    public void Battle(int floorId, int target, string battlebg, int deckId)
    {
        this.battleBg = battlebg;
        Dictionary<String, String> _params = new Dictionary<String, String>();
        _params.Add("action", "TowerService.battle");
        _params.Add("floorId", floorId.ToString());
        _params.Add("target", target.ToString());
        _params.Add("deckId", deckId.ToString());
        DServerConnection.instance.Post<PVEInfoVO>(
            "api/tower/battle.php",
            _params,
            HandleBattleComplteHandler,
            null
        );
    }
    private void HandleBattleComplteHandler(PVEInfoVO vo)
    {
        if (vo != null && vo.bossTowerMapInfo != null)
        {
            vo.bossTowerMapInfo.battleBg = this.battleBg;
        }
        this.ResetMove(vo.bossTowerMapInfo.playerIndex);
        // Marks the reply as a tower battle for listeners of getBattleInfoOk.
        vo.source = "bosstower";
        SendNotification("getBattleInfoOk", vo);
        SendNotification("notification_boss_tower_map_battle_reply", vo);
    }

    /** 与Robot战斗 */
    public void BattleRobot(int floorId, int target, string battlebg, int deckId)
    {
        this.battleBg = battlebg;
        MainContainer.ShowScreenMask(true, false, false, null, null, 0.6f);
        Dictionary<String, String> _params = new Dictionary<String, String>();
        // Same action and endpoint as Battle, but the reply is read as PVPInfoVO and announced as
        // a robot battle.
        _params.Add("action", "TowerService.battle");
        _params.Add("floorId", floorId.ToString());
        _params.Add("target", target.ToString());
        _params.Add("deckId", deckId.ToString());

        DServerConnection.instance.Post<PVPInfoVO>(
            "api/tower/battle.php",
            _params,
            HandleBattleRobotComplteHandler,
            null
            );
    }

    private void HandleBattleRobotComplteHandler(PVPInfoVO vo)
    {
        if (vo != null && vo.bossTowerMapInfo != null)
        {
            vo.bossTowerMapInfo.battleBg = this.battleBg;
        }
        MainContainer.ShowScreenMask(false, false, false, null, null, 0.6f);
        this.ResetMove(vo.bossTowerMapInfo.playerIndex);
        SendNotification(
            "getBattleRobotInfoOk",
            vo);
        SendNotification(
            "notification_boss_tower_map_battle_robot_reply",
            vo);
    }

    /** 修改to */
    public void SetTo(int to)
    {
        this.to = to;
    }

    /// <summary>
    /// Leaves no pending walk: from and to both equal the player's cell.
    /// </summary>
    private void ResetMove(int playerIndex)
    {
        this.from = playerIndex;
        this.to = from;
        this.count = 0;
    }
}
