/*
 * Manages saved battle replays. GetAll loads the list and caches it, Save and Remove update that
 * cache from their replies, Replay loads one record and hands it to the battle screens, and Rename
 * sends new titles. Save and Remove write into the cached list, so GetAll must have completed
 * before their replies arrive. Each reply is turned into a notification for the views.
 */
using System.Collections.Generic;
using JsonFx.Json;
using PureMVC.Patterns;
using System;

public class BattleReplayProxy : Proxy
{
    public new const string NAME = "BattleReplayProxy";

    /// <summary>
    /// Set by GetAll and copied onto the list reply, so the listener learns which mode the list was
    /// opened in.
    /// </summary>
    private BattleReplayEditMode m_editMode;
    private GetBattleReplayListVO m_vo;  //保存读取到的战报信息
    private int m_rmIndex;    //要删除的battlereplay的index

    public BattleReplayProxy()
        : base("BattleReplayProxy")
    {
    }

    /** 读取所有回放记录 */
    public void GetAll(BattleReplayEditMode editMode)
    {
        this.m_editMode = editMode;
        Dictionary<String, String> _params = new Dictionary<String, String>();
        _params.Add("action", "ReplayService.getReplays");
        DServerConnection.instance.Post<GetBattleReplayListVO>(
            "api/replay/getreplays.php", _params, OnGetAll, null);
    }

    private void OnGetAll(GetBattleReplayListVO vo)
    {
        this.m_vo = vo;
        // Copies the requested mode into the reply so the listener receives it together with the
        // data.
        this.m_vo.editMode = m_editMode;
        SendNotification("module_battle_replay_push", vo);
    }

    /** 播放某条记录 */
    public void Replay(int index)
    {
        Dictionary<String, String> _params = new Dictionary<String, String>();
        _params.Add("action", "ReplayService.load");
        _params.Add("index", index.ToString());
        DServerConnection.instance.Post<BattleReplayVO>(
            "api/replay/load.php", _params, OnReplay, null);
    }

    private void OnReplay(BattleReplayVO vo)
    {
        // A battle with a boss is replayed through the PVE path. Anything else, including a null
        // battle, goes to the PVP path, which also copies the battles list.
        if (vo.battle != null && vo.battle.boss != null)
        {
            PVEInfoVO pveInfoVO = new PVEInfoVO();
            pveInfoVO.success = vo.success;
            pveInfoVO.action = vo.action;
            pveInfoVO.battle = vo.battle;
            pveInfoVO.playerInfo = vo.playerInfo;
            SendNotification(
                "getBattleInfoOk",
                pveInfoVO);
        }
        else
        {
            PVPInfoVO pvpInfoVO = new PVPInfoVO();
            pvpInfoVO.success = vo.success;
            pvpInfoVO.action = vo.action;
            pvpInfoVO.battle = vo.battle;
            pvpInfoVO.battles = vo.battles;
            pvpInfoVO.playerInfo = vo.playerInfo;
            SendNotification(
                "getPvPBattleInfoOk",
                pvpInfoVO);
        }

        if (!string.IsNullOrEmpty(vo.bg))
        {
            // A background value containing '/' is passed to SetBackground; a bare name goes to
            // SetOTABackground.
            if (vo.bg.Contains("/"))
            {
                MainContainer.SetBackground(vo.bg);
            }
            else
            {
                MainContainer.SetOTABackground(vo.bg, true);
            }
        }
        if (!string.IsNullOrEmpty(vo.music))
        {
            SoundHelper.PlayBG(vo.music, true, 1);
        }
    }

    /** 将战役信息保存为战报 */
    public void Save(int index)
    {
        Dictionary<String, String> _params = new Dictionary<String, String>();
        _params.Add("action", "ReplayService.save");
        _params.Add("index", index.ToString());
        // The current background and music are stored with the replay so OnReplay can restore them
        // when it is played.
        _params.Add("bg", MainContainer.lastBGPath);
        _params.Add("music", SoundHelper.BGEventRecord);

        DServerConnection.instance.Post<SaveBattleReplayVO>(
            "api/replay/save.php", _params, OnSave, null);
    }

    private void OnSave(SaveBattleReplayVO vo)
    {
        // Swaps the saved replay into the cached list before notifying, keeping the cache in step
        // with the server.
        this.m_vo.Replace(vo.replay);
        SendNotification("module_battle_replay_save", vo.replay);
    }

    /** 删除一条战报 */
    public void Remove(int index)
    {
        // The index is stored because OnRemove receives only a BaseVO and must still know which
        // cached entry to drop.
        m_rmIndex = index;
        Dictionary<String, String> _params = new Dictionary<String, String>();
        _params.Add("action", "ReplayService.delete");
        _params.Add("index", index.ToString());
        DServerConnection.instance.Post<BaseVO>("api/replay/delete.php", _params, OnRemove, null);
    }

    private void OnRemove(BaseVO vo)
    {
        this.m_vo.Remove(m_rmIndex);
        SendNotification("module_battle_replay_remove", m_rmIndex);
    }

    /** 重命名*/
    public void Rename(Dictionary<int, String> rename)
    {
        Dictionary<String, String> _params = new Dictionary<String, String>();
        _params.Add("action", "ReplayService.rename");
        // The index-to-name map is sent as one JSON string parameter, so several entries can be
        // renamed in one request.
        _params.Add("rename", JsonWriter.Serialize(rename));
        DServerConnection.instance.Post<BaseVO>("api/replay/rename.php", _params, OnRename, null);
    }

    private void OnRename(BaseVO vo)
    {
        // A successful rename returns no data to show; it just closes the current module.
        SendNotification("popModuleStack");
    }
}
