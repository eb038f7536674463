/*
 * Sends castle-siege requests to the server and turns the replies into notifications for the UI.
 * Every request method builds a form dictionary holding an action name plus the static
 * castleSiegeEventID and subEvent, then posts it through DServerConnection. It posts either to a
 * per-action script under api/ or to gateway.php, as chosen by CASTLE_SERVICE_POST. Handlers check
 * the reply's success flag and castle status code, show a confirmation dialog whose callback
 * re-enters the current castle when the status is not OK, and otherwise broadcast the reply. The
 * getCastles reply refreshes the static event id, subEvent, map data pack and castle count that
 * later requests and GetCastlePosition read.
 */
using UnityEngine;
using System.Collections.Generic;
using JsonFx.Json;
using System;

public class CastleSiegeProxy : LocalStorageProxy
{

    /// <summary>
    /// Passed to the base constructor as this proxy's registration name; the new modifier hides the
    /// inherited NAME constant.
    /// </summary>
    public new const string NAME = "CastleSiegeProxy";

    /// <summary>
    /// Sent with every request; it starts as "0" and is replaced by gvo.userCastle.subEvent on each
    /// successful getCastles reply.
    /// </summary>
    public static string subEvent = "0";
    /// <summary>
    /// When true, each call posts to its own script under api/castle or api/vs; when false, every
    /// call goes to gateway.php and only the action field tells them apart. getCastleRank always
    /// uses gateway.php whatever this is set to.
    /// </summary>
    public static bool CASTLE_SERVICE_POST = true;

    protected string castleSiegeGdsFileName { get { return "castle_siege_gds"; } }
    /// <summary>
    /// Both the cache write in getCastles_completedHandler and readCastleGDSFromCache use this
    /// path, so they stay paired as long as both go through this property.
    /// </summary>
    protected string castleSiegeGdsPathName { get { return CacheFilePath("castlesiege", castleSiegeGdsFileName); } }

    /// <summary>
    /// Loaded from PlayerPrefs in the constructor and replaced by newEventId only when a getCastles
    /// reply carries a fresh data pack; it is then saved back to PlayerPrefs.
    /// </summary>
    public static int castleSiegeEventID = 0;
    /// <summary>
    /// Holds either the freshly received pack or the cached one; it is null before the first
    /// successful getCastles reply or when the cache could not be read.
    /// </summary>
    public static CastleGDS castleSiegeDataPack;

    /// <summary>
    /// Overwritten only when PlayerInfo exists and its castlesNumber is not -1, so -1 leaves the
    /// previous count in place.
    /// </summary>
    public static int CastleNumber = 0;               //玩家目前拥有的城池数量

    /// <summary>
    /// Written by every successful enter-state reply and by the battle-result and story handlers;
    /// the cannot-leave dialog uses it to name the castle.
    /// </summary>
    public static int garrisonCastleId = 0;           //服务器返回的城堡驻防的城堡

    public CastleSiegeProxy()
        : base(NAME)
    {
        // PlayerPrefs.GetInt returns 0 for a missing key, so the first getCastles on a fresh
        // install sends eventId "0".
        castleSiegeEventID = PlayerPrefs.GetInt("CastleSiegeEventID");
    }

    /// <summary>
    /// 取得玩家目前城堡events
    /// </summary>
    public void getCastles(CompleteCallBack<CastleSiegeVO> callback = null)
    {
        Dictionary<string, string> varsDict = new Dictionary<string, string>();
        varsDict.Add("action", "CastleService.getCastles");
        varsDict.Add("eventId", castleSiegeEventID.ToString());
        varsDict.Add("subEvent", subEvent);

        // Callers such as popAndGetCastle's caller may supply their own callback; without one the
        // default handler updates the static state and notifies the UI.
        if (callback == null)
        {
            callback = getCastles_completedHandler;
        }

        if (CASTLE_SERVICE_POST)
        {
            DServerConnection.instance.Post<CastleSiegeVO>("api/castle/getcastles.php", varsDict, callback);
        }
        else
        {
            DServerConnection.instance.Post<CastleSiegeVO>("gateway.php", varsDict, callback);
        }
    }

    /// <summary>
    /// 供剧情使用的取得城池信息的接口
    /// </summary>
    /// <param name="gvo"></param>
    public void popAndGetCastle(CastleSiegeVO gvo)
    {
        // The module stack is popped before the reply is processed, so the response notification
        // reaches a screen with the previous module already closed.
        ApplicationFacade.Instance.SendNotification("popModuleStack", false);
        getCastles_completedHandler(gvo);
    }

