/*
 * Fills the guild boss list screen from a GuildBossList. It passes the bosses and handler on to
 * the CommonList and shows either a cooldown countdown or the map description. The handler is kept
 * so RefreshBosslist can ask it for new data.
 */
using UnityEngine;
using PrivetorLab.Core;

public class GuildBossListView : MonoBehaviour
{
    public UILabel titleName;
    public CommonList bossList;

    public UILabel guildName;
    public UILabel dungonDesc;

    public UILabel countDownTitle;

    public CountDown guildBossCountDown;

    private IActionHandler actionHandler;

    public void SetContent(GuildBossList vo, IActionHandler handler)
    {
        // The handler given here reaches each list item through CommonList's SetAction message, so
        // items and this view report to the same handler.
        bossList.SetContent(vo.bosses, 1, handler);
        titleName.text = DataStr.getString("quest.map.name." + vo.id);
        guildName.text = vo.guildName;
        this.actionHandler = handler;
        // A positive cooldown shows the countdown with its title and hides the description; zero
        // or less does the reverse.
        if (vo.GetBossCoolDown() > 0)
        {
            countDownTitle.gameObject.SetActive(true);
            guildBossCountDown.gameObject.SetActive(true);
            guildBossCountDown.CountDownSecond = vo.GetBossCoolDown();
            dungonDesc.gameObject.SetActive(false);
        }
        else
        {
            guildBossCountDown.gameObject.SetActive(false);
            countDownTitle.gameObject.SetActive(false);
            dungonDesc.text = DataStr.getString("quest.map.desc." + vo.id);
            dungonDesc.gameObject.SetActive(true);
        }
    }

    public void RefreshBosslist()
    {
        if (actionHandler != null)
        {
            // Sends null data; does nothing if SetContent has not yet been called.
            actionHandler.handleAction("RefreshBosslist", null);
        }
    }
}
