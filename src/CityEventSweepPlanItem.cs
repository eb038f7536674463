using System;
using UnityEngine;

/// <summary>
/// One sweep plan of CityEventSweepView: its duration and cost; a click sends clickHandler with the plan.
/// </summary>
public class CityEventSweepPlanItem : MonoBehaviour
{
    public UILabel durationLabel;
    public UILabel costLabel;

    public CityEventSweepPlanVO vo;

    public event EventHandler<SimpleEventArgs> clickHandler;

    public void SetContent(CityEventSweepPlanVO obj)
    {
        vo = obj;
        durationLabel.text = PrideRo.Utils.ts2HMS(obj.duration);
        costLabel.text = obj.cost.ToString();
    }

    void OnClick()
    {
        clickHandler(this, new SimpleEventArgs(vo));
    }
}
