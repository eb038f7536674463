/*
 * Shows a guild war result page. UpdateResult stores the VO and shows either a no-result tip or
 * both guilds and scores. While status is 0 it runs a per-second remaining-time label; otherwise
 * it shows victory for 1 and defeat for other values. OnEnable replays the stored VO, because
 * timers are only started while active.
 */
using UnityEngine;

public class PResult : MonoBehaviour {

    public GSliderPage sliderPage;

    public PGuildItem item1;
    public PGuildItem item2;

    public UILabel vs1;
    public UILabel vs2;

    public GameObject go_remain;
    public UILabel l_time;

    public GameObject go_result;
    public UISprite sp_res;
    public UILabel l_result;

    GuildWarResultVO vo;

    public void UpdateResultTick()
    {

    }


    public   GameObject ContentRoot;
    public   UILabel NoResultTips;

    void OnEnable()
    {
        if(vo!=null)
        {
            UpdateResult(vo);
        }
    }

    public void  UpdateResult (GuildWarResultVO vo=null)
    {
        this.vo = vo;

        // A null VO hides the content, shows the tip and turns off sliding of the page.
        if(vo==null)
        {
            sliderPage.inSlide = false;
            ContentRoot.SetActive(false);
            NoResultTips.gameObject.SetActive(true);
            return;
        }

        ContentRoot.SetActive(true);
        NoResultTips.gameObject.SetActive(false);

        sliderPage.inSlide = true;

        item1.SetInfo(vo.myGuild);
        item2.SetInfo(vo.otherGuild);

        go_remain.SetActive(vo.status == 0);
        go_result.SetActive(vo.status != 0);

        vs1.text = vo.score1.ToString ();
        vs2.text = vo.score2.ToString ();

        // While inactive, the labels are set but the timer and result sprite are left to the
        // OnEnable replay.
        if (!gameObject.activeInHierarchy)
        {
            return;
        }
        // Cancelling first keeps repeated updates from stacking several UpdateTime timers.
        CancelInvoke ("UpdateTime");

        if (vo.status == 0)
        {
            // Repeats every second after a first delay of 0.1, and the direct call fills the label
            // at once.
            InvokeRepeating ("UpdateTime", .1f, 1f);
            UpdateTime ();
        }
        else if (vo.status == 1) {
            sp_res.spriteName = "arena_battle_victory";
            l_result.text = DataStr.getString ("gvg.guildMainPageNewsResult.text.victory");
        } else {
            sp_res.spriteName = "arena_battle_lost";
            l_result.text = DataStr.getString ("gvg.guildMainPageNewsResult.text.defeated");
        }
    }


    protected void UpdateTime (){
        // Remaining time is warEndTime minus ApplicationProxy.GameTime, split into hours and
        // minutes by PrideRo.Utils for the localized text.
        long time = vo.warEndTime - ApplicationProxy.GameTime;

        l_time.text = DataStr.getString ("gvg.guildMainPageBattleground.text.battleStarted",
            PrideRo.Utils.getH (time), PrideRo.Utils.getM (time));

    }
}