    protected void getCastles_completedHandler(CastleSiegeVO gvo)
    {
        // A failed reply changes nothing: no notification, and the event id, subEvent and data
        // pack keep their old values.
        if (gvo.success)
        {
            // A non-null pack means the server sent new map data: the new event id is taken, the
            // pack is serialized to the cache file, and the id is persisted so the next session
            // sends it.
            if (gvo.castleGDS != null)
            {
                castleSiegeEventID = gvo.newEventId;
                WriteToCacheFile("castlesiege", castleSiegeGdsPathName, JsonWriter.Serialize(gvo.castleGDS));
                PlayerPrefs.SetInt("CastleSiegeEventID", castleSiegeEventID);
                PlayerPrefs.Save();
            }
            else
            {
                // Without a pack in the reply, the cached copy is used; it comes back null when
                // the cache is missing or unreadable, leaving castleSiegeDataPack null.
                gvo.castleGDS = readCastleGDSFromCache();
            }
            castleSiegeDataPack = gvo.castleGDS;
            // gvo.userCastle is read without a null check, so a successful reply must include it.
            subEvent = gvo.userCastle.subEvent;
            PlayerInfo info = PlayerInfoProxy.Instance().data;
            if (info != null && info.castlesNumber != -1)
            {
                CastleNumber = info.castlesNumber;
            }
            SendNotification("notification_get_castles_response", gvo);
        }
    }

    /// <summary>
    /// 取得活动本地小地图GDS
    /// </summary>
    /// <returns></returns>
    public CastleGDS readCastleGDSFromCache()
    {
        CastleGDS result = null;

        // Any exception while reading or deserializing the cache returns null and deletes the
        // file, so a corrupt cache is not read again on the next call.
        try
        {
            result = JsonReader.Deserialize<CastleGDS>(ReadFromCacheFile(castleSiegeGdsPathName));
        }
        catch (Exception)
        {
            result = null;
            deleteFile(castleSiegeGdsPathName);
        }

        return result;
    }

    /// <summary>
    /// 行军
    /// </summary>
    public void march(object[] args)
    {
        // The method and its arguments are saved on VersusAnimMediator's static fields before the
        // request is built, so code there can issue the same march again.
        VersusAnimMediator.RequestAction = march;
        VersusAnimMediator.args = args;

        // args must hold at least five elements in this order: from, to, destination castle id,
        // total moved steps, total steps to destination; a shorter array throws
        // IndexOutOfRangeException and a null element throws NullReferenceException.
        string from = args[0].ToString();
        string to = args[1].ToString();
        string destinationCastleId = args[2].ToString();
        string totalMovedSteps = args[3].ToString();
        string totalStepsToDest = args[4].ToString();

        Dictionary<string, string> varsDict = new Dictionary<string, string>();
        varsDict.Add("action", "CastleService.move");
        varsDict.Add("eventId", castleSiegeEventID.ToString());
        varsDict.Add("from", from.ToString());
        varsDict.Add("to", to.ToString());
        varsDict.Add("destination", destinationCastleId.ToString());
        varsDict.Add("subEvent", subEvent);
        varsDict.Add("totalMovedSteps", totalMovedSteps);
        varsDict.Add("totalStepsToDest", totalStepsToDest);

        if (CASTLE_SERVICE_POST)
        {
            DServerConnection.instance.Post<CastleMoveVO>("api/castle/move.php", varsDict, march_completedHandler);
        }
        else
        {
            DServerConnection.instance.Post<CastleMoveVO>("gateway.php", varsDict, march_completedHandler);
        }
    }

    public void march_completedHandler(CastleMoveVO vo)
    {
        if (vo.success)
        {
            SendNotification("notification_castles_march_response", vo);
        }
    }

    /// <summary>
    /// Sends the same route fields as march but with the saveDest action, and its reply raises
    /// save_dest_response instead of the march notification.
    /// </summary>
    public void changeDestination(string from, string to, string dest, string movedSteps, string totalStepsToDest)
    {
        Dictionary<string, string> varsDict = new Dictionary<string, string>();
        varsDict.Add("action", "CastleService.saveDest");
        varsDict.Add("eventId", castleSiegeEventID.ToString());
        varsDict.Add("from", from.ToString());
        varsDict.Add("to", to.ToString());
        varsDict.Add("destination", dest.ToString());
        varsDict.Add("subEvent", subEvent);
        varsDict.Add("totalMovedSteps", movedSteps);
        varsDict.Add("totalStepsToDest", totalStepsToDest);

        if (CASTLE_SERVICE_POST)
        {
            DServerConnection.instance.Post<CastleMoveVO>("api/castle/savedest.php", varsDict, changeDestination_completedHandler);
        }
        else
        {
            DServerConnection.instance.Post<CastleMoveVO>("gateway.php", varsDict, changeDestination_completedHandler);
        }
    }

