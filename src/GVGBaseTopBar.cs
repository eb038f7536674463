/*
 * Shows the guild base header: guild crest, level, name, win and loss counts, and either a
 * countdown to the next war or the battle panel. SetContent fills these from a GvGEnterBaseVO and
 * sets leftSec. handleLeftTimeTick, which is called from outside on each tick, counts leftSec down
 * and redraws the label. Once leftSec reaches zero, each tick shows the battle button and raises
 * battleTimeTriggerHandler.
 */
using System;
using UnityEngine;
using PrideRo;

public class GvGBaseTopBar : MonoBehaviour
{
    public UILabel lb_vicNum;
    public UILabel lb_failNum;
    public UILabel lb_level;
    public UILabel lb_name;
    public UILabel lb_time;
    public GameObject crestParent;
    public GuildCrest crestPrefab;
    public GuildCrest crest;

    public UIImageButton battleBtn;
    /// <summary>
    /// This is raised on every tick after the countdown reaches zero, not just once.
    /// </summary>
    public event EventHandler battleTimeTriggerHandler;

    /// <summary>
    /// Seconds left before the war, set by SetContent and decremented by handleLeftTimeTick.
    /// </summary>
    int leftSec;
	
	public UIPanel leftTimePanel;
	public UIPanel battleBtnPanel;

    // Use this for initialization
    void Start()
    {
        UIEventListener.Get(battleBtn.gameObject).onClick = OnClickedGoBattleGround;
    }

    public void SetContent(GvGEnterBaseVO baseVO)
    {
        // The crest is created on the first call and reused afterwards, with a fixed 0.3 scale
        // under crestParent.
        if (crest == null)
        {
            crest = Instantiate(crestPrefab) as GuildCrest;
            crest.transform.parent = crestParent.transform;
            crest.transform.localScale = new Vector3(.3f, .3f, .3f);
            crest.transform.localPosition = new Vector3(0, 0, 0);
            crest.ShowPolo(false);
        }

        if (baseVO != null)
        {
            if (baseVO.guildInfo != null)
            {
                CrestSetting crestSetting = new CrestSetting(baseVO.guildInfo.crestBaseColor, baseVO.guildInfo.crestPrimaryColor, baseVO.guildInfo.crestEmblem, baseVO.guildInfo.crestStyleId);
                crest.SetContent(crestSetting);
                lb_level.text = baseVO.guildInfo.level.ToString();
                lb_name.text = baseVO.guildInfo.name;
            }
            lb_vicNum.text = baseVO.victoryNum.ToString();
            lb_failNum.text = baseVO.failNum.ToString();
            // This raw seconds value stays visible only while the war has started; otherwise
            // updateLeftTimeLabel replaces it just below.
            lb_time.text = baseVO.leftTimeSec.ToString();
            leftSec = baseVO.leftTimeSec;
			if (baseVO.isWarStart)
			{
				leftTimePanel.gameObject.SetActive(false);
				battleBtnPanel.gameObject.SetActive(true);
			}
			else
			{
				leftTimePanel.gameObject.SetActive(true);
				battleBtnPanel.gameObject.SetActive(false);
				updateLeftTimeLabel(leftSec);
			}

        }
    }

    public void handleLeftTimeTick()
    {
        // For example, with leftSec 2, the first two ticks show 1 and then 0, and the third tick
        // fires the trigger.
        if (leftSec > 0)
        {
            leftSec--;
            updateLeftTimeLabel(leftSec);
        }
        else
        {
            battleBtn.gameObject.SetActive(true);
            if (battleTimeTriggerHandler != null)
            {
                battleTimeTriggerHandler(this, System.EventArgs.Empty);
            }
        }
    }

    public void updateLeftTimeLabel(int timeLeft)
    {
        string timeDesc = Utils.ts2DHM(timeLeft);
        string[] data = new string[1];
        // 24 * 3600 = 86400 seconds. A countdown of a day or less gets the first color prefix, so
        // 86400 takes it and 90000 takes the other one.
        if (timeLeft <= 24 * 3600)
        {
    		data[0] = "[FF0000]" + timeDesc;
        }
        else
        {
    		data[0] = "[4C2916]" + timeDesc;
        }
        string text = DataStr.getString("gvg.guildBaseTopBar.text.noBattle", data);
        Utils.SetLabel(lb_time, text);
    }

    //[[============ event handle =============
    public void OnClickedGoBattleGround(GameObject obj)
    {
        GvGProxy proxy = ApplicationFacade.Instance.RetrieveProxy(GvGProxy.NAME) as GvGProxy;
        // Clicking the button requests battleground data from GvGProxy.
        proxy.GetBattleGroundData(1);
    }
    //============ event handle =============]]
}
