/*
 * Holds the daily-login state: the reward list, a status record and reward groups. mergeSelfData
 * normalises each reward and tags the matching group rewards as received. A gold reward only
 * records its amount in fix_gold. Any other reward marks each equal entry in the groups.
 */
using System;

public class LoginStatusVO : BaseVO
{
    public LoginRewardVO[] rewards;
    public int fix_gold;
    public LoginRewardVO fix_reward;

    public _status status;
    public _gds[] gds;

    #region 辅助字段
    /// <summary>
    /// Calls fixData on every reward before comparing, so that isGold and the later matching see
    /// filled-in fields.
    /// </summary>
    public override void mergeSelfData()
    {
        if (rewards != null)
        {
            for (int i = 0; i < rewards.Length; ++i)
            {
                LoginRewardVO p = this.rewards[i];
                p.fixData();
                if (p.isGold)
                {
                    fix_gold = p.count;
                    continue;
                }
                else
                {
                    // Scans every group and every reward in it, so fix_reward ends up as the last
                    // match found, and duplicates are all marked getted.
                    for (int k = 0; k < gds.Length; ++k)
                    {
                        _gds g = gds[k];
                        if (g == null || g.rewards == null)
                            continue;

                        for (int j = 0; j < g.rewards.Length; ++j)
                        {
                            LoginRewardVO r = g.rewards[j];
                            r.fixData();
                            if (r.isEqual(p))
                            {
                                r.getted = true;
                                fix_reward = r;
                            }
                        }
                    }
                }
            }
        }
    }

    public string getDateStr(string str)
    {
        // Joins the second and third '-'-separated parts with a dot, so "a-b-c" becomes "b.c". A
        // string with fewer than three parts throws IndexOutOfRangeException.
        string[] temps = str.Split('-');
        return temps[1] + "." + temps[2];
    }

    #endregion

    #region 子结构
    public class _status
    {
        public int times;
        public long llt;
    }

    public class _gds
    {
        public string start;
        public string end;

        public LoginRewardVO[] rewards;
        public DeckItemVO targetCard;
        public int needTimes;
    }
    #endregion
}
