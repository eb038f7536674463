/*
 * Fills one row of the PVP result list. The row type picks localized title and description keys,
 * and the points go into lb_might. The mode decides the reward icon and which extra labels are
 * shown.
 */
using UnityEngine;
using PrideRo;

/// <summary>
/// 玩家PVP战斗结果控制脚本
/// </summary>
public class PvpResultItem : MonoBehaviour
{
    public UILabel lb_title;
    public UILabel lb_desc;
    public UILabel lb_might;
    public UILabel lb_streakBonus;
    public UILabel lb_ItemType;
    public UISprite sp_ItemType;

    public void SetContent(ResultRowVO row, bool win, PVPMode mode = PVPMode.PVP_ARENA)
    {
        string title = string.Empty;
        string desc = string.Empty;
        // Only "basePoint" depends on win. An unmatched type leaves both keys empty before the
        // lookups below.
        switch (row.type)
        {
            case "basePoint":
                if (win)
                {
                    title = "pvp.result.title.victory";
                    desc = "pvp.result.desc.victory";
                }
                else
                {
                    title = "pvp.result.title.defeat";
                    desc = "pvp.result.desc.defeat";
                }
                break;
            case "dominationPoints":
                title = "pvp.result.title.survive";
                desc = "pvp.result.desc.survive";
                break;
            case "bonus":
                title = "pvp.result.title.streak";
                desc = "pvp.result.desc.streak";
                break;
            case "mightPool":
                title = "pvp.result.title.bonusmight";
                desc = "pvp.result.desc.bonusmight";
                break;
        }
        Utils.SetLabel(lb_title, DataStr.getString(title));
        Utils.SetLabel(lb_desc, DataStr.getString(desc));
        Utils.SetLabel(lb_might, row.point);

        // In arena mode the streak bonus reads "(+10%)" for a streakBonus of 10 and is visible
        // only on the "bonus" row. The three castle modes hide both extra labels. Any other mode
        // changes neither label, so both keep their previous state.
        if (mode == PVPMode.PVP_ARENA)
        {
            Utils.SetLabel(this.lb_streakBonus, "(+" + row.streakBonus + "%)");
            this.lb_streakBonus.gameObject.SetActive(row.type == "bonus");

            this.sp_ItemType.spriteName = "common_might";
            this.lb_ItemType.text = DataStr.getString("pvp.rewards.tab.might");
        }
        else if (mode == PVPMode.PVP_CASTLE_MARCHING_ENCOUNTER || mode == PVPMode.PVP_CASTLE_NPC_ENCOUNTER || mode == PVPMode.PVP_CASTLE_GARRISON_ENCOUNTER)
        {
            this.sp_ItemType.spriteName = "castle_pvp_point";

            this.lb_ItemType.gameObject.SetActive(false);
            this.lb_streakBonus.gameObject.SetActive(false);
        }
    }
}
