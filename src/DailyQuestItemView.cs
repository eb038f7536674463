using System;
using UnityEngine;

/// <summary>
/// One daily quest of DailyQuestView: its goals, rewards and state, with the claim button (quest done, reward not
/// taken) and the refresh button (quest not done).
/// </summary>
public class DailyQuestItemView : MonoBehaviour
{
    public UILabel goalLabel;
    public CommonReward[] rewards;
    public GameObject claimButton;
    public GameObject refreshButton;
    public GameObject claimedMark;

    public DailyQuestMissionVO vo;

    /** body: the quest's index */
    public event EventHandler<SimpleEventArgs> claimHandler;
    public event EventHandler<SimpleEventArgs> refreshHandler;

    void Awake()
    {
        UIEventListener.Get(claimButton).onClick = delegate { claimHandler(this, new SimpleEventArgs(vo.index)); };
        UIEventListener.Get(refreshButton).onClick = delegate { refreshHandler(this, new SimpleEventArgs(vo.index)); };
    }

    public void SetContent(DailyQuestMissionVO obj)
    {
        vo = obj;
        string text = string.Empty;
        for (int i = 0; obj.goals != null && i < obj.goals.Length; i++)
        {
            text += (i > 0 ? "\n" : string.Empty) + obj.goals[i].desc;
        }
        goalLabel.text = text;
        for (int i = 0; i < rewards.Length; i++)
        {
            bool has = obj.rewards != null && i < obj.rewards.Length;
            rewards[i].gameObject.SetActive(has);
            if (has)
            {
                rewards[i].SetContent(obj.rewards[i]);
            }
        }
        bool done = obj.missionState == 1;
        bool claimed = obj.claimState == 1;
        claimButton.SetActive(done && !claimed);
        refreshButton.SetActive(!done);
        claimedMark.SetActive(claimed);
    }
}
