/*
 * Wraps the guild-war server calls: building pages, defender lists, defence party editing, versus
 * and battle requests, and entry-time registration, each reply becoming a notification. Building
 * replies pass through one numbering step that also rebuilds an id-to-building map. The defender
 * list later reads that map for building names, so a building page should be fetched before the
 * defenders. Party editing keeps the fetched party and the notification to send after saving, and
 * shares card slots with DeckProxy through its static list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PureMVC.Patterns;
using JsonFx.Json;
using JsonFx.Serialization;
using JsonFx.IO;
using JsonFx.Serialization.Resolvers;
using JsonFx.Json.Resolvers;
//
//  公会战 相关事物 代理
//
public class NewGvGProxy : Proxy
{
    public new const string NAME = "NewGvGProxy";

    public enum GVG_SEASON_TYPE { PRE, OVER }

    public NewGvGProxy()
        : base(NAME)
    {
        
    }

    /// <summary>
    /// Looked up from the application facade on each access rather than stored. It yields null if
    /// no proxy is registered under this name.
    /// </summary>
    public static NewGvGProxy Instance
    {
        get
        {
            return ApplicationFacade.Instance.RetrieveProxy(NewGvGProxy.NAME) as NewGvGProxy;
        }
    }

    #region 公会战据点
    public void RequestOwnBuildingInfo()
    {
        Dictionary<string, string> param = new Dictionary<string, string>();
        param.Add("action", "GVGService.getMyBuildingInfo");
        DServerConnection.instance.Post<GvGOwnBuildingPageVO>("gateway.php", param, OnRequestOwnBuildingInfo);
    }

    private void OnRequestOwnBuildingInfo(GvGOwnBuildingPageVO vo)
    {
        FixBuildingsInfo(vo.buildings);
        this.SendNotification("gvg_building_own", vo);
    }

    public void RequestOppBuildingInfo()
    {
        Dictionary<string, string> param = new Dictionary<string, string>();
        param.Add("action", "GVGService.getTarBuildingInfo");
        DServerConnection.instance.Post<GvGOppBuildingPageVO>("gateway.php", param, OnRequestOppBuildingInfo);
    }


    public void GetSelfDefencyInfo()
    {
        Dictionary<string, string> param = new Dictionary<string, string>();
        param.Add("action", "GVGService.getSelfDefenceInfo");
        DServerConnection.instance.Post<GvGOppBuildingPageVO>("gateway.php", param, SelfDefencyInfoHandler);
    }

    void SelfDefencyInfoHandler(GvGOppBuildingPageVO selfDefencyInfo)
    {
        FixBuildingsInfo(selfDefencyInfo.buildings);
        this.SendNotification("get_self_defency_info", selfDefencyInfo,"server_response");
    }


    private void OnRequestOppBuildingInfo(GvGOppBuildingPageVO vo)
    {
        FixBuildingsInfo(vo.buildings);

        this.SendNotification("gvg_building_opp", vo);
    }

    /// <summary>
    /// Rebuilt by every building reply, so it holds only the buildings of the most recent own,
    /// opponent or self-defence page.
    /// </summary>
    private Dictionary<int, GvGBuildingVO> mBuildingsInfo = new Dictionary<int, GvGBuildingVO>();

    private void FixBuildingsInfo(GvGBuildingVO[] buildings)
    {
        mBuildingsInfo.Clear();
        Dictionary<int, int> indexByType = new Dictionary<int, int>();
        for (int i = 0; buildings != null && i < buildings.Length; i++)
        {
            int temp = 0;
            // A type seen for the first time starts its counter at 0, and each building then gets
            // the next number within its type. Types 2, 3, 2 in that order get indices 1, 1, 2.
            if (!indexByType.TryGetValue(buildings[i].type, out temp))
            {
                indexByType.Add(buildings[i].type, 0);
            }
            indexByType[buildings[i].type] = temp + 1;

            buildings[i].index = (temp + 1);

            // Keyed by id, so a repeated id keeps the last building.
            mBuildingsInfo[buildings[i].id] = buildings[i];
        }
    }

    #endregion

    #region 防御队
    public void RequestDefenders()
    {
        Dictionary<string, string> param = new Dictionary<string, string>();
        param.Add("action", "GVGService.getMyAllMember");
        DServerConnection.instance.Post<GvGBuildingEditVO>("gateway.php", param, OnRequestDefenders);
    }

    private void OnRequestDefenders(GvGBuildingEditVO vo)
    {
        for (int i = 0; vo.defenders != null && i < vo.defenders.Length; i++)
        {
            GvGBuildingVO tempBuildingInfo = null;
            // Defenders whose building is not in the map keep whatever name the server sent.
            if (mBuildingsInfo.TryGetValue(vo.defenders[i].buildingId, out tempBuildingInfo))
            {
                vo.defenders[i].buildingName = tempBuildingInfo.name;
            }
        }

        this.SendNotification("module_building_edit", vo);
    }

    public void RemoveDefender(int buildingId, string memUid)
    {
        Dictionary<string, string> param = new Dictionary<string, string>();
        param.Add("action", "GVGService.delMyMember");
        param.Add("buildingId", buildingId.ToString());
        param.Add("memUid", memUid);
        DServerConnection.instance.Post<GvGBuildingRemoveDefenderVO>("gateway.php", param, OnRemoveDefender);
    }

    private void OnRemoveDefender(GvGBuildingRemoveDefenderVO vo)
    {
        this.SendNotification("module_building_edit_remove", vo);
    }
    #endregion

    #region 防衛カード編成

    public string notificationAfterSave { get { return mNotificationAfterSave; } }

    private GvGPartyEditVO mPartyEdit;
    private string mNotificationAfterSave;

    public void RequestGvGParty(int buildingId)
    {
        Dictionary<string, string> param = new Dictionary<string, string>();
        param.Add("action", "GVGService.getMyDeployedParty");
        param.Add("buildingId", buildingId.ToString());
        DServerConnection.instance.Post<GvGPartyEditVO>("gateway.php", param, OnRequestGvGParty);
    }

    private void OnRequestGvGParty(GvGPartyEditVO vo)
    {
        // The party is kept for SaveGvGParty, and its slots are copied into DeckProxy's static
        // list, which the save checks below read.
        mPartyEdit = vo;
        DeckProxy proxydeck = Facade.RetrieveProxy("DeckProxy") as DeckProxy;
        proxydeck.SetDeckAndCards(vo);
        DeckProxy.cardSlots = new List<DeckItemVO>(mPartyEdit.slots);

        this.SendNotification("get_deck_duel_gvg");
    }

    public void SaveGvGParty(string notification)
    {
        // Stored first, so every exit that calls OnSaveGvGParty, including those that skip the
        // server, sends this notification.
        mNotificationAfterSave = notification;

        // The checks run in order. An allowed empty party saves nothing, an empty first slot shows
        // a localized error, a cost over the player's maxBP defers to DeckProxy, and an unchanged
        // party skips the request. Only a changed, valid party reaches the server. Every case
        // needs mPartyEdit from an earlier RequestGvGParty reply.
        if (mPartyEdit.canEmpty && mPartyEdit.isEmpty(DeckProxy.cardSlots))
        {
            OnSaveGvGParty(null);
            return;
        }

        if (DeckProxy.cardSlots.Count <= 0 || DeckProxy.cardSlots[0] == null)
        {
            ConfirmationVO confirmationVO = new ConfirmationVO(DataStr.getString("error.10015"), string.Empty, 1, null);
            this.SendNotification("showConfirmation", confirmationVO);
            return;
        }
        DeckProxy proxydeck = Facade.RetrieveProxy("DeckProxy") as DeckProxy;
        int totalcost = proxydeck.CaculateTotalCost();
        if (totalcost > PlayerInfoProxy.Instance().data.maxBP)
        {
            DeckProxy.HandleBpExceed();
            return;
        }

        if (!mPartyEdit.IsModified(DeckProxy.cardSlots))
        {
            OnSaveGvGParty(null);
            return;
        }

        Dictionary<string, string> param = new Dictionary<string, string>();
        param.Add("action", "GVGService.deployBuildingParty");
        param.Add("buildingId", mPartyEdit.buildingId);
        // The edited result is sent as a JSON string, together with the building id from the
        // fetched party.
        param.Add("deckInfoStr", JsonWriter.Serialize(mPartyEdit.result));
        DServerConnection.instance.Post<BaseVO>("gateway.php", param, OnSaveGvGParty);
    }

    public void OnSaveGvGParty(BaseVO vo)
    {
        this.SendNotification(mNotificationAfterSave);
    }
    #endregion

    #region GvG战斗

    public void GvGEnterVersusPlayer(params object[] args)
    {
        // The method and its arguments are left on VersusAnimMediator so the mediator can repeat
        // the same request later.
        VersusAnimMediator.RequestAction = GvGEnterVersusPlayer;
        VersusAnimMediator.args = args;

        // args[0] must be present; ToString turns it into the building id.
        string buildingId = args[0].ToString();

        Dictionary<string, string> pram = new Dictionary<string, string>();
        pram.Add("action", "GVGService.getVSInfo");
        pram.Add("buildingId", buildingId);
        DServerConnection.instance.Post<VersusVO>("api/gvg/vs.php", pram, OnEnterVersusCallBack);
    }

    public void OnEnterVersusCallBack(VersusVO data)
    {
        data.isGlobal = false;
        if (DServerConnection.enableFTEServer)
        {
            // The VS info marker is set to 1 only when the FTE server flag is on; otherwise the
            // server's value stays.
            data.gvgVSInfo = 1;
        }
        this.SendNotification("module_versus_anim", data);
    }

    public void BattleGvG(int buildId, int deckId)
    {
        Dictionary<string, string> param = new Dictionary<string, string>();
        param.Add("action", "GVGService.battle");
        param.Add("buildingId", buildId.ToString());
        param.Add("deckId", deckId.ToString());
        // The global service flag picks either the dedicated battle endpoint or the shared
        // gateway.
        if (ApplicationProxy.GAME_SERVICE_POST)
        {
            DServerConnection.instance.Post<NewGVGBattleInfoVO>(api_gvg_battle, param, BattleComplteHandler);
        }
        else
        {
            DServerConnection.instance.Post<NewGVGBattleInfoVO>("gateway.php", param, BattleComplteHandler);
        }
    }

    const string api_gvg_battle = "api/gvg/battle.php";

    private void BattleComplteHandler(NewGVGBattleInfoVO vo)
    {
        if (vo.success)
        {
            this.Facade.SendNotification("gvg_quest_battle_info", vo);
            // The feat gain is the sum of both rewards, so 30 battle and 20 building gives 50.
            // Nothing is sent for an unsuccessful reply.
            int addNum = vo.battleReward + vo.buildingReward;
            this.SendNotification("gvg_battle_feat_update", addNum);
        }
    }
    #endregion

    #region 进入战斗 以及 更新战斗时间
    /// <summary>
    /// 更新 公会战战斗时间
    /// </summary>
    public void UpdateGvgEntryTime(int timeId)
    {
        Dictionary<string, string> param = new Dictionary<string, string>();
        param.Add("action", "GVGService.attendGVG");
        param.Add("timeID", timeId.ToString());
        DServerConnection.instance.Post<BaseVO>("gateway.php", param, OnUpdateGvgEntryTimeSuc);
    }


    void OnUpdateGvgEntryTimeSuc(BaseVO vo)
    {
        // Completion is broadcast only on success, through the application facade singleton.
        if (vo.success)
        {
            ApplicationFacade.Instance.SendNotification("module_new_guild_battle_entry_completed");
        }
    }
    #endregion
}
