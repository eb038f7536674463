/*
 * Switches between two panels. ShowPlans builds one item per plan and passes each item's click on
 * through planHandler, while ShowSweep fills in a running or finished sweep. The counting flag
 * gates the timer's beats, so only a running sweep updates the label and raises timeUpHandler when
 * the countdown ends.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The city event sweep: the plans to pick while no sweep runs; then the time left, the rewards swept so far, the stop
/// button while it runs and the collect button once it is over. timeUpHandler: the countdown has ended.
/// </summary>
public class CityEventSweepView : MonoBehaviour
{
    public GameObject planRoot;
    public UIGrid planGrid;
    public CityEventSweepPlanItem planItemPrefab;

    public GameObject sweepingRoot;
    public DownCounting timer;
    public UILabel countdownLabel;
    public CommonReward[] rewards;
    public GameObject stopButton;
    public GameObject collectButton;

    public event EventHandler<SimpleEventArgs> planHandler;
    public event EventHandler<SimpleEventArgs> stopHandler;
    public event EventHandler<SimpleEventArgs> collectHandler;
    public event EventHandler<SimpleEventArgs> timeUpHandler;

    private List<CityEventSweepPlanItem> planItems = new List<CityEventSweepPlanItem>();
    /// <summary>
    /// ShowPlans clears this and ShowSweep sets it only while sweeping; OnBeat clears it at zero,
    /// so timeUpHandler fires at most once per running ShowSweep.
    /// </summary>
    private bool counting;

    void Awake()
    {
        timer.updateHandler += OnBeat;
        UIEventListener.Get(stopButton).onClick = delegate { stopHandler(this, new SimpleEventArgs()); };
        UIEventListener.Get(collectButton).onClick = delegate { collectHandler(this, new SimpleEventArgs()); };
    }

    public void ShowPlans(CityEventSweepPlanVO[] plans)
    {
        planRoot.SetActive(true);
        sweepingRoot.SetActive(false);
        counting = false;
        // Items from an earlier call are destroyed and the list is emptied first, so a second
        // ShowPlans replaces the items rather than appending to them; null plans leaves the grid
        // empty.
        foreach (CityEventSweepPlanItem item in planItems)
        {
            Destroy(item.gameObject);
        }
        planItems.Clear();
        for (int i = 0; plans != null && i < plans.Length; i++)
        {
            CityEventSweepPlanItem item = NGUITools.AddChild(planGrid.gameObject, planItemPrefab.gameObject).GetComponent<CityEventSweepPlanItem>();
            item.SetContent(plans[i]);
            // The item's own sender and args are passed on unchanged.
            item.clickHandler += (sender, args) => planHandler(sender, args);
            planItems.Add(item);
        }
        planGrid.Reposition();
    }

    /// <summary>
    /// Shows a running or finished sweep.
    /// </summary>
    public void ShowSweep(CityEventSweepStateVO vo)
    {
        planRoot.SetActive(false);
        sweepingRoot.SetActive(true);
        bool running = vo.sweepstate == CityEventSweepStateVO.STATE_SWEEPING;
        stopButton.SetActive(running);
        collectButton.SetActive(!running);
        counting = running;
        // A finished sweep sets the timer to 0, so the label shows zero time, and counting stays
        // false so its beats change nothing.
        timer.timeSecs = running ? vo.countdown : 0;
        countdownLabel.text = timer.GetFormatTimer();
        // The slots are fixed in number. With 5 slots and 3 rewards, slots 0 to 2 are filled and 3
        // to 4 are hidden; rewards past the last slot are not shown.
        for (int i = 0; i < rewards.Length; i++)
        {
            bool has = vo.rewards != null && i < vo.rewards.Length;
            rewards[i].gameObject.SetActive(has);
            if (has)
            {
                rewards[i].SetContent(vo.rewards[i]);
            }
        }
    }

    void OnBeat(object sender, SimpleEventArgs args)
    {
        if (!counting)
        {
            return;
        }
        countdownLabel.text = timer.GetFormatTimer();
        // The beat's data is unboxed as an int, and 0 marks the end of the countdown.
        if ((int)args.data == 0)
        {
            counting = false;
            timeUpHandler(this, args);
        }
    }
}