    public void changeDestination_completedHandler(CastleMoveVO vo)
    {
        if (vo.success)
        {
            SendNotification("save_dest_response", vo);
        }
    }

    /// <summary>
    /// deckId selects the team the player fights the encounter with; the reply is forwarded only on
    /// success.
    /// </summary>
    public void encounterBattle(int deckId)
    {
        Dictionary<string, string> varsDict = new Dictionary<string, string>();
        varsDict.Add("action", "CastleService.encounterBattle");
        varsDict.Add("eventId", castleSiegeEventID.ToString());
        varsDict.Add("subEvent", subEvent);
        varsDict.Add("deckId", deckId.ToString());

        if (CASTLE_SERVICE_POST)
        {
            DServerConnection.instance.Post<CastleSiegeEncounterBattleVO>("api/castle/encounterbattle.php", varsDict, encounterBattle_completedHandler);
        }
        else
        {
            DServerConnection.instance.Post<CastleSiegeEncounterBattleVO>("gateway.php", varsDict, encounterBattle_completedHandler);
        }
    }

    public void encounterBattle_completedHandler(CastleSiegeEncounterBattleVO vo)
    {
        if (vo.success)
        {
            SendNotification("get_castle_siege_encounter_battle_info_ok", vo);
        }
    }

    /// <summary>
    /// The retreat reply is typed as CastleMoveVO, the same type as a march reply, and is forwarded
    /// under its own notification.
    /// </summary>
    public void encounterRetreat()
    {
        Dictionary<string, string> varsDict = new Dictionary<string, string>();
        varsDict.Add("action", "CastleService.encounterRetreat");
        varsDict.Add("eventId", castleSiegeEventID.ToString());
        varsDict.Add("subEvent", subEvent);

        if (CASTLE_SERVICE_POST)
        {
            DServerConnection.instance.Post<CastleMoveVO>("api/castle/encounterretreat.php", varsDict, encounterRetreat_completedHandler);
        }
        else
        {
            DServerConnection.instance.Post<CastleMoveVO>("gateway.php", varsDict, encounterRetreat_completedHandler);
        }
    }

    public void encounterRetreat_completedHandler(CastleMoveVO vo)
    {
        if (vo.success)
        {
            SendNotification("notification_castle_retreat_response", vo);
        }
    }

    /// <summary>
    /// 根据（5个）城池ID 请求（5个）城池信息
    /// </summary>
    /// <param name="castlesId">Castles identifier.</param>
    public void getCastleBaseInfo(string castlesId)
    {
        // castlesId is passed through unchanged as the castles field; openMiniMap uses the same
        // action and endpoint with an empty value.
        Dictionary<string, string> varsDict = new Dictionary<string, string>();
        varsDict.Add("action", "CastleService.getCastleStatus");
        varsDict.Add("eventId", castleSiegeEventID.ToString());
        varsDict.Add("subEvent", subEvent);
        varsDict.Add("castles", castlesId);

        if (CASTLE_SERVICE_POST)
        {
            DServerConnection.instance.Post<CastleBaseStatusVO>("api/castle/getcastlestatus.php", varsDict, getCastleBaseInfo_completedHandler);
        }
        else
        {
            DServerConnection.instance.Post<CastleBaseStatusVO>("gateway.php", varsDict, getCastleBaseInfo_completedHandler);
        }
    }

    /// <summary>
    /// Neither a successful nor a failed reply sends a notification or changes any state here.
    /// </summary>
    public void getCastleBaseInfo_completedHandler(CastleBaseStatusVO vo)
    {
        if (vo.success)
        {
        }
    }

    /// <summary>
    ///打开小地图时 请求所有的 城池信息
    /// </summary>
    public void openMiniMap()
    {
        Dictionary<string, string> varsDict = new Dictionary<string, string>();
        varsDict.Add("action", "CastleService.getCastleStatus");
        varsDict.Add("eventId", castleSiegeEventID.ToString());
        varsDict.Add("subEvent", subEvent);
        // An empty castles value is what separates this request from getCastleBaseInfo; the reply
        // goes to a handler that notifies the UI.
        varsDict.Add("castles", string.Empty);

        if (CASTLE_SERVICE_POST)
        {
            DServerConnection.instance.Post<CastleBaseStatusVO>("api/castle/getcastlestatus.php", varsDict, openMiniMap_completedHandler);
        }
        else
        {
            DServerConnection.instance.Post<CastleBaseStatusVO>("gateway.php", varsDict, openMiniMap_completedHandler);
        }  
    }

    public void openMiniMap_completedHandler(CastleBaseStatusVO vo)
    {
        if (vo.success)
        {
            SendNotification("notification_get_castles_info_response", vo);
        }
    }

