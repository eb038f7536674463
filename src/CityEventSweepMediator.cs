/*
 * Keeps two pieces of state: the enter info from the show notification, which holds the plans, and
 * the latest sweep state, which the start, sweeping and interrupt answers replace. ShowState picks
 * what the view shows from that state. Each view event becomes a CityEventSweepProxy request or
 * opens the stop dialog.
 */
using System.Collections.Generic;
using PureMVC.Interfaces;

/// <summary>
/// The city event sweep (module_ce_sweep, "notification_city_event_sweep_show" from CityEventSweepProxy): pick a plan to
/// start the sweep, watch it (asked again when the countdown ends), stop it (CityEventSweepStopMediator asks first)
/// and collect the rewards, which goes back to the city event's areas.
/// </summary>
public class CityEventSweepMediator : GameModuleMediator
{
    public new const string NAME = "CityEventSweepMediator";

    private CityEventSweepView mInnerView;
    private CityEventSweepEnterInfoVO mEnterData;
    private CityEventSweepStateVO mState;

    public CityEventSweepMediator(CityEventSweepView view) : base(NAME, view)
    {
        mInnerView = view;
        view.planHandler += OnPlan;
        view.stopHandler += OnStop;
        view.collectHandler += OnCollect;
        view.timeUpHandler += OnTimeUp;
    }

    public override string GetModuleName()
    {
        return NameHelper.module_ce_sweep;
    }

    public override IList<string> ListNotificationInterests()
    {
        IList<string> list = base.ListNotificationInterests();
        list.Add("notification_city_event_sweep_show");
        list.Add("notification_city_event_sweep_start");
        list.Add("notification_city_event_sweeping");
        list.Add("notification_city_event_sweep_interrupt");
        return list;
    }

    public override void HandleNotification(INotification notification)
    {
        base.HandleNotification(notification);
        switch (notification.Name)
        {
            case "notification_city_event_sweep_show":
                mEnterData = notification.Body as CityEventSweepEnterInfoVO;
                // The enter info also serves as the first state, so ShowState works before any
                // sweep answer; this needs CityEventSweepEnterInfoVO to be assignable to
                // CityEventSweepStateVO.
                mState = mEnterData;
                if (isActive)
                {
                    ShowState();
                }
                else
                {
                    // While inactive, only the module is pushed; ShowState then runs from
                    // OnModuleSwitchedIn.
                    Push(false);
                }
                break;

            case "notification_city_event_sweep_start":
            case "notification_city_event_sweeping":
            case "notification_city_event_sweep_interrupt":
                mState = notification.Body as CityEventSweepStateVO;
                if (isActive)
                {
                    ShowState();
                }
                // While inactive, the new state is only kept, to be drawn when the module comes
                // back in.
                break;
        }
    }

    public override void OnModuleSwitchedIn()
    {
        ShowState();
    }

    void ShowState()
    {
        // STATE_NONE shows the plans of the last enter info, not of this state, so mEnterData must
        // already be set; any other state is shown as a sweep.
        if (mState.sweepstate == CityEventSweepStateVO.STATE_NONE)
        {
            mInnerView.ShowPlans(mEnterData.plans);
        }
        else
        {
            mInnerView.ShowSweep(mState);
        }
    }

    void OnPlan(object sender, SimpleEventArgs args)
    {
        // The clicked plan comes as args.data; only its id is sent.
        CityEventSweepProxy.Instance.RequestStartSweep((args.data as CityEventSweepPlanVO).id);
    }

    void OnStop(object sender, SimpleEventArgs args)
    {
        (Facade.RetrieveMediator(CityEventSweepStopMediator.NAME) as CityEventSweepStopMediator).Show();
    }

    void OnCollect(object sender, SimpleEventArgs args)
    {
        // Pops first, then asks for the reward; nothing here waits for the answer.
        Pop(true);
        CityEventSweepProxy.Instance.RequestGetSweepReward();
    }

    void OnTimeUp(object sender, SimpleEventArgs args)
    {
        // When the view's countdown ends, the proxy is asked for the current sweep state.
        CityEventSweepProxy.Instance.RequestSweeping();
    }
}
