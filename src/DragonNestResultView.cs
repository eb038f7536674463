using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The result of a dragon nest battle: won or lost, the dragons killed in this run and at most in a row, the exp, gold
/// and drops; its OK button sends okHandler.
/// </summary>
public class DragonNestResultView : MonoBehaviour
{
    public GameObject winRoot;
    public GameObject loseRoot;
    public UILabel killCountLabel;
    public UILabel highCountLabel;
    public UILabel expLabel;
    public UILabel goldLabel;
    public CommonReward[] drops;
    public GameObject okButton;

    public event EventHandler<SimpleEventArgs> okHandler;

    void Awake()
    {
        UIEventListener.Get(okButton).onClick = delegate { okHandler(this, new SimpleEventArgs()); };
    }

    public void SetContent(PVEInfoVO vo)
    {
        winRoot.SetActive(vo.battle.winner == "self");
        loseRoot.SetActive(vo.battle.winner != "self");
        killCountLabel.text = string.Format("{0}:{1}", DataStr.getString("dragonnest.window.08"), vo.battle.dragonInfo.vsCnt);
        highCountLabel.text = string.Format("{0}:{1}", DataStr.getString("dragonnest.window.05"), vo.battle.dragonInfo.highCnt);
        expLabel.text = vo.rewards != null ? (vo.rewards.expTo - vo.rewards.expFrom).ToString() : "0";
        goldLabel.text = vo.rewards != null ? vo.rewards.gold.ToString() : "0";
        List<RewardBaseVO> list = vo.rewards != null && vo.rewards.drop != null ? vo.rewards.drop.ConvertToRewardBaseVOs() : new List<RewardBaseVO>();
        for (int i = 0; i < drops.Length; i++)
        {
            drops[i].gameObject.SetActive(i < list.Count);
            if (i < list.Count)
            {
                drops[i].SetContentByRewardsBaseVO(list[i]);
            }
        }
    }
}