    /// <summary>
    /// 进入城池时请求城池信息
    /// </summary>
    /// <param name="castleId">Castle identifier.</param>
    public void getEnterCastleStatus(string castleId, CompleteCallBack<CastleInfoVO> completeCallBack = null)
    {
        // An empty or null id returns before any request, so the callback is never invoked in that
        // case.
        if (string.IsNullOrEmpty(castleId))
        {
            Debug.LogWarning("castle id is empty!");
            return;
        }

        Dictionary<string, string> varsDict = new Dictionary<string, string>();
        varsDict.Add("action", "CastleService.enter");
        varsDict.Add("eventId", castleSiegeEventID.ToString());
        varsDict.Add("subEvent", subEvent);
        varsDict.Add("castleId", castleId);

        // ResetStatus supplies popAndEnterCastle here; other callers fall back to the handler that
        // opens the enter-state module.
        if (completeCallBack == null)
        {
            completeCallBack = enterCastleState_completedHandler;
        }

        if (CASTLE_SERVICE_POST)
        {
            DServerConnection.instance.Post<CastleInfoVO>("api/castle/enter.php", varsDict, completeCallBack);
        }
        else
        {
            DServerConnection.instance.Post<CastleInfoVO>("gateway.php", varsDict, completeCallBack);
        }
    }

    /// <summary>
    /// Closes the battle result screen before reopening the castle view; garrisonCastleId is
    /// assigned afterwards, so it takes vo's value even when vo.success is false, and the
    /// cannot-leave dialog inside the handler still sees the old id.
    /// </summary>
    public void npcBattleResultStatus_completedHandler(CastleInfoVO vo)
    {
        ApplicationFacade.Instance.SendNotification("notification_close_pvp_result");
        enterCastleState_completedHandler(vo);

        garrisonCastleId = vo.garrisonCastleId;
    }

    /// <summary>
    /// Same closing step as the battle-result handler, but it returns to the difficulty selection
    /// screen instead of the castle enter view.
    /// </summary>
    public void npcBattleResultSelectDifficultyStatus_complete(CastleInfoVO vo)
    {
        ApplicationFacade.Instance.SendNotification("notification_close_pvp_result");
        getSelectDifficultyData_completedHandler(vo);

        garrisonCastleId = vo.garrisonCastleId;
    }

    public void updateGarrisonsBattleResultStatus_complete(CastleInfoVO vo)
    {
        ApplicationFacade.Instance.SendNotification("notification_close_pvp_result");
        enterCastleState_completedHandler(vo);

        garrisonCastleId = vo.garrisonCastleId;
    }

    /// <summary>
    /// No success check is made; the enter view is closed first and the mediator's current defense
    /// type is sent as its integer text alongside vo. The mediator must be registered, or the cast
    /// yields null and the call throws.
    /// </summary>
    public void getSelectDifficultyData_completedHandler(CastleInfoVO vo)
    {
        ApplicationFacade.Instance.SendNotification("notification_close_castle_enter_state");
        CastleSelectDifficultMediator selectDifficultyMediator = ApplicationFacade.Instance.RetrieveMediator("CastleSelectDifficultMediator") as CastleSelectDifficultMediator;
        ApplicationFacade.Instance.SendNotification("module_castle_enter_select_difficulty", vo, ((int)selectDifficultyMediator.GetDefenseItemType()).ToString());

        garrisonCastleId = vo.garrisonCastleId;
    }

    /// <summary>
    /// Differs from getSelectDifficultyData_completedHandler only in popping the module stack
    /// instead of closing the enter-state view.
    /// </summary>
    public void retreateCastleNpcBattle(CastleInfoVO vo)
    {
        ApplicationFacade.Instance.SendNotification("popModuleStack", false);
        CastleSelectDifficultMediator selectDifficultyMediator = ApplicationFacade.Instance.RetrieveMediator("CastleSelectDifficultMediator") as CastleSelectDifficultMediator;
        ApplicationFacade.Instance.SendNotification("module_castle_enter_select_difficulty", vo, ((int)selectDifficultyMediator.GetDefenseItemType()).ToString());

        garrisonCastleId = vo.garrisonCastleId;
    }
    /// <summary>
    /// 宣战
    /// </summary>
    /// <param name="castleId">Castle identifier.</param>
    public void declareWar(string castleId)
    {
        Dictionary<string, string> varsDict = new Dictionary<string, string>();
        varsDict.Add("action", "CastleService.declareWar");
        varsDict.Add("eventId", castleSiegeEventID.ToString());
        varsDict.Add("subEvent", subEvent);
        varsDict.Add("castleId", castleId);

        if (CASTLE_SERVICE_POST)
        {
            // declareWar, claim, upgradeGarrison and upgradeNPC all reply through
            // enterCastleState_completedHandler, so a successful call reopens the castle view with
            // the updated data.
            DServerConnection.instance.Post<CastleInfoVO>("api/castle/declarewar.php", varsDict, enterCastleState_completedHandler);
        }
        else
        {
            DServerConnection.instance.Post<CastleInfoVO>("gateway.php", varsDict, enterCastleState_completedHandler);
        }
    }

