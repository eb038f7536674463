/*
 * Renders one sub-arena entry from a SmallArenaVO. SetContent writes the name, the period in local
 * time and up to three requirement labels, then CheckArenaStatus turns on the one status panel
 * that matches the VO's status code. Before opening, the DownCounting timer calls OnTimerTick,
 * which copies the remaining seconds back into the VO and, at zero, switches the entry to the open
 * layout itself. The three click methods only raise events carrying the current VO, so a listener
 * decides what rewards, enter and ladder do. Awake must run before SetContent, because it builds
 * the label list that SetContent indexes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ArenaListItem : MonoBehaviour
{
    public UILabel lb_name;
    public UILabel lb_req1;
    public UILabel lb_req2;
    public UILabel lb_req3;
    public UILabel lb_period;
    public UILabel lb_leftDay;
    public UILabel lb_leftHour;
    public UILabel lb_leftMin;

    /// <summary>
    /// Requirement labels in display order, built in Awake; SetContent fills them from index 0
    /// upward.
    /// </summary>
    List<UILabel> mReqLables;

    public SmallArenaVO data;
    public UIImageButton btn_enter;
    public UISprite sp_enter;
    public UILabel lb_enter;

    public event EventHandler<SimpleEventArgs> rewardClickHandler;
    public event EventHandler<SimpleEventArgs> enterClickHandler;
    public event EventHandler<SimpleEventArgs> ladderClickHandler;


    /// <summary>
    /// arena status object
    /// </summary>
    public GameObject go_preOpen;
    public GameObject go_openning;
    public GameObject go_experied;
    public DownCounting go_timer;
    public UILabel lb_openDownCounting;

    void Awake()
    {
        mReqLables = new List<UILabel>();
        mReqLables.Add(lb_req1);
        mReqLables.Add(lb_req2);
        mReqLables.Add(lb_req3);
    }

    // Use this for initialization
    void Start()
    {
        // Every tick lands in OnTimerTick, which reads data, so SetContent must have run before
        // the timer starts ticking.
        go_timer.updateHandler += OnTimerTick;
    }

    /// <summary>
    /// Pads to two digits for the hour and minute labels, e.g. 7 becomes "07" and 12 stays "12".
    /// Callers never pass a negative value, because downCount is clamped in SetContent.
    /// </summary>
    private string _getFormatString(int t)
    {
        return t<10 ? "0"+t: t.ToString();
    }

    public void SetContent(SmallArenaVO vo)
    {
        data = vo;
        // Clamped at 0 so the day, hour and minute split in _SetOpenning never shows negative
        // numbers.
        vo.downCount = Mathf.Max(0, vo.downCount);
        PrideRo.Utils.SetLabel(lb_name, vo.name);

		string format="MM/dd HH:mm";
		string startTime = PrideRo.Utils.UTCTimeToLocalTime(vo.start,format,format);
		string endTime = PrideRo.Utils.UTCTimeToLocalTime(vo.end,format,format);
		PrideRo.Utils.SetLabel(lb_period, startTime + " - " + endTime);

        int labelIndex = 0;
        // Only the first three limits are considered, even if more exist. Slots are compacted:
        // each label is hidden first, and labelIndex advances only when a limit yields a key. For
        // example, limits [Level, unknown type, Cost] fill labels 1 and 2 and leave label 3
        // hidden.
        for (int i = 0; i < 3; i++)
        {
            mReqLables[i].gameObject.SetActive(false);
            if (i >= vo.limit.Length)
            {
                continue;
            }
            ArenaReqVO limitVO = vo.limit[i];
            string key = null;
            if (limitVO.type == "Clan")
            {
                // A Clan limit maps to a key only for min 1 or 2; any other value leaves key null,
                // so that limit is not shown.
                key = limitVO.min == 1 ? "Arena.req.clan.camelot" : limitVO.min == 2 ? "Arena.req.clan.druid" : null;
            }
            else if (limitVO.type == "Level")
            {
                key = "Arena.req.level";
            }
            else if (limitVO.type == "Cost")
            {
                key = "Arena.req.cost";
            }
            else if (limitVO.type == "Star")
            {
                key = "Arena.req.star";
            }

            if (!string.IsNullOrEmpty(key))
            {
                UILabel targetLabel = mReqLables[labelIndex++];
                PrideRo.Utils.SetLabel(targetLabel, DataStr.getString(key, limitVO.min, limitVO.max));
                targetLabel.gameObject.SetActive(true);
                // Locked requirements are greyed rather than hidden.
                targetLabel.color = limitVO.locked ? Color.gray : Color.white;
            }
        }

        CheckArenaStatus(vo);
    }

    void CheckArenaStatus(SmallArenaVO vo)
    {
        // Status codes outside 0 to 4 are forced to 0, so the enum cast only ever sees codes 0 to
        // 4.
        if (vo.arenaStatus < 0 || vo.arenaStatus >= 5)
        {
            vo.arenaStatus = 0;
        }

        ArenaStatusT statusTag = (ArenaStatusT)vo.arenaStatus;
        go_preOpen.SetActive(statusTag == ArenaStatusT.PREOPEN);
        go_openning.SetActive(statusTag == ArenaStatusT.OPENNING);
        go_experied.SetActive(statusTag == ArenaStatusT.EXPERIED);
        // The whole entry is hidden for INVAILD; the expired panel needs no further setup.
        gameObject.SetActive(statusTag != ArenaStatusT.INVAILD);
        if (statusTag == ArenaStatusT.PREOPEN)
        {
            _SetPreOpen();
        } else if (statusTag == ArenaStatusT.OPENNING)
        {
            _SetOpenning();
        }
    }

    void _SetPreOpen()
    {
        // Seeds the timer with the seconds left until opening; OnTimerTick then keeps
        // data.startDownCount in step with it.
        go_timer.timeSecs = data.startDownCount;
    }

    void _SetOpenning()
    {
        // downCount is in seconds. For 93784: 93784 / 86400 = 1 day, 93784 / 3600 % 24 = 2 shown
        // as "02", and 93784 / 60 % 60 = 3 shown as "03".
        PrideRo.Utils.SetLabel(lb_leftDay, data.downCount / 86400);
        PrideRo.Utils.SetLabel(lb_leftHour, _getFormatString(data.downCount / 3600 % 24));
        PrideRo.Utils.SetLabel(lb_leftMin, _getFormatString(data.downCount / 60 % 60));

        // The enter button and its label follow isForbidden, so a forbidden arena shows a disabled
        // grey button.
        bool bEnable = !data.isForbidden();
        lb_enter.color = bEnable ? Color.white : Color.gray;
        btn_enter.isEnabled = bEnable;
    }

    void OnTimerTick(object sender, SimpleEventArgs args)
    {
        lb_openDownCounting.text = go_timer.GetFormatTimer();
        // Writing the remaining seconds back keeps the VO current, so a later SetContent with the
        // same VO restarts the countdown where it stopped.
        data.startDownCount = go_timer.timeSecs;
        if (go_timer.timeSecs == 0)
        {
            // At zero the entry switches to the open layout here, sets status code 1 and fills the
            // open countdown without a new SetContent.
            go_openning.SetActive(true);
            go_preOpen.SetActive(false);
            data.arenaStatus = 1;
            _SetOpenning();
        }
    }

    public void OnClickRewards()
    {
        if (rewardClickHandler != null)
        {
            // Each of the three events fires only when it has subscribers, and passes the VO from
            // the most recent SetContent.
            rewardClickHandler(this, new SimpleEventArgs(data));
        }
    }

    public void OnClickEnter()
    {
        if (enterClickHandler != null)
        {
            enterClickHandler(this, new SimpleEventArgs(data));
        }
    }

    public void OnClickLadder()
    {
        if (ladderClickHandler != null)
        {
            ladderClickHandler(this, new SimpleEventArgs(data));
        }
    }
}
