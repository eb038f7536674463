/*
 * Wraps the guild-versus-guild building requests (move and enter), city event rank rewards and
 * leaderboards, full quest reward claims and guild material lookups as server posts, and turns
 * each reply into a PureMVC notification. Each public request method builds an args dictionary
 * with an "action" entry, posts it through DServerConnection and names a private or public handler
 * as the callback. The entering flow keeps state between calls: EnterQuest stores the target
 * building, and the reply handler adds the server's enter result to that same holder before
 * broadcasting it. A static helper also filters boss lists by the player's current quest mode.
 */
using UnityEngine;
using System.Collections.Generic;

using PureMVC.Patterns;
using PrivetorLab.Util;
using PrivetorLab.Net;

public class GVGQuestProxy : Proxy
{
    public new const string NAME = "GVGQuestProxy";

    /// <summary>
    /// Created on the first EnterQuest and reused afterwards, so every "gvg_quest_enter"
    /// notification carries this same instance with its fields overwritten.
    /// </summary>
    private GVGQuestInfo mGvgQuestInfo;
    public GVGQuestProxy()
        : base(NAME)
    {

    }
    /// <summary>
    /// Static and writable, so it is shared by all instances; true sends city event and quest
    /// reward calls to their own php endpoints, false sends them to gateway.php, where the "action"
    /// entry names the service call.
    /// </summary>
    public static bool QUEST_SERVICE_POST = true;


    /// <summary>
    /// Keeps "2_" quests only in nightmare mode and drops "1_" and "0_" quests in nightmare mode;
    /// quests with any other prefix are always kept. Example: quests "0_a", "2_b" and "3_c" become
    /// "0_a", "3_c" outside nightmare and "2_b", "3_c" in it.
    /// </summary>
    public static void FixBossByQuestMode(ref BossItemVO[] bossList)
    {
        if (bossList == null)
            return;

        List<BossItemVO> lst = new List<BossItemVO>();

        foreach (BossItemVO b in bossList)
        {
            if (b.quest.StartsWith("2_") && PlayerPrefsProxy.crtQuestMode != QuestMode.EQM_Nightmare)
            {
                continue;
            }
            else if ((b.quest.StartsWith("1_") || b.quest.StartsWith("0_")) && PlayerPrefsProxy.crtQuestMode == QuestMode.EQM_Nightmare)
            {
                continue;
            }

            lst.Add(b);
        }

        // Replaces the caller's array through the ref parameter rather than editing it in place.
        bossList = lst.ToArray();

    }
    public void GetCityEventRankRewards(string eventId)
    {
        Dictionary<string, string> args = new Dictionary<string, string>();
        args.Add("action", "CityEventService.getRankRewards");
        args.Add("eventId", eventId);

        if (QUEST_SERVICE_POST)
            DServerConnection.instance.Post<CityEventRankRewardsVO>("api/cityevent/getrankrewards.php", args, GetCityEventRankRewardsComplete);
        else
            DServerConnection.instance.Post<CityEventRankRewardsVO>("gateway.php", args, GetCityEventRankRewardsComplete);
    }

    public void GetCityEventRankRewardsComplete(CityEventRankRewardsVO vo)
    {
        SendNotification("city_event_get_rank_rewards_list_reply", vo);
    }

    public void GetCityEventLeadBoard(string eventId)
    {
        Dictionary<string, string> args = new Dictionary<string, string>();
        args.Add("action", "CityEventService.getRankList");
        args.Add("eventId", eventId);

        if (QUEST_SERVICE_POST)
            DServerConnection.instance.Post<ArenaRankingListVO>("api/cityevent/getranklist.php", args, GetCityEventLeadBoardComplete);
        else
            DServerConnection.instance.Post<ArenaRankingListVO>("gateway.php", args, GetCityEventLeadBoardComplete);
    }

    public void GetCityEventLeadBoardComplete(ArenaRankingListVO vo)
    {
        SendNotification("get_city_event_leadboard_reply", vo);
    }

    public void Move(string id)
    {
        Dictionary<string, string> args = new Dictionary<string, string>();
        args.Add("tarBuilding", id);
        args.Add("ignoreRetry", "true");
        args.Add("action", "GVGService.move");
        DServerConnection.instance.Post<GvGQuestMoveVO>("gateway.php", args, MoveCompleteHandler);

    }

    private void MoveCompleteHandler(GvGQuestMoveVO vo)
    {
        SendNotification("gvg_quest_move_reply", vo);
    }

    /// <summary>
    /// The building is recorded before the request so the reply handler can pair it with the
    /// server's enter result.
    /// </summary>
    public void EnterQuest(GvGBuildingVO vo)
    {
        if (mGvgQuestInfo == null)
            mGvgQuestInfo = new GVGQuestInfo();
        mGvgQuestInfo.mBuildVo = vo;
        Dictionary<string, string> args = new Dictionary<string, string>();
        // Appending string.Empty turns the id into the string form the args dictionary needs.
        args.Add("tarBuilding", vo.id + string.Empty);
        args.Add("action", "GVGService.enterBuilding");
        DServerConnection.instance.Post<GvGQuestEnterVO>("gateway.php", args, EnterCompleteHandler);

    }

    private void EnterCompleteHandler(GvGQuestEnterVO vo)
    {
        // On failure nothing is sent, but mBuildVo still holds the building from this attempt.
        if (vo.success)
        {
            mGvgQuestInfo.mEnterVo = vo;
            SendNotification("gvg_quest_enter", mGvgQuestInfo);
        }
    }

    public void ClaimQeustRewards(string id)
    {
        Dictionary<string, string> args = new Dictionary<string, string>();
		args.Add("action", "QuestService.claimFullReward");
        args.Add("id",id);

        if (QUEST_SERVICE_POST)
            DServerConnection.instance.Post<AreaListVO>("api/quest/claimfullreward.php", args, ClaimQeustRewardsCB);
        else
            DServerConnection.instance.Post<AreaListVO>("gateway.php", args, ClaimQeustRewardsCB);
		}
	
    private void ClaimQeustRewardsCB(AreaListVO vo)
	{
        SendNotification("questCompletionReward", vo);
    }
	
	public void RequestMaterial()
    {
        Dictionary<string, string> args = new Dictionary<string, string>();
        args.Add("action", "GuildService.getMyMaterials");

        DServerConnection.instance.Post<RequestMaterialVO>("gateway.php", args, OnRequestMaterialCompleted);
    }

    private void OnRequestMaterialCompleted(RequestMaterialVO vo)
    {
        if (vo.success)
        {
            // Sent only on success; a failed reply produces no update.
            ApplicationFacade.Instance.SendNotification("gvg_battle_material_update", vo.myMaterials);
        }
    }
}

/// <summary>
/// Reply shape for GuildService.getMyMaterials; myMaterials is 0 unless the server supplies a
/// value.
/// </summary>
public class RequestMaterialVO : BaseVO
{
    public int myMaterials = 0;
}

/// <summary>
/// Pairs the building the player asked to enter with the server's enter reply so listeners get both
/// in one notification.
/// </summary>
public class GVGQuestInfo
{
    public GvGBuildingVO mBuildVo;
    public GvGQuestEnterVO mEnterVo;
}