    /// <summary>
    ///  完成对npc防守队的挑战
    /// </summary>
    /// <param name="castleId">Castle identifier.</param>
    public void claim(string castleId)
    {
        Dictionary<string, string> varsDict = new Dictionary<string, string>();
        varsDict.Add("action", "CastleService.claim");
        varsDict.Add("eventId", castleSiegeEventID.ToString());
        varsDict.Add("subEvent", subEvent);
        varsDict.Add("castleId", castleId);

        if (CASTLE_SERVICE_POST)
        {
            DServerConnection.instance.Post<CastleInfoVO>("api/castle/claim.php", varsDict, enterCastleState_completedHandler);
        }
        else
        {
            DServerConnection.instance.Post<CastleInfoVO>("gateway.php", varsDict, enterCastleState_completedHandler);
        }
    }

    /// <summary>
    ///升级玩家驻防
    /// </summary>
    /// <param name="castleId">Castle identifier.</param>
    public void upgradeGarrison(string castleId, string garrisonType)
    {
        Dictionary<string, string> varsDict = new Dictionary<string, string>();
        varsDict.Add("action", "CastleService.garrison");
        varsDict.Add("eventId", castleSiegeEventID.ToString());
        varsDict.Add("subEvent", subEvent);
        varsDict.Add("castleId", castleId);
        // garrisonType travels under the key op, not defenseType as in upgradeNPC.
        varsDict.Add("op", garrisonType);

        if (CASTLE_SERVICE_POST)
        {
            DServerConnection.instance.Post<CastleInfoVO>("api/castle/garrison.php", varsDict, enterCastleState_completedHandler);
        }
        else
        {
            DServerConnection.instance.Post<CastleInfoVO>("gateway.php", varsDict, enterCastleState_completedHandler);
        }
    }

    /// <summary>
    ///升级NPC驻防（非守军）
    /// </summary>
    /// <param name="castleId">Castle identifier.</param>
    /// <param name="type">0:城门; 1:箭塔; 2:箭塔; 3:投石车; 4:投石车; 5:守军</param>
    public void upgradeNPC(string castleId, string type)
    {
        Dictionary<string, string> varsDict = new Dictionary<string, string>();
        varsDict.Add("action", "CastleService.upgrade");
        varsDict.Add("eventId", castleSiegeEventID.ToString());
        varsDict.Add("subEvent", subEvent);
        varsDict.Add("castleId", castleId);
        varsDict.Add("defenseType", type);

        if (CASTLE_SERVICE_POST)
        {
            DServerConnection.instance.Post<CastleInfoVO>("api/castle/upgrade.php", varsDict, enterCastleState_completedHandler);
        }
        else
        {
            DServerConnection.instance.Post<CastleInfoVO>("gateway.php", varsDict, enterCastleState_completedHandler);
        }
    }

    /// <summary>
    /// 去挑战NPC,先获取Defence等级信息
    /// </summary>
    /// <param name="castleId">Castle identifier.</param>
    public void getVSInfoNpc(string castleId, string type, string difficulty)
    {
        Dictionary<string, string> varsDict = new Dictionary<string, string>();
        varsDict.Add("action", "VSService.getVSInfo");
        varsDict.Add("eventId", castleSiegeEventID.ToString());
        varsDict.Add("subEvent", subEvent);
        varsDict.Add("castleId", castleId);
        varsDict.Add("defenseType", type);              //---0:城门; 1:箭塔; 2:箭塔; 3:投石车; 4:投石车; 5:守军
        varsDict.Add("difficulty", difficulty);         //* 对应城防器械或者城池boss 的值 1级=1 2级=2 3级=3


        if (CASTLE_SERVICE_POST)
        {
            DServerConnection.instance.Post<VersusVO>("api/vs/getvsinfo.php", varsDict, getVSInfo_completedHandler);
        }
        else
        {
            DServerConnection.instance.Post<VersusVO>("gateway.php", varsDict, getVSInfo_completedHandler);
        }
    }

