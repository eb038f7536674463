/*
 * Fills one abyss dragon boss cell from an AbyssBossItemVO with its localized name and
 * description, level, used and total attempts, avatar, ticket icon and ticket count. The challenge
 * button is enabled only while attempts remain, and a battle click sends the stored VO in the
 * abyss-enter notification.
 */
using PrideRo;
using UnityEngine;

public class AbyssBossItem : WorldBossCellView
{
    [Header("Dragon")]
    public UILabel labelName;
    public UILabel labelDesc;
    public UILabel labelLevel;
    public UILabel labelTimes;
    public Card dragonAvatar;

    [Header("Ticket")]
    public OTA_UITexture otaTicket;
    public UILabel labelTicket;

    [Header("Button")]
    public UIImageButton buttonChanllenge;

    private AbyssBossItemVO data;

    public override void SetContent(WorldBossTab tab_, IWorldBossCellVO vo)
	{
        base.SetContent(tab_, vo);
        // A null or differently typed VO falls back to a default AbyssBossItemVO, so the label
        // code below never reads through a null reference.
        data = vo as AbyssBossItemVO ?? new AbyssBossItemVO();
        labelName.text = DataStr.getString("boss.name." + data.bossId);
        labelDesc.text = DataStr.getString("boss.desc." + data.bossId);
        labelLevel.text = string.Format("{0}:{1}", DataStr.getString("common.level"), data.level);
        labelTimes.text = string.Format("{0}:{1}/{2}", DataStr.getString("dragonnest.window.06"), data.cnt, data.total);
        dragonAvatar.setSmallCardId(data.cardId);
        UISprite iS = null;
        Image_Helper.SetItemTexture(data.ticketId, ref otaTicket, ref iS);
        labelTicket.text = "X" + data.ticketCnt;
        // A cnt of 0 or below disables the challenge button, so OnBattleClick is reachable only
        // while attempts remain.
        buttonChanllenge.isEnabled = data.cnt > 0;
    }

    private void OnBattleClick(GameObject go)
    {
        ApplicationFacade.Instance.SendNotification("world_boss_abyss_enter", data);
    }
}
