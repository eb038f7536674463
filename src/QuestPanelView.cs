/*
 * Draws the two pages of the quest map and forwards every button to actionHandler as an action
 * string. ShowMaps rebuilds the map items and hides the areas page, and ShowAreas does the
 * opposite and switches the city event and world boss parts by the map's type. A map item's click
 * goes out as AC_SELECT_MAP with the clicked map's QuestMapVO. Both pages share the boss button,
 * whose count SetBosses sets from the boss list given to either page.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using PrivetorLab.Core;

/// <summary>
/// The quest map: the maps of the quest mode played (normal or nightmare) with the boss tower's stars, and the areas of
/// the map picked (story map, city event or world boss event) with the event's standing. Its buttons go to actionHandler.
/// </summary>
public class QuestPanelView : MonoBehaviour
{
    /// <summary>
    /// Action strings passed to actionHandler.handleAction. AC_SELECT_MAP carries the map's
    /// QuestMapVO as data, and the others carry null.
    /// </summary>
    public const string AC_SELECT_MAP = "quest_panel_select_map";
    public const string AC_BACK_TO_MAPS = "quest_panel_back_to_maps";
    public const string AC_NORMAL_MODE = "quest_panel_normal_mode";
    public const string AC_NIGHTMARE_MODE = "quest_panel_nightmare_mode";
    public const string AC_BOSS_LIST = "quest_panel_boss_list";
    public const string AC_TOWER = "quest_panel_tower";
    public const string AC_CLAIM_REWARD = "quest_panel_claim_reward";
    public const string AC_LEADERBOARD = "quest_panel_leaderboard";
    public const string AC_RANK_REWARDS = "quest_panel_rank_rewards";
    public const string AC_WORLD_BOSS = "quest_panel_world_boss";

    public IActionHandler actionHandler;

    [Header("Maps")]
    public GameObject mapRoot;
    public UIGrid mapGrid;
    public QuestMapItemView mapItemPrefab;
    public GameObject normalModeButton;
    public GameObject nightmareModeButton;
    public GameObject towerButton;
    public UILabel towerStarCount;
    public GameObject bossButton;
    public UILabel bossCount;

    [Header("Areas")]
    public GameObject areaRoot;
    public UILabel areaTitle;
    public AreaListView areaList;
    public GameObject backButton;
    public GameObject claimRewardButton;
    public CityEventCityDetailsView cityEventDetails;
    public GameObject leaderboardButton;
    public GameObject rankRewardsButton;
    public WorldBossDetail worldBossDetail;
    public GameObject worldBossButton;

    [Header("Dialogs")]
    public PVPRankingDialog rankingDialog;
    public PVPRewardDialog rewardDialog;

    /// <summary>
    /// Map items made by the last ShowMaps, kept so the next call can destroy them and FocusMap can
    /// reach them.
    /// </summary>
    private List<QuestMapItemView> mapItems = new List<QuestMapItemView>();

    void Awake()
    {
        Wire(normalModeButton, AC_NORMAL_MODE);
        Wire(nightmareModeButton, AC_NIGHTMARE_MODE);
        Wire(towerButton, AC_TOWER);
        Wire(bossButton, AC_BOSS_LIST);
        Wire(backButton, AC_BACK_TO_MAPS);
        Wire(claimRewardButton, AC_CLAIM_REWARD);
        Wire(leaderboardButton, AC_LEADERBOARD);
        Wire(rankRewardsButton, AC_RANK_REWARDS);
        Wire(worldBossButton, AC_WORLD_BOSS);
    }

    void Wire(GameObject button, string action)
    {
        // Each call makes its own delegate, so every button sends the action it was wired with and
        // passes the clicked object as sender.
        UIEventListener.Get(button).onClick = delegate(GameObject go)
        {
            actionHandler.handleAction(action, null, go);
        };
    }

    /// <summary>
    /// Shows the maps page: the maps, the mode played and the bosses waiting on the maps.
    /// </summary>
    public void ShowMaps(QuestMapVO[] maps, BossItemVO[] bossList)
    {
        mapRoot.SetActive(true);
        areaRoot.SetActive(false);
        // In nightmare mode only the normal button shows; in normal mode the nightmare button
        // shows only once nightmare mode is unlocked.
        bool nightmare = PlayerPrefsProxy.crtQuestMode == QuestMode.EQM_Nightmare;
        normalModeButton.SetActive(nightmare);
        nightmareModeButton.SetActive(!nightmare && !PlayerInfoProxy.Instance().IsQuestModeLocked(QuestMode.EQM_Nightmare));
        SetBosses(bossList);

        // Old items are destroyed before the new ones are added, so calling ShowMaps again never
        // doubles the list; null maps leave it empty.
        foreach (QuestMapItemView item in mapItems)
        {
            Destroy(item.gameObject);
        }
        mapItems.Clear();
        for (int i = 0; maps != null && i < maps.Length; i++)
        {
            QuestMapItemView item = NGUITools.AddChild(mapGrid.gameObject, mapItemPrefab.gameObject).GetComponent<QuestMapItemView>();
            item.SetContent(maps[i]);
            item.clickHandler += OnMapClick;
            mapItems.Add(item);
        }
        // The grid lays out the new children only when asked to.
        mapGrid.Reposition();
    }

    /// <summary>
    /// Marks the map mapId on the maps page.
    /// </summary>
    public void FocusMap(string mapId)
    {
        foreach (QuestMapItemView item in mapItems)
        {
            // Only the item with that id is marked; an id that is not shown clears every mark.
            item.focus.SetActive(item.vo.id == mapId);
        }
    }

    public void SetTowerStarCount(int count)
    {
        towerStarCount.text = count.ToString();
    }

    /// <summary>
    /// Shows the areas page of a map: its areas and, by the map's kind, the city event's standing and its rankings,
    /// the world boss event's details, or the map's full-completion reward.
    /// </summary>
    public void ShowAreas(AreaListVO vo)
    {
        mapRoot.SetActive(false);
        areaRoot.SetActive(true);
        // A city event's own name is used when present, else the map's name from the string table.
        areaTitle.text = vo.extraCityDetails != null ? vo.extraCityDetails.name : DataStr.getString("quest.map.name." + vo.id);
        areaList.createItems(vo);
        SetBosses(vo.bossList);

        bool cityEvent = vo.type == QuestType.cityEvent;
        bool worldBoss = vo.type == QuestType.worldBoss;
        cityEventDetails.gameObject.SetActive(cityEvent && vo.extraCityDetails != null);
        leaderboardButton.SetActive(cityEvent);
        rankRewardsButton.SetActive(cityEvent);
        if (cityEvent && vo.extraCityDetails != null)
        {
            // The score item comes from the first area's extra info, and is 0 when there is no
            // area or no extra info.
            int scoreId = vo.areas.Length > 0 && vo.areas[0].extraAreaInfo != null ? vo.areas[0].extraAreaInfo.scoreId : 0;
            cityEventDetails.SetContent(scoreId, vo.extraCityDetails.score, vo.extraCityDetails.rank,
                vo.extraCityDetails.nextRewardScore, vo.extraCityDetails.nextReward);
        }
        worldBossDetail.gameObject.SetActive(worldBoss && vo.extraCityDetails != null);
        worldBossButton.SetActive(worldBoss);
        if (worldBoss && vo.extraCityDetails != null)
        {
            worldBossDetail.SetContent(vo);
        }
        // The full-completion reward button shows only on normal quest maps whose fullReward is 1.
        claimRewardButton.SetActive(vo.type == QuestType.quest && vo.fullReward == 1);
    }

    void SetBosses(BossItemVO[] bossList)
    {
        // A null list counts as 0, which hides the boss button.
        int count = bossList != null ? bossList.Length : 0;
        bossButton.SetActive(count > 0);
        bossCount.text = count.ToString();
    }

    void OnMapClick(object sender, SimpleEventArgs args)
    {
        actionHandler.handleAction(AC_SELECT_MAP, args.data, sender);
    }
}
