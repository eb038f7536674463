/*
 * Fills one pooled guild boss row from a GuildBossVO and turns button clicks into handler actions.
 * SetContent picks labels, countdown, sprites and button state by boss status. It then writes the
 * required-item count and the star row. OnClickButton maps the same status to the action name sent
 * to the handler set by CommonList.
 */
using UnityEngine;
using PrivetorLab.Core;

public class GuildBossListItem : CommonListItem
{
    public OTA_UITexture icon;
    public UILabel name;
    public UILabel status;
    public CountDown leftTime;

    public GameObject[] stars;

    public UILabel scrollCount;

    public EXT_UITexture scrollIcon;

    public UILabel actionText;

    public UIImageButton actionButton;

    private GuildBossVO bossVO;

    /// <summary>
    /// Fixed RGB of 237, 223 and 200 out of 255, used for the status label in the two non-hunting
    /// states.
    /// </summary>
    private Color statusColor = new Color(237f / 255f, 223f / 255f, 200f / 255f);

    public override void SetContent(object data)
    {
        // data must be a GuildBossVO; any other value leaves bossVO null and the next line throws.
        this.bossVO = data as GuildBossVO;
        icon.SetLatestCardRes(bossVO.card.ToString(), Card.CardSizeT.SIZE_126_126, AssetPoolId.CARD_126, false);
        name.text = DataStr.getString("boss.name." + bossVO.bossId);
        // A status outside these three cases changes none of these widgets, so a reused item keeps
        // what its last content set.
        switch ((GuildBossStatus)bossVO.status)
        {
            case GuildBossStatus.CAN_HUNT:
                leftTime.CountDownSecond = 0;
                status.text = DataStr.getString("guild.boss.state_1");
                status.color = statusColor;
                scrollCount.gameObject.SetActive(true);
                scrollIcon.gameObject.SetActive(true);
                // Only memberType 1 or 2 gets the raid button; other members see no button in this
                // state.
                if (bossVO.memberType == 1 || bossVO.memberType == 2)
                {
                    actionText.text = DataStr.getString("guild.boss.raid");
                    actionButton.gameObject.SetActive(true);
                    actionButton.normalSprite = "button_nest_red";
                    actionButton.hoverSprite = "button_nest_red";
                    actionButton.UpdateImage();
                }
                else
                {
                    actionButton.gameObject.SetActive(false);
                }
                // The button stays visible but cannot be pressed while the boss is in cooldown.
                actionButton.isEnabled = !bossVO.isInCoolDown;
                break;
            case GuildBossStatus.IN_HUNT:
                leftTime.CountDownSecond = bossVO.leftTime;
                status.color = Color.red;
                scrollCount.gameObject.SetActive(false);
                scrollIcon.gameObject.SetActive(false);
                actionText.text = DataStr.getString("guild.boss.join");
                actionButton.gameObject.SetActive(true);
                actionButton.normalSprite = "button_nest_red";
                actionButton.hoverSprite = "button_nest_red";
                actionButton.UpdateImage();
                actionButton.isEnabled = !bossVO.isInCoolDown;
                break;
            case GuildBossStatus.IN_ROLL:
                leftTime.CountDownSecond = 0;
                status.text = DataStr.getString("guild.boss.state_2");
                status.color = statusColor;
                scrollCount.gameObject.SetActive(false);
                scrollIcon.gameObject.SetActive(false);
                actionText.text = DataStr.getString("guild.boss.view");
                actionButton.gameObject.SetActive(true);
                actionButton.normalSprite = "button_nest_yellow";
                actionButton.hoverSprite = "button_nest_yellow";
                actionButton.UpdateImage();
                // The view-result button is enabled whatever the cooldown.
                actionButton.isEnabled = true;
                break;
        }
        // needItem must hold at least one entry. The count is written in the second colour tag
        // when fewer items are held than required, else in the first, followed by a slash and the
        // required count.
        string countColor = "[68FE03]";
        if (bossVO.needItem[0].itemExist < bossVO.needItem[0].itemCount)
        {
            countColor = "[FA0201]";
        }
        scrollCount.text = countColor + bossVO.needItem[0].itemExist.ToString() + "[ffffff]/" + bossVO.needItem[0].itemCount.ToString();
        scrollIcon.setTexturePath(TextureManager.Instance.GetItemPath(bossVO.needItem[0].itemId), false);

        // Example: star 3 with five star objects shows indices 0 to 2 and hides 3 and 4.
        for (int i = 0; i < this.stars.Length; i++)
        {
            this.stars[i].SetActive(i < bossVO.star);
        }
    }

    public void OnClickButton()
    {
        // Does nothing until both SetAction and SetContent have run.
        if (handler != null && bossVO != null)
        {
            switch ((GuildBossStatus)bossVO.status)
            {
                case GuildBossStatus.CAN_HUNT:
                    handler.handleAction("UnleashBoss", bossVO);
                    break;
                case GuildBossStatus.IN_HUNT:
                    // Joining or viewing an active or rolling battle sends only battleId, while
                    // unleashing sends the whole VO.
                    handler.handleAction("ViewBoss", bossVO.battleId);
                    break;
                case GuildBossStatus.IN_ROLL:
                    handler.handleAction("GetResult", bossVO.battleId);
                    break;
            }

        }

    }

    public void OnRefresh()
    {
        if (handler != null)
        {
            // Sends RefreshBosslist with no data.
            handler.handleAction("RefreshBosslist");
        }
    }

}
