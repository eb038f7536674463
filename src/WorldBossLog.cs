/*
 * Fills a world boss log panel. The header labels join localized captions with the VO's values.
 * The scrolling log text is built from a discovery line, one damage line per log entry and a
 * killed-or-lost line, with each line ending in a newline.
 */
using System.Text;
using UnityEngine;

public class WorldBossLog : MonoBehaviour
{
    [Header("Top")]
    public UILabel labelName;
    public UILabel labelCode;
    public UILabel labelFinder;
    public UILabel labelHP;
    public UILabel labelATK;
    public UILabel labelMVP;
    public UILabel labelMVPBattles;
    public UILabel labelMVPDamage;
    public UILabel labelMyBattles;
    public UILabel labelMyDamage;

    [Header("Bottom")]
    public UIDraggablePanel draggablePanel;
    public UILabel labelLog;

    public void SetContent(WorldBossItemVO vo)
    {
        string bossname = DataStr.getString("boss.name." + vo.bossId);
        // DataStr.getString here fills the localized text with the boss name and level.
        labelName.text = DataStr.getString("worldBoss.tips.boss", bossname, vo.level);
        labelCode.text = DataStr.getString("worldBoss.Information.boss") + vo.code;
        labelFinder.text = DataStr.getString("worldBoss.Information.unearthing") + vo.finderName;
        labelHP.text = DataStr.getString("common.hpdot") + vo.maxHP;
        labelATK.text = DataStr.getString("common.atkdot") + vo.ATK;
        labelMVP.text = DataStr.getString("worldBoss.Information.mvp") + vo.mvp;
        labelMVPBattles.text = DataStr.getString("worldBoss.Information.number") + vo.mvpBattles;
        labelMVPDamage.text = DataStr.getString("worldBoss.Information.damage") + vo.mvpDamage;
        labelMyBattles.text = DataStr.getString("worldBoss.Information.my") + vo.myBattles;
        labelMyDamage.text = DataStr.getString("worldBoss.Information.myDamage") + vo.myDamage;
        StringBuilder sb = new StringBuilder();
        // The log text starts with an empty line before the discovery line.
        sb.Append("\n");
        sb.Append(DataStr.getString("worldBoss.tips.unearthed", vo.finderName, bossname, vo.level));
        sb.Append("\n");
        // When logs is null, the log holds only the discovery line and the outcome line.
        for (var i = 0; vo.logs != null && i < vo.logs.Length; i++)
        {
            sb.Append(DataStr.getString("worldBoss.tips.damage", vo.logs[i].name, bossname, vo.level, vo.logs[i].damage, vo.logs[i].battles));
            sb.Append("\n");
        }
        // vo.result chooses between the killed and the lost text.
        sb.Append(DataStr.getString(vo.result ? "worldBoss.tips.killed" : "worldBoss.tips.lost", bossname, vo.level));
        sb.Append("\n");
        labelLog.text = sb.ToString();
        // Set after the log text is replaced.
        draggablePanel.resetPosition = true;
    }

    private void OnClickClose(GameObject go)
    {
        gameObject.SetActive(false);
    }
}