    /// <summary>
    /// 去挑战玩家驻守的 NPC时 返回防守状态信息
    /// </summary>
    /// <param name="castleId">Castle identifier.</param>
    public void getVSInfoGarrison(string castleId)
    {
        Dictionary<string, string> varsDict = new Dictionary<string, string>();
        varsDict.Add("action", "VSService.getVSInfo");
        varsDict.Add("eventId", castleSiegeEventID.ToString());
        varsDict.Add("subEvent", subEvent);
        varsDict.Add("castleId", castleId);
        // The enum value is sent as its integer text and difficulty is left empty, since a
        // garrison target has no difficulty level here.
        varsDict.Add("defenseType", ((int)T_DefenseTower.NpcType.Garrison).ToString());              //---0:城门; 1:箭塔; 2:箭塔; 3:投石车; 4:投石车; 5:守军
        varsDict.Add("difficulty", string.Empty);    

        if (CASTLE_SERVICE_POST)
        {
            DServerConnection.instance.Post<VersusVO>("api/vs/getvsinfo.php", varsDict, getVSInfo_completedHandler);
        }
        else
        {
            DServerConnection.instance.Post<VersusVO>("gateway.php", varsDict, getVSInfo_completedHandler);
        }
    }

    /// <summary>
    /// No success check is made; the difficulty view is popped only when active, then the reply is
    /// checked for opponents.
    /// </summary>
    public void getVSInfo_completedHandler(VersusVO vo)
    {
        var selectDifficultyMediator = ApplicationFacade.Instance.RetrieveMediator("CastleSelectDifficultMediator") as CastleSelectDifficultMediator;
        if (selectDifficultyMediator.innerView.gameObject.activeInHierarchy)
        {
            selectDifficultyMediator.Pop(true);
        }
        // A reply with neither NPC nor garrison opponents shows the text under key
        // "castle.error.1" (the string plus 1 concatenates), with ResetStatus as the dialog
        // callback.
        if (vo.rivalCastleNpc == null && vo.rivalCastleGarrisons == null)
        {
            string content = DataStr.getString("castle.error." + 1);
            ConfirmationVO confirmationVO = new ConfirmationVO(content, "Tip", 1, ResetStatus);
            ApplicationFacade.Instance.SendNotification("showConfirmation", confirmationVO);
            return;
        }
        ApplicationFacade.Instance.SendNotification("module_versus_anim", vo);
    }

    /// <summary>
    /// 挑战npc防守
    /// </summary>
    public void castleNpcEncounter(int deckId)
    {
        // Castle id, defense type and difficulty all come from CastleSelectDifficultMediator,
        // which must be registered and hold the current selection; castleGarrisonEncounter instead
        // takes the castle id from CastleEnterStateMediator.
        var mediator = ApplicationFacade.Instance.RetrieveMediator("CastleSelectDifficultMediator") as CastleSelectDifficultMediator;
        string castleId = mediator.GetCastleId();
        string defenseType = ((int)mediator.GetDefenseItemType()).ToString();
        string defenseTypeDifficulty = mediator.GetDefenseItemTypeDifficulty().ToString();

        Dictionary<string, string> varsDict = new Dictionary<string, string>();
        varsDict.Add("action", "CastleService.castleBattle0");
        varsDict.Add("eventId", castleSiegeEventID.ToString());
        varsDict.Add("subEvent", subEvent);
        varsDict.Add("castleId", castleId);
        varsDict.Add("defenseType", defenseType);               //---0:城门; 1:箭塔; 2:箭塔; 3:投石车; 4:投石车; 5:守军
        varsDict.Add("difficulty", defenseTypeDifficulty);      //* 对应城防器械或者城池boss 的值
        varsDict.Add("deckId", deckId.ToString());

        if (CASTLE_SERVICE_POST)
        {
            DServerConnection.instance.Post<CastleSiegeEncounterBattleVO>("api/castle/castlebattle0.php", varsDict, costleNpcEncounter_completedHandler);
        }
        else
        {
            DServerConnection.instance.Post<CastleSiegeEncounterBattleVO>("gateway.php", varsDict, costleNpcEncounter_completedHandler);
        }
    }

    /// <summary>
    /// 挑战玩家守军
    /// </summary>
    /// <param name="uid">挑战玩家的uid.</param>
    public void castleGarrisonEncounter(string uid, int deckId)
    {
        CastleEnterStateMediator mediator = ApplicationFacade.Instance.RetrieveMediator("CastleEnterStateMediator") as CastleEnterStateMediator;
        string _castleId = mediator.GetCastleId().ToString();

        Dictionary<string, string> varsDict = new Dictionary<string, string>();
        varsDict.Add("action", "CastleService.castleBattle1");
        varsDict.Add("eventId", castleSiegeEventID.ToString());
        varsDict.Add("subEvent", subEvent);
        varsDict.Add("castleId", _castleId);
        varsDict.Add("rivalUid", uid);
        varsDict.Add("deckId", deckId.ToString());

        if (CASTLE_SERVICE_POST)
        {
            DServerConnection.instance.Post<CastleSiegeEncounterBattleVO>("api/castle/castlebattle1.php", varsDict, costleGarrisonEncounter_completedHandler);
        }
        else
        {
            DServerConnection.instance.Post<CastleSiegeEncounterBattleVO>("gateway.php", varsDict, costleGarrisonEncounter_completedHandler);
        }
    }

