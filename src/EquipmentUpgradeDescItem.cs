/*
 * Upgrade description row: the title, current effect and next effect strings go directly into
 * three labels.
 */
using UnityEngine;

public class EquipmentUpgradeDescItem : MonoBehaviour {
    public UILabel labelTitle;
    public UILabel labelCurEffect;
    public UILabel labelNextEffect;

    public EquipmentUpgradeDescItem()
    {
    }

    public void SetContent(string title, string curEffect, string nextEffect)
    {
        labelTitle.text = title;
        labelCurEffect.text = curEffect;
        labelNextEffect.text = nextEffect;
    }
}
