using System;
using UnityEngine;

/// <summary>
/// One dragon of DragonNestView; its fight button sends fightHandler with the dragon.
/// </summary>
public class DragonNestItemView : MonoBehaviour
{
    public UILabel nameLabel;
    public GameObject fightButton;

    public DragonNestItemVO vo;

    public event EventHandler<SimpleEventArgs> fightHandler;

    void Awake()
    {
        UIEventListener.Get(fightButton).onClick = delegate { fightHandler(this, new SimpleEventArgs(vo)); };
    }

    public void SetContent(DragonNestItemVO obj)
    {
        vo = obj;
        nameLabel.text = DataStr.getString("boss.name." + obj.bossId);
    }
}
