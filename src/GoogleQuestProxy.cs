/*
 * Completes third-party quests in two server steps: a token request, then a reward request signed
 * with that token. GetQuestToken queues the quest id before asking for a token; a successful token
 * reply stores the token and takes one queued id to build the signed reward request. A reward
 * reply with success and status 1 hands the quest id to the Google service to claim it on the
 * platform side.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GoogleQuestProxy : PureMVC.Patterns.Proxy
{
    public new const string NAME = "GoogleQuestProxy";

    private const string GQUESTCRYPTO = "QUEST_SALT_PLACEHOLDER";
    /// <summary>
    /// Holds quest ids waiting for a token reply; a failed token reply leaves its id queued.
    /// </summary>
    private Queue<string> questStack = new Queue<string>();
    public GoogleQuestProxy()
        : base(NAME)
    {
    }

    /// <summary>
    /// Static, so the most recent token is shared by every instance and used for all later
    /// signatures.
    /// </summary>
    private static string token = string.Empty;
    public void GetQuestToken(string questId)
    {
        if (questStack != null)
        {
            questStack.Enqueue(questId);
        }
        Dictionary<string, string> args = new Dictionary<string, string>();
        args.Add("action", "ThirdPartService.getQuestToken");

        // The endpoint choice here follows ApplicationProxy's flag, not the quest flag in
        // GVGQuestProxy.
        if (ApplicationProxy.GAME_SERVICE_POST)
        {
            DServerConnection.instance.Post<GoogleQuestTokenVO>("api/third/getquesttoken.php", args, onQuestTokenResult);
        }
        else
        {
            DServerConnection.instance.Post<GoogleQuestTokenVO>("gateway.php", args, onQuestTokenResult);
        }
    }

    public void onQuestTokenResult(GoogleQuestTokenVO vo)
    {
        if (vo.success)
        {
            token = vo.token;

            if (questStack != null && questStack.Count > 0)
            {
                string questId = questStack.Dequeue();
                // Null or empty ids are dequeued and dropped without a reward request.
                if (questId != null && questId.Length > 0)
                {
                    RequestQuestReward(vo.playerInfo.uid, questId);
                }
            }
        }
    }

    public string getClientCrypt(string uid, string questid)
    {
        // The MD5 input is uid, quest id, current token and the class constant joined in that
        // order; example: uid "7", quest "q1" and token "t" hash "7q1t" followed by the constant.
        return PrivetorLab.Util.KUtil.getMD5Hash(uid + questid + token + GQUESTCRYPTO);
    }

    public void RequestQuestReward(string uid, string questId)
    {
        string clientCrypt = getClientCrypt(uid, questId);

        Dictionary<string, string> args = new Dictionary<string, string>();
        args.Add("action", "ThirdPartService.completeQuest");
        args.Add("questId", questId);
        args.Add("clientEncrypt", clientCrypt);

        if (ApplicationProxy.GAME_SERVICE_POST)
        {
            DServerConnection.instance.Post<GoogleQuestRewardResultVO>("api/third/completequest.php", args, onQuestRewardResult);
        }
        else
        {
            DServerConnection.instance.Post<GoogleQuestRewardResultVO>("gateway.php", args, onQuestRewardResult);
        }

    }

    public void onQuestRewardResult(GoogleQuestRewardResultVO vo)
    {
        // Both conditions are needed; a successful reply with any other status claims nothing.
        if (vo.success && vo.status == 1)
        {
            PrivetorLab.Social.KGoogleService.getInstance().ClaimQuestReward(vo.questId);
        }
    }
}
