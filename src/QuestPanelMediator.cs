/*
 * Keeps the last map list and area list the server answered and switches the view between them:
 * picking a map asks QuestProxy for its areas, while going back redraws the stored maps without a
 * request. Each map request ends in "mapListReply", which either draws the maps or, when
 * mReopenArea is set, goes straight on to ask again for the stored area list. Entering an area
 * marks the data dirty, so switching the module back in asks again for the areas, or for the maps
 * when no area list is held. The claim, leaderboard, rank reward, world boss and sweep actions
 * read mAreaData.id, so they need an area list to have arrived first.
 */
using System.Collections.Generic;
using PureMVC.Interfaces;

/// <summary>
/// The quest map (module_quest): asks QuestProxy for the maps of the quest mode played, shows a map's areas and enters
/// the area picked (QuestingMediator takes "enterQuest"). City event maps also lead to the sweep, the bosses, the
/// leaderboard and the rank rewards; world boss event maps to the world boss module.
/// </summary>
public class QuestPanelMediator : GameModuleMediator
{
    public new const string NAME = "QuestPanelMediator";

    private QuestPanelView mInnerView;
    /// <summary>
    /// The last map list; AC_BACK_TO_MAPS redraws it from here without asking the server.
    /// </summary>
    private MapListVO mMapData;
    /// <summary>
    /// Areas of the map shown; null while the maps are shown, which also decides what a dirty
    /// reload asks for.
    /// </summary>
    private AreaListVO mAreaData;
    /// <summary>
    /// Map id to focus once, on the next map list drawn; it is cleared after use.
    /// </summary>
    private string mFocusCity;
    /** the quest map's data is old (a quest or a boss fight was entered): ask again when it shows */
    private bool mDirty;
    /** module_quest_area: show the areas of the last map once the maps are back */
    private bool mReopenArea;

    public QuestPanelMediator(QuestPanelView view) : base(NAME, view)
    {
        mInnerView = view;
        // Routes the view's buttons into handleAction below.
        view.actionHandler = this;
        view.areaList.listItemClickHandler += OnAreaClick;
        view.areaList.sweepItemClickHandler += OnSweepClick;
    }

    public override string GetModuleName()
    {
        return NameHelper.module_quest;
    }

    public override IList<string> ListNotificationInterests()
    {
        IList<string> list = base.ListNotificationInterests();
        list.Add(NameHelper.module_quest);
        list.Add("module_enter_quest");
        list.Add("module_quest_area");
        list.Add("mapListReply");
        list.Add("focus_city_on_map_with_type");
        list.Add("areaListReply");
        list.Add("questCompletionReward");
        list.Add("quest_map_update_tower_star_count");
        list.Add("get_city_event_leadboard_reply");
        list.Add("city_event_get_rank_rewards_list_reply");
        return list;
    }

    public override void HandleNotification(INotification notification)
    {
        base.HandleNotification(notification);
        switch (notification.Name)
        {
            case NameHelper.module_quest:
            case "module_enter_quest":
                // A pending reopen keeps mAreaData, so "mapListReply" can ask again for those same
                // areas.
                if (!mReopenArea)
                {
                    mAreaData = null;
                }
                questProxy.GetMaps();
                break;

            case "module_quest_area":
                // Reopening needs an area list; after AC_BACK_TO_MAPS mAreaData is null, so the
                // maps show instead.
                mReopenArea = mAreaData != null;
                SendNotification("sideBarClick", NameHelper.module_quest);
                break;

            case "focus_city_on_map_with_type":
                mFocusCity = notification.Type;
                break;

            case "mapListReply":
                mMapData = notification.Body as MapListVO;
                // The maps are stored but not drawn here; the "areaListReply" that follows draws
                // the areas.
                if (mReopenArea)
                {
                    mReopenArea = false;
                    questProxy.GetAreas(mAreaData.id, mAreaData.type);
                    break;
                }
                mInnerView.ShowMaps(mMapData.maps, mMapData.bossList);
                if (!string.IsNullOrEmpty(mFocusCity))
                {
                    mInnerView.FocusMap(mFocusCity);
                    mFocusCity = null;
                }
                // An answer that comes while the module is not active calls Push(false).
                if (!isActive)
                {
                    Push(false);
                }
                break;

            case "areaListReply":
            case "questCompletionReward":
                // "questCompletionReward" carries an area list too and is handled like
                // "areaListReply".
                mAreaData = notification.Body as AreaListVO;
                mInnerView.ShowAreas(mAreaData);
                if (!isActive)
                {
                    Push(false);
                }
                break;

            case "quest_map_update_tower_star_count":
                mInnerView.SetTowerStarCount((int)notification.Body);
                break;

            case "get_city_event_leadboard_reply":
                mInnerView.rankingDialog.setList(notification.Body as ArenaRankingListVO, "cityEvent");
                break;

            case "city_event_get_rank_rewards_list_reply":
                mInnerView.rewardDialog.ShowCityEventRewards(notification.Body as CityEventRankRewardsVO,
                    mAreaData.extraCityDetails != null ? mAreaData.extraCityDetails.rank : 0);
                break;
        }
    }

