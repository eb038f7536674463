/*
 * Switches the PVP reward dialog between its might and rank tabs and forwards each click to the
 * parent PVPRewardDialog.
 */
using UnityEngine;

/// <summary>
/// 玩家PVP战斗奖励结果斜格子标签控制脚本
/// </summary>
public class RewardsTab : MonoBehaviour
{
    public UISprite sp_might;
    public UISprite sp_rank;
    public UISprite sp_might_bg;
    public UISprite sp_rank_bg;

    void Awake()
    {
    }

    public void SelectTab(int id)
    {
        // id 0 shows sp_might and sp_rank_bg and hides the other two; any other id inverts all
        // four.
        bool hit = (id == 0);
        this.sp_might.alpha = hit?1:0;
        this.sp_might_bg.alpha = hit?0:1;
        this.sp_rank.alpha = hit?0:1;
        this.sp_rank_bg.alpha = hit?1:0;
    }

    public void OnClickMight()
    {
        this.SelectTab(0);
        NGUITools.FindInParents<PVPRewardDialog>(this.gameObject).OnArenaMightClick();
    }

    public void OnClickRank()
    {
        this.SelectTab(1);
        NGUITools.FindInParents<PVPRewardDialog>(this.gameObject).OnArenaRankClick();
    }
}
