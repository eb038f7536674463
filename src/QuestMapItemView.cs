using System;
using UnityEngine;

/// <summary>
/// One map of the quest map (QuestPanelView): its name, lock and the countdown of a timed map. A click on an
/// unlocked map sends clickHandler with the map.
/// </summary>
public class QuestMapItemView : MonoBehaviour
{
    public UILabel mapName;
    public UILabel countdown;
    public GameObject lockIcon;
    public GameObject focus;

    public QuestMapVO vo;

    public event EventHandler<SimpleEventArgs> clickHandler;

    public void SetContent(QuestMapVO obj)
    {
        vo = obj;
        mapName.text = DataStr.getString("quest.map.name." + obj.id);
        countdown.gameObject.SetActive(obj.countdown > 0);
        countdown.text = PrideRo.Utils.FormatDowncount(obj.countdown, true);
        lockIcon.SetActive(obj.locked);
        focus.SetActive(false);
    }

    void OnClick()
    {
        if (vo.locked)
        {
            return;
        }
        clickHandler(this, new SimpleEventArgs(vo));
    }
}