    public override void OnModuleSwitchedIn()
    {
        // The nightmare mode gets its own background.
        MainContainer.SetOTABackground(PlayerPrefsProxy.crtQuestMode == QuestMode.EQM_Nightmare ? "bg_battle_nightmare" : "bg_battle", true);
        // mDirty is set by OnAreaClick or SetDirty; the reload asks for the level the player left,
        // areas when held, else maps.
        if (mDirty)
        {
            mDirty = false;
            if (mAreaData != null)
            {
                questProxy.GetAreas(mAreaData.id, mAreaData.type);
            }
            else
            {
                questProxy.GetMaps();
            }
        }
    }

    /// <summary>
    /// The maps and areas shown are old (a boss fight is entered from the boss list): they are asked again when the
    /// quest map shows next.
    /// </summary>
    public void SetDirty()
    {
        mDirty = true;
    }

    public override void handleAction(string action, object data, object sender)
    {
        switch (action)
        {
            case QuestPanelView.AC_SELECT_MAP:
                QuestMapVO map = data as QuestMapVO;
                // GetQuestType turns the map's mapType string into the quest type of the area
                // request.
                questProxy.GetAreas(map.id, GetQuestType(map));
                break;

            case QuestPanelView.AC_BACK_TO_MAPS:
                // No request: the stored maps are drawn again, and a later dirty reload asks for
                // maps.
                mAreaData = null;
                mInnerView.ShowMaps(mMapData.maps, mMapData.bossList);
                break;

            case QuestPanelView.AC_NORMAL_MODE:
                SwitchMode(QuestMode.EQM_Normal);
                break;

            case QuestPanelView.AC_NIGHTMARE_MODE:
                SwitchMode(QuestMode.EQM_Nightmare);
                break;

            case QuestPanelView.AC_BOSS_LIST:
                // Inside a city event map its own bosses are asked for; anywhere else the general
                // boss list.
                if (mAreaData != null && mAreaData.type == QuestType.cityEvent)
                {
                    SendNotification("getCityEventBossListOfMap", mAreaData.id);
                }
                else
                {
                    SendNotification("getBossList");
                }
                break;

            case QuestPanelView.AC_TOWER:
                SendNotification(NameHelper.module_tower_map);
                break;

            case QuestPanelView.AC_CLAIM_REWARD:
                questProxy.ClaimQeustRewards(mAreaData.id);
                break;

            case QuestPanelView.AC_LEADERBOARD:
                questProxy.GetCityEventLeadBoard(mAreaData.id);
                break;

            case QuestPanelView.AC_RANK_REWARDS:
                questProxy.GetCityEventRankRewards(mAreaData.id);
                break;

            case QuestPanelView.AC_WORLD_BOSS:
                (Facade.RetrieveProxy("WorldBossProxy") as WorldBossProxy).GetWorldBoss(mAreaData.id, NAME);
                break;
        }
    }

    void SwitchMode(QuestMode mode)
    {
        // A locked mode is ignored: crtQuestMode stays as it was and nothing is asked.
        if (inforProxy.IsQuestModeLocked(mode))
        {
            return;
        }
        // Stored before the map request; OnModuleSwitchedIn also reads it to pick the background.
        PlayerPrefsProxy.crtQuestMode = mode;
        questProxy.GetMaps();
    }

    void OnAreaClick(object sender, System.EventArgs args)
    {
        QuestAreaVO area = (sender as AreaListItemView).vo;
        // Set before entering so that coming back asks again for the areas and their progress.
        mDirty = true;
        // Boss areas are entered as normal quests; for example an area of type boss enters as
        // QuestType.quest, while cityEvent stays cityEvent.
        questProxy.EnterQuest(area.id, area.questType == QuestType.boss ? QuestType.quest : area.questType);
    }

    void OnSweepClick(object sender, System.EventArgs args)
    {
        CityEventSweepProxy.Instance.RequestSweepEnterInfo(mAreaData.id);
    }

    /// <summary>
    /// "cityEvent" gives cityEvent, "worldBoss" gives worldBoss, and any other value, such as
    /// "default", gives quest.
    /// </summary>
    static QuestType GetQuestType(QuestMapVO map)
    {
        switch (map.mapType)
        {
            case "cityEvent":
                return QuestType.cityEvent;
            case "worldBoss":
                return QuestType.worldBoss;
            default:
                return QuestType.quest;
        }
    }

    QuestProxy questProxy
    {
        // Looked up from the facade on each use rather than kept in a field.
        get { return Facade.RetrieveProxy("QuestProxy") as QuestProxy; }
    }
}
