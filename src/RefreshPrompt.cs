/*
 * Shows the small-arena opponent-refresh dialog, covering the rest of the UI with a screen mask
 * while it is enabled. A countdown timer feeds OnBeat, which rewrites the tip text as time runs
 * down. A refresh click goes to OnRefreshClickEvent subscribers, or else to actionHandler as
 * "ac_refresh_player" with a flag saying whether the refresh is free.
 */
using UnityEngine;
using PrideRo;
using PrivetorLab.Core;
using System;

/// <summary>
/// 小乱斗刷新对手面板脚本
/// </summary>
public class RefreshPrompt : MonoBehaviour
{
    SmallArenaVO data;
    public UILabel lb_desc;
    public UILabel lb_gemsNum;
    public UIImageButton btn_refresh;
    public GameObject btn_close;
    // 是否可以刷新的倒计时
    public DownCounting go_timer;
    public IActionHandler actionHandler;

    int refreshGems;

    public event Action<bool> OnRefreshClickEvent;

    void OnEnable()
    {
        MainContainer.ShowScreenMask(true);
    }

    void OnDisable()
    {
        MainContainer.ShowScreenMask(false);
    }

    void Awake()
    {
        // Buttons are bound by method name, so OnRefreshClick and OnCloseClick must keep these
        // names.
        Utils.BindButtonClickEvent(this.btn_refresh.gameObject, "OnRefreshClick", this.gameObject);
        Utils.BindButtonClickEvent(this.btn_close.gameObject, "OnCloseClick", this.gameObject);
        this.go_timer.updateHandler += OnBeat;
    }


    #region invoke method
    public void ShowDlg(SmallArenaVO vo)
    {
        data = vo;
        refreshGems = vo.refreshGems;
        this.gameObject.SetActive(true);
        
        //是否可以免费刷新
        if (vo.refreshTime == -1)
        {
            // A refreshTime of -1 shows tip 1 with a cost of 0.
            this.ShowTip(1);
        }
        else
        {
            // diff is the seconds since the server timestamp; once it reaches refreshTime, the
            // dialog closes and a free refresh is requested at once. Example: refreshTime 600 with
            // diff 150 starts a 450-second countdown, showing tip 2 and the gem cost.
            int diff = Utils.ToUnixTime(DateTime.Now) - vo.timestamp;
            if (diff >= vo.refreshTime)
            {
                this.gameObject.SetActive(false);
                this.actionHandler.handleAction("ac_refresh_player", true, this);
            }
            else
            {
                go_timer.timeSecs = vo.refreshTime - diff;
                ShowTip(2);
            }
        }
    }

    public void ShowDlg(int countDown, int costCount)
    {
        go_timer.timeSecs = countDown;
        this.refreshGems = costCount;
        this.gameObject.SetActive(true);
        this.ShowTip(2, costCount);
    }
    #endregion

    void ShowTip(int tipId)
    {
        this.ShowTip(tipId, tipId == 2 ? this.refreshGems : 0);
    }

    void ShowTip(int tipId, int costCountDown)
    {
        var tip = DataStr.getString("Arena.refresh.tip." + tipId, go_timer.GetFormatTimer());
        Utils.SetLabel(this.lb_desc, tip);
        Utils.SetLabel(this.lb_gemsNum, costCountDown);
    }

    #region Callback
    public void OnBeat(object sender, SimpleEventArgs args)
    {
        // Shows tip 2 while time remains, and tip 3 with a cost of 0 once the timer reaches 0.
        int tipID = go_timer.timeSecs > 0 ? 2 : 3;
        this.ShowTip(tipID);
    }

    void OnRefreshClick()
    {
        this.gameObject.SetActive(false);
        if (this.OnRefreshClickEvent != null)
        {
            this.OnRefreshClickEvent(true);
        }
        else
        {
            // Without subscribers, the refresh counts as free only when the countdown has ended.
            this.actionHandler.handleAction("ac_refresh_player", go_timer.timeSecs <= 0, this);
        }
    }

    void OnCloseClick()
    {
        this.gameObject.SetActive(false);
    }
    #endregion
}
