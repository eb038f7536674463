/*
 * Shows the stats of one equipment level beside those of the level after it, as rows in a table.
 * The two public SetContent overloads look up a pair of level records from GDSProxy and pass them
 * to the private SetContent. One overload pairs the item's level with the next level, before
 * upgrading. The other pairs the previous level with the item's level, after upgrading. The
 * private SetContent fills the two level labels and eight stat rows through SetUpgradeDesc. Rows
 * are created on demand, kept in upgradeDescList and reused on later calls.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using PrideRo;

public class EquipmentUpgradePreview : MonoBehaviour {
    public UILabel labelCurrentLevel;
    public UILabel labelNextLevel;
    public EquipmentUpgradeDescItem upgradeDescPrefab;
    public UITable upgradeDescTable;

    public List<EquipmentUpgradeDescItem> upgradeDescList = new List<EquipmentUpgradeDescItem>();

    void Awake()
    {

    }

    /// <summary>
    /// Adds hidden rows under the table until index exists, so the first call with index 7 leaves
    /// eight rows in the list.
    /// </summary>
    void SetUpgradeDesc(int index , string title , object curEffect , object nextEffect,bool hasPercent)
    {

        while (index >= upgradeDescList.Count)
        {
            EquipmentUpgradeDescItem i = Utils.AddChild<EquipmentUpgradeDescItem>(upgradeDescTable.transform, upgradeDescPrefab);
            i.gameObject.SetActive(false);
            upgradeDescList.Add(i);
        }
        // The test is on the printed form: both int 0 and float 0f print "0", so a stat with no
        // value at the next level hides its row even if the current value is non-zero.
        if (nextEffect.ToString() == "0")
        {

            upgradeDescList[index].gameObject.SetActive(false);
        }
        else
        {
            upgradeDescList[index].gameObject.SetActive(true);
        // With curEffect 5, nextEffect 8 and hasPercent true, the row reads "+5%" and "+8%".
        upgradeDescList[index].SetContent(title, "+" + curEffect.ToString() + (hasPercent?"%":string.Empty), "+" + nextEffect.ToString()+ (hasPercent ? "%" : string.Empty));
        }
    }

    void SetContent(GDS_EquipmentLevelInfo curInfo, GDS_EquipmentLevelInfo nextInfo)
    {
        labelCurrentLevel.text = DataStr.getString("eq.upgrade.level") + (curInfo == null ? string.Empty : curInfo.level.ToString());
        // With no next record, the next label repeats the current level, or stays blank if that is
        // missing too. With both records it shows current level + 1, for example 3 gives "4". With
        // only the next record it shows that record's own level.
        labelNextLevel.text = DataStr.getString("eq.upgrade.level") + ((nextInfo == null) ? (curInfo == null ? string.Empty : curInfo.level.ToString()) : (curInfo == null ? nextInfo.level.ToString() : (curInfo.level + 1).ToString()));

        // A missing record counts as 0 here. Rows 0 and 1, and rows 2 and 3, share a title: the
        // first of each pair is the percent form and the second the flat value.
        SetUpgradeDesc(0, DataStr.getString("eq.bonus.atk"), curInfo == null ? 0f : curInfo.percentAtk, nextInfo == null ? 0f : nextInfo.percentAtk,true);
        SetUpgradeDesc(1, DataStr.getString("eq.bonus.atk"), curInfo == null ? 0 : curInfo.atk, nextInfo == null ? 0 : nextInfo.atk, false);

        SetUpgradeDesc(2, DataStr.getString("eq.bonus.hp"), curInfo == null ? 0f : curInfo.percentHp, nextInfo == null ? 0f : nextInfo.percentHp, true);
        SetUpgradeDesc(3, DataStr.getString("eq.bonus.hp"), curInfo == null ? 0 : curInfo.hp, nextInfo == null ? 0 : nextInfo.hp, false);

        SetUpgradeDesc(4, DataStr.getString("eq.bonus.proc"), curInfo == null ? 0 : curInfo.proc, nextInfo == null ? 0 : nextInfo.proc,true);
        SetUpgradeDesc(5, DataStr.getString("eq.bonus.def"), curInfo == null ? 0 : curInfo.def, nextInfo == null ? 0 : nextInfo.def,true);

        SetUpgradeDesc(6, DataStr.getString("eq.bonus.suppress"), curInfo == null ? 0 : curInfo.suppress, nextInfo == null ? 0 : nextInfo.suppress, false);

        SetUpgradeDesc(7, DataStr.getString("eq.bonus.resist"), curInfo == null ? 0 : curInfo.resist, nextInfo == null ? 0 : nextInfo.resist, false);


        // Asks the table to lay out again after rows were shown or hidden.
        upgradeDescTable.repositionNow = true;
    }

    public void SetContent(EquipmentData item)
    {
        GDS_EquipmentLevelInfo curInfo = GDSProxy.Instance.GetEquipmentLevelInfo(item.subtype, item.level);
        GDS_EquipmentLevelInfo nextInfo = GDSProxy.Instance.GetEquipmentLevelInfo(item.subtype, item.level + 1);
        SetContent(curInfo, nextInfo);
    }

    public void SetContent(EquipmentUpgradeVO vo)
    {
        // vo.equ already holds the raised level, so the pair is level - 1 and level.
        GDS_EquipmentLevelInfo curInfo = GDSProxy.Instance.GetEquipmentLevelInfo(vo.equ.subtype, vo.equ.level-1);
        GDS_EquipmentLevelInfo nextInfo = GDSProxy.Instance.GetEquipmentLevelInfo(vo.equ.subtype, vo.equ.level);
        SetContent(curInfo, nextInfo);
    }

    /// <summary>
    /// Hides this dialog and turns off the screen mask that EquipmentUpgradeView.ShowResult turns
    /// on.
    /// </summary>
    void CloseDialog()
    {
        gameObject.SetActive(false);
        MainContainer.ShowScreenMask(false);
    }
}
