using System.Collections.Generic;
using PureMVC.Interfaces;
using PureMVC.Patterns;

/// <summary>
/// The dialog that asks before a city event sweep is stopped (opened by CityEventSweepMediator): OK asks
/// CityEventSweepProxy to stop the sweep, and the dialog closes on "notification_city_event_sweep_interrupt_close".
/// </summary>
public class CityEventSweepStopMediator : Mediator
{
    public new const string NAME = "CityEventSweepStopMediator";

    private CityEventSweepStopView mInnerView;

    public CityEventSweepStopMediator(CityEventSweepStopView view) : base(NAME, view)
    {
        mInnerView = view;
        view.okHandler += OnOk;
    }

    public override IList<string> ListNotificationInterests()
    {
        IList<string> list = base.ListNotificationInterests();
        list.Add("notification_city_event_sweep_interrupt_close");
        return list;
    }

    public override void HandleNotification(INotification notification)
    {
        switch (notification.Name)
        {
            case "notification_city_event_sweep_interrupt_close":
                mInnerView.Show(false);
                break;
        }
    }

    public void Show()
    {
        mInnerView.Show(true);
    }

    void OnOk(object sender, SimpleEventArgs args)
    {
        CityEventSweepProxy.Instance.ReqeustInterruptSweep();
    }
}
