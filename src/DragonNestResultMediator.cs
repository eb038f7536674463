/*
 * Shows the result of a dragon nest battle. The module's notification stores its body as a
 * PVEInfoVO and pushes the module. OnModuleSwitchedIn then hands the stored data to the view, so
 * the data is always set before the view is filled.
 */
using System.Collections.Generic;
using PureMVC.Interfaces;

/// <summary>
/// The result of a dragon nest battle (module_dragon_nest_result, body the battle's PVEInfoVO, from
/// BossFightingPanelMediator); OK goes back to the dragon nest.
/// </summary>
public class DragonNestResultMediator : GameModuleMediator
{
    public new const string NAME = "DragonNestResultMediator";

    private DragonNestResultView mInnerView;
    private PVEInfoVO mInnerData;

    public DragonNestResultMediator(DragonNestResultView view) : base(NAME, view)
    {
        mInnerView = view;
        view.okHandler += OnOk;
    }

    public override string GetModuleName()
    {
        return NameHelper.module_dragon_nest_result;
    }

    public override IList<string> ListNotificationInterests()
    {
        IList<string> list = base.ListNotificationInterests();
        list.Add(NameHelper.module_dragon_nest_result);
        return list;
    }

    public override void HandleNotification(INotification notification)
    {
        base.HandleNotification(notification);
        switch (notification.Name)
        {
            case NameHelper.module_dragon_nest_result:
                mInnerData = notification.Body as PVEInfoVO;
                Push(false);
                break;
        }
    }

    public override void OnModuleSwitchedIn()
    {
        mInnerView.SetContent(mInnerData);
    }

    void OnOk(object sender, SimpleEventArgs args)
    {
        // Leaves the result. When DragonNestMediator is told it returned from this module, it asks
        // for the nest again.
        Pop(true);
    }
}
