using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The dragon nest: its dragons, each with a fight button (fightHandler, body the dragon), and the most dragons killed
/// in a row.
/// </summary>
public class DragonNestView : MonoBehaviour
{
    public UIGrid grid;
    public DragonNestItemView itemPrefab;
    public UILabel highCountLabel;

    public event EventHandler<SimpleEventArgs> fightHandler;

    private List<DragonNestItemView> items = new List<DragonNestItemView>();

    public void SetContent(DragonNestVO vo)
    {
        highCountLabel.text = string.Format("{0}:{1}", DataStr.getString("dragonnest.window.05"), vo.highCnt);
        foreach (DragonNestItemView item in items)
        {
            Destroy(item.gameObject);
        }
        items.Clear();
        for (int i = 0; vo.dragons != null && i < vo.dragons.Length; i++)
        {
            DragonNestItemView item = NGUITools.AddChild(grid.gameObject, itemPrefab.gameObject).GetComponent<DragonNestItemView>();
            item.SetContent(vo.dragons[i]);
            item.fightHandler += (sender, args) => fightHandler(sender, args);
            items.Add(item);
        }
        grid.Reposition();
    }
}
