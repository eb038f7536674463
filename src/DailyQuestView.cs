using System.Collections.Generic;
using UnityEngine;
using PrivetorLab.Core;

/// <summary>
/// The daily quests: today's quests (claim a done one's reward, or refresh one not done), how many are done and the
/// refreshes left. SetContent is also sent to it by MainContainer.ShowDailyQuest.
/// </summary>
public class DailyQuestView : MonoBehaviour
{
    public const string AC_CLAIM = "daily_quest_claim";
    public const string AC_REFRESH = "daily_quest_refresh";
    public const string AC_CLOSE = "daily_quest_close";

    public IActionHandler actionHandler;

    public UIGrid grid;
    public DailyQuestItemView itemPrefab;
    public UILabel completedLabel;
    public UILabel refreshCountLabel;
    public GameObject closeButton;

    private DailyQuestVO data;
    private List<DailyQuestItemView> items = new List<DailyQuestItemView>();

    void Awake()
    {
        UIEventListener.Get(closeButton).onClick = delegate(GameObject go) { actionHandler.handleAction(AC_CLOSE, null, go); };
    }

    public void SetContent(DailyQuestVO vo)
    {
        data = vo;
        foreach (DailyQuestItemView item in items)
        {
            Destroy(item.gameObject);
        }
        items.Clear();
        for (int i = 0; vo.m_mission != null && i < vo.m_mission.Length; i++)
        {
            DailyQuestItemView item = NGUITools.AddChild(grid.gameObject, itemPrefab.gameObject).GetComponent<DailyQuestItemView>();
            item.SetContent(vo.m_mission[i]);
            item.claimHandler += (sender, args) => actionHandler.handleAction(AC_CLAIM, args.data, sender);
            item.refreshHandler += (sender, args) => actionHandler.handleAction(AC_REFRESH, args.data, sender);
            items.Add(item);
        }
        grid.Reposition();
        SetCounts();
    }

    /// <summary>
    /// Shows a quest claimed or refreshed (the quest of the same index) and the number of quests done.
    /// </summary>
    public void UpdateMission(DailyQuestClaimRefreshVO vo)
    {
        foreach (DailyQuestItemView item in items)
        {
            if (item.vo.index == vo.m_mission.index)
            {
                item.SetContent(vo.m_mission);
            }
        }
        data.completedCount = vo.completedCount;
        SetCounts();
    }

    void SetCounts()
    {
        completedLabel.text = data.completedCount + "/" + data.totalCount;
        refreshCountLabel.text = data.refreshCount.ToString();
    }
}