    /// <summary>
    ///  挑战npc防守返回
    /// </summary>
    /// <param name="vo"></param>
    public void costleNpcEncounter_completedHandler(CastleSiegeEncounterBattleVO vo)
    {
        if (vo.success)
        {
            // A non-OK status looks up the text under "castle.error." plus the status, so status 3
            // reads "castle.error.3"; the dialog's callback is ResetStatus and no battle
            // notification is sent.
            CastleBaseVO.StatusCode statusCode = (CastleBaseVO.StatusCode)vo.baseStatus;
            if (statusCode != CastleBaseVO.StatusCode.CASTLE_OK)
            {
                string content = DataStr.getString("castle.error." + vo.baseStatus);
                ConfirmationVO confirmationVO = new ConfirmationVO(content, "Tip", 1, ResetStatus);
                ApplicationFacade.Instance.SendNotification("showConfirmation", confirmationVO);
                return;
            }
            SendNotification("get_castle_siege_encounter_npc_battle_info_ok", vo);
        }
    }

    /// <summary>
    ///  挑战玩家的驻防返回
    /// </summary>
    /// <param name="vo"></param>
    public void costleGarrisonEncounter_completedHandler(CastleSiegeEncounterBattleVO vo)
    {
        // Same status handling as the NPC encounter reply; only the notification sent on CASTLE_OK
        // differs.
        if (vo.success)
        {
            CastleBaseVO.StatusCode statusCode = (CastleBaseVO.StatusCode)vo.baseStatus;
            if (statusCode != CastleBaseVO.StatusCode.CASTLE_OK)
            {
                string content = DataStr.getString("castle.error." + vo.baseStatus);
                ConfirmationVO confirmationVO = new ConfirmationVO(content, "Tip", 1, ResetStatus);
                ApplicationFacade.Instance.SendNotification("showConfirmation", confirmationVO);
                return;
            }
            SendNotification("get_castle_siege_encounter_garrison_battle_info_ok", vo);
        }
    }

    /// <summary>
    /// 剧情使用的方法
    /// </summary>
    /// <param name="vo"></param>
    public void popAndEnterCastle(CastleInfoVO vo)
    {
        // Pops the module stack before processing; garrisonCastleId is assigned after the handler,
        // so it is set even when vo.success is false.
        ApplicationFacade.Instance.SendNotification("popModuleStack", false);
        enterCastleState_completedHandler(vo);
        garrisonCastleId = vo.garrisonCastleId;
    }

    /// <summary>
    ///  收到进入城池的数据
    /// </summary>
    /// <param name="vo"></param>
    public void enterCastleState_completedHandler(CastleInfoVO vo)
    {
        // On success the garrison id is updated even when the status is not OK and only the error
        // dialog is shown.
        if (vo.success)
        {
            if (HandleCastleStatus(vo.baseStatus))
            {
                ApplicationFacade.Instance.SendNotification("module_castle_enter_state", vo);
            }
            garrisonCastleId = vo.garrisonCastleId;
        }
        else if(vo.code == 10103)
        {
            string confirmText = string.Format(DataStr.getString("castle.garrison.cannotLeave"), CastleMarcher.GetCastleName(garrisonCastleId.ToString()));
            ConfirmationVO confirmationVO = new ConfirmationVO(confirmText, string.Empty, 1, null, false);
            SendNotification("showConfirmation", confirmationVO);
        }
    }

    /// <summary>
    /// Returns true only for CASTLE_OK; any other status shows the matching castle.error text with
    /// ResetStatus as callback and returns false. The encounter handlers repeat this check inline.
    /// </summary>
    private bool HandleCastleStatus(int status)
    {
        CastleBaseVO.StatusCode code = (CastleBaseVO.StatusCode)status;
        if (code != CastleBaseVO.StatusCode.CASTLE_OK)
        {
            string content = DataStr.getString("castle.error." + status);
            ConfirmationVO confirmationVO = new ConfirmationVO(content, "Tip", 1, ResetStatus);
            ApplicationFacade.Instance.SendNotification("showConfirmation", confirmationVO);
            return false;
        }
        return true;
    }

