/*
 * Sends mini-game requests to the server and turns each typed reply into a notification for the
 * views. Every request method first checks the shared static game id and returns without sending
 * anything while it is zero or negative. It then posts an action and gameId set either to a
 * per-action endpoint or to the shared gateway, depending on the static POST flag. The reply to
 * the first fetch is cached, and the keep, discard and batch handlers copy its batch value onto
 * their own replies, so that fetch must complete first.
 */
using PureMVC.Patterns;
using System.Collections.Generic;
using JsonFx.Json;
public class MiniGameProxy : Proxy
{
    public new const string NAME = "MiniGameProxy";
    
    //for MiniGame 
	public static int miniGameID=0;

    /// <summary>
    /// When true, each call posts to its own action-specific endpoint; otherwise it posts to the
    /// shared gateway. The action parameter is added in both cases.
    /// </summary>
    public static bool MINIGAME_SERVICE_POST = true;

    public MiniGameProxy() :base(MiniGameProxy.NAME)
    {

    }


    public void GetMiniGame()
    {
        if (miniGameID <= 0)
        { return; }

        Dictionary<string, string> param = new Dictionary<string, string>();
        param.Add("action", "MiniGameService.getMiniGame");
        param.Add("gameId", miniGameID.ToString());
        if (MINIGAME_SERVICE_POST)
        {
            DServerConnection.instance.Post<MiniGameVO>("api/minigame/getminigame.php", param, GetMiniGameHandler);
        }
        else
        {
            DServerConnection.instance.Post<MiniGameVO>("gateway.php", param, GetMiniGameHandler);
        }       
    }

    private void GetMiniGameHandler(MiniGameVO vo)
    {
        mainData = vo;
        this.Facade.SendNotification("module_minigame", vo);
    }

    /// <summary>
    /// The position and the batch, which defaults to 0, are sent as decimal strings, so
    /// PlayMiniGame(2) sends position 2 and batch 0.
    /// </summary>
    public void  PlayMiniGame(int sel, int batch = 0)
    {
        if (miniGameID <= 0)
        { return; }

        Dictionary<string, string> param = new Dictionary<string, string>();
        param.Add("action", "MiniGameService.playMiniGame");
        param.Add("position", sel.ToString());
        param.Add("batch", batch.ToString());
        param.Add("gameId", miniGameID.ToString());
        if (MINIGAME_SERVICE_POST)
        {
            DServerConnection.instance.Post<MiniGameVO>("api/minigame/playminigame.php", param, PlayMiniGameHandler);
        }
        else
        {
            DServerConnection.instance.Post<MiniGameVO>("gateway.php", param, PlayMiniGameHandler);
        }
    }

    private void PlayMiniGameHandler(MiniGameVO vo)
    {
        // The play result is forwarded without touching the cached state, so mainData keeps the
        // batch from the last fetch.
        this.Facade.SendNotification("minigame_play", vo);
    }

    public void KeepReward()
    {
        if (miniGameID <= 0)
        { return; }

        Dictionary<string, string> param = new Dictionary<string, string>();
        param.Add("action", "MiniGameService.keepReward");
        param.Add("gameId", miniGameID.ToString());
        if (MINIGAME_SERVICE_POST)
        {
            DServerConnection.instance.Post<MiniGameVO>("api/minigame/keepreward.php", param, KeepRewardHandler);
        }
        else
        {
            DServerConnection.instance.Post<MiniGameVO>("gateway.php", param, KeepRewardHandler);
        }
    }

    private void KeepRewardHandler(MiniGameVO vo)
    {
        // The reply's batch is replaced by the cached one. mainData is set only by
        // GetMiniGameHandler, so a fetch must already have completed.
        vo.batch = mainData.batch;
        this.Facade.SendNotification("minigame_receive_reward", vo);
    }

    public void DiscardReward()
    {
        if (miniGameID <= 0)
        { return; }

        Dictionary<string, string> param = new Dictionary<string, string>();
        param.Add("action", "MiniGameService.dismissReward");
        param.Add("gameId", miniGameID.ToString());
        if (MINIGAME_SERVICE_POST)
        {
            DServerConnection.instance.Post<MiniGameVO>("api/minigame/dismissreward.php", param, DiscardRewardHandler);
        }
        else
        {
            DServerConnection.instance.Post<MiniGameVO>("gateway.php", param, DiscardRewardHandler);
        }
    }

    private void DiscardRewardHandler(MiniGameVO vo)
    {
        // Discarding ends in the same notification as the batch path; only the batch path adds a
        // type to tell them apart.
        vo.batch = mainData.batch;
        this.Facade.SendNotification("minigame_receive_seed", vo);
    }

    public void BatchrRewards(int[] saveList)
    {
        if (miniGameID <= 0)
        { return; }

        Dictionary<string, string> param = new Dictionary<string, string>();
        param.Add("action", "MiniGameService.batchrewards");
        param.Add("gameId", miniGameID.ToString());
        // The ids travel as one JSON array string, so {4, 7} is sent as [4,7].
        param.Add("saveList", JsonWriter.Serialize(saveList));
        if (MINIGAME_SERVICE_POST)
        {
            DServerConnection.instance.Post<MiniGameVO>("api/minigame/batchrewards.php", param, BatchrRewardsHandler);
        }
        else
        {
            DServerConnection.instance.Post<MiniGameVO>("gateway.php", param, BatchrRewardsHandler);
        }
    }
    private void BatchrRewardsHandler(MiniGameVO vo)
    {
        vo.batch = mainData.batch;
        // The third argument is the notification type, which listeners can test to tell this
        // result from a single discard.
        this.Facade.SendNotification("minigame_receive_seed", vo,"TenDraw");
    }
    MiniGameVO mainData;

}
