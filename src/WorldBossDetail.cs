/*
 * Shows a world boss event's details from AreaListVO.extraCityDetails: name, description, the
 * player's and guild's scores and ranks, and a countdown label refreshed on each timer update. The
 * rewards click selects the event on WorldBossProxy and then opens the rank-reward view with a
 * page toggle that requests ranking lists.
 */
using UnityEngine;

public class WorldBossDetail : MonoBehaviour
{
    public UILabel labelName;
    public UILabel labelDesc;
    public UILabel labelCountdown;
    public DownCounting timer;
    public UILabel myScore;
    public UILabel myRank;
    public UILabel guildScore;
    public UILabel guildRank;

    private AreaListVO data;

    private void Awake()
    {
        // The handler is registered once here; SetContent only resets timeSecs.
        timer.updateHandler += OnBeat;
    }

    public void SetContent(AreaListVO vo)
    {
        data = vo;
        labelName.text = vo.extraCityDetails.name;
        labelDesc.text = vo.extraCityDetails.des;
        timer.timeSecs = vo.extraCityDetails.countdown;
        myScore.text = vo.extraCityDetails.score.ToString();
        myRank.text = vo.extraCityDetails.rank.ToString();
        guildScore.text = vo.extraCityDetails.guildScore.ToString();
        guildRank.text = vo.extraCityDetails.guildRank.ToString();
    }

    private void OnBeat(object sender, SimpleEventArgs args)
    {
        labelCountdown.text = timer.GetFormatTimerWithDay();
    }

    private void OnClickRewards(GameObject go)
    {
        (ApplicationFacade.Instance.RetrieveProxy("WorldBossProxy") as WorldBossProxy).SetEventId(data.id);
        RankRewardMediator rmm = ApplicationFacade.Instance.RetrieveMediator("rankreward") as RankRewardMediator;
        rmm.TogglerSelected = delegate(int pageTpye)
        {
            (ApplicationFacade.Instance.RetrieveProxy("WorldBossProxy") as WorldBossProxy).GetRankList(pageTpye + 1);
        };
        ApplicationFacade.Instance.SendNotification("show_view", rmm.WorldBossConfig());
    }
}