    /// <summary>
    /// The ok argument is ignored: the castle id is taken from CastleEnterStateMediator and
    /// re-requested with popAndEnterCastle, which pops the module stack first. If that reply is
    /// again not OK, another dialog with this same callback follows.
    /// </summary>
    private void ResetStatus(bool ok)
    {
        CastleEnterStateMediator mediator = ApplicationFacade.Instance.RetrieveMediator("CastleEnterStateMediator") as CastleEnterStateMediator;
        string _castleId = mediator.GetCastleId().ToString();
        getEnterCastleStatus(_castleId, popAndEnterCastle);
    }

    /// <summary>
    /// 挑战城池boss
    /// </summary>
    public void FightCastleBoss(CastleBossVO bossVO, ChildBossVO childVO, int continueFight=0)
    {
        // The chosen child boss's childId is sent as difficulty; continueFight defaults to 0.
        Dictionary<string, string> varsDict = new Dictionary<string, string>();
        varsDict.Add("action", "CastleService.castleBattle2");
        varsDict.Add("castleId", bossVO.castleId);
        varsDict.Add("difficulty", childVO.childId.ToString());
        varsDict.Add("continue", continueFight.ToString());
        varsDict.Add("eventId", castleSiegeEventID.ToString());
        varsDict.Add("subEvent", subEvent);

        if (CASTLE_SERVICE_POST)
        {
            DServerConnection.instance.Post<GuildBossBattle>("api/castle/castlebattle2.php", varsDict, FightCastleBossHandle);
        }
        else
        {
            DServerConnection.instance.Post<GuildBossBattle>("gateway.php", varsDict, FightCastleBossHandle);
        }
    }

    /// <summary>
    /// Only baseStatus is checked, not a success flag; the battle module opens when
    /// HandleCastleStatus returns true.
    /// </summary>
    private void FightCastleBossHandle(GuildBossBattle vo)
    {
        if (HandleCastleStatus(vo.baseStatus))
        {
            SendNotification("module_castle_boss_battle", vo);
        }
    }

    public void ViewCastleBoss(string castleId)
    {
        Dictionary<string, string> varsDict = new Dictionary<string, string>();
        varsDict.Add("action", "CastleService.viewBoss");
        varsDict.Add("castleId", castleId);
        varsDict.Add("eventId", castleSiegeEventID.ToString());
        varsDict.Add("subEvent", subEvent);

        if (CASTLE_SERVICE_POST)
        {
            DServerConnection.instance.Post<CastleBossVO>("api/castle/viewboss.php", varsDict, ViewCastleBossHandler);
        }
        else
        {
            DServerConnection.instance.Post<CastleBossVO>("gateway.php", varsDict, ViewCastleBossHandler);
        }
    }

    /// <summary>
    /// The boss data is forwarded without any success or status check.
    /// </summary>
    private void ViewCastleBossHandler(CastleBossVO vo)
    {
        SendNotification("module_castle_boss", vo);
    }

    /// <summary>
    /// position is "x:y" text; for "120:45" the result is (120, -45, 0) because y is negated.
    /// Vector2.zero converts to a Vector3 with z 0, which is also returned when the pack is null or
    /// no castle matches. Non-integer parts throw FormatException and a missing colon throws
    /// IndexOutOfRangeException.
    /// </summary>
    public static Vector3 GetCastlePosition(int castleId)
    {
        Vector3 castlePos = Vector2.zero;
        if (castleSiegeDataPack != null)
        {
            foreach (GDS_CastleInfo castle in castleSiegeDataPack.castleList)
            {
                if (castle != null && castle.id == castleId)
                {
                    String[] position = (castle.position).Split(':');
                    castlePos.x = Convert.ToInt32(position[0]);
                    castlePos.y = -Convert.ToInt32(position[1]);
                    return castlePos;
                }
            }
        }
        return castlePos;
    }

    /// <summary>
    /// Gets the castle rank.
    /// </summary>
    public void getCastleRank()
    {
        Dictionary<string, string> varsDict = new Dictionary<string, string>();
        varsDict.Add("action", "CastleService.getRankList");
        varsDict.Add("eventId", castleSiegeEventID.ToString());
        varsDict.Add("subEvent", subEvent);
        // Always posts to gateway.php, without the CASTLE_SERVICE_POST branch the other requests
        // use.
        DServerConnection.instance.Post<ArenaRankingListVO>("gateway.php", varsDict, getCastleRank_completeHandler);
    }

    /// <summary>
    /// Gets the castle rank complete handler.
    /// </summary>
    /// <param name="vo">Vo.</param>
    private void getCastleRank_completeHandler(ArenaRankingListVO vo)
    {
        if (vo.success)
        {
            SendNotification("module_castle_siege_rank_response", vo);
        }
    }
}
