/*
 * Fills a world boss cell that is reused across tabs. The ItemOptions entry for the cell's tab is
 * switched on, and defaultOption is used when no entry matches. When bossId is 0 or below, the
 * stats show a dash. The timer, avatar, border and result sprite are filled only when assigned.
 * Each timer update rechecks the release and battle buttons and asks for removal once a
 * counting-down boss has run out. Clicks go to notifications or to WorldBossProxy and VersusProxy.
 */
using System;
using PrideRo;
using UnityEngine;

public class WorldBossItem : WorldBossCellView
{
    [Header("Options")]
    public ItemOptions[] options;
    public ItemOptions defaultOption;

    [Header("Details")]
    public UILabel labelName;
    public UILabel labelLevel;
    public UILabel labelHP;
    public UILabel labelATK;
    public UILabel labelCode;
    public UILabel labelFinder;
    public UILabel labelJoined;
    public UILabel labelTotalBattles;
    public UILabel labelMyBattles;
    public DownCounting timer;
    public UILabel labelCountdown;
    public UISprite border;
    public Card bossAvatar;
    public UIImageButton buttonRelease;
    public UIImageButton buttonBattle;
    public UIImageButton buttonClaim;
    public UILabel labelClaim;
    public UISprite spriteResult;
    public UILabel labelResult;

    private WorldBossItemVO data;

    private void Awake()
    {
        if (timer != null)
        {
            timer.updateHandler += OnBeat;
        }
    }

    public override void SetContent(WorldBossTab tab_, IWorldBossCellVO vo)
    {
        base.SetContent(tab_, vo);
        data = vo as WorldBossItemVO ?? new WorldBossItemVO();
        // Every option is switched off first. The last entry matching the tab wins, and
        // defaultOption stays active only when no entry matches.
        ItemOptions oa = defaultOption;
        oa.SetActive(false);
        for (int i = 0; i < options.Length; i++)
		{
            if (options[i].tab == tab)
            {
                oa = options[i];
            }
            options[i].SetActive(false);
        }
        oa.SetActive(true);
        // A bossId of 0 or below marks a placeholder row, shown with dashes.
        var isTmp = data.bossId <= 0;
        Utils.SetLabel(labelName, isTmp ? "-" : DataStr.getString("boss.name." + data.bossId));
        SetLabel(labelLevel, "common.lvdot", data.level, isTmp);
        SetLabel(labelHP, "worldBoss.Information.Remaining", data.HP, isTmp);
        SetLabel(labelATK, "common.atkdot", data.ATK, isTmp);
        SetLabel(labelCode, "worldBoss.Information.boss", data.code, isTmp);
        SetLabel(labelFinder, "worldBoss.Information.unearthing", data.finderName, isTmp);
        SetLabel(labelJoined, "worldBoss.Information.participants", data.totalJoined, isTmp);
        SetLabel(labelTotalBattles, "worldBoss.Information.total", data.totalBattles, isTmp);
        SetLabel(labelMyBattles, "worldBoss.Information.my", data.myBattles, isTmp);
        // The button is enabled only when claimReward is 0, and the label uses the claimed key
        // only when it is 1. A value of 2 gives a disabled button with the claim label.
        SetButton(buttonClaim, data.claimReward == 0);
        Utils.SetLabel(labelClaim, DataStr.getString(data.claimReward == 1 ? "dailyquest.main.claimed" : "dailyquest.main.claim"));
        if (timer != null)
        {
            timer.timeSecs = data.downCountInt;
        }
        if (bossAvatar != null)
        {
            bossAvatar.setSmallCardId(data.cardImgID);
        }
        if (border != null)
        {
            GDS_CardVO cVO = GDSProxy.Instance.gds_GetCard(data.cardId);
            // When the card is not found, border type 0 is used.
            border.spriteName = BorderSpriteName.getSpriteByBorderType1(cVO == null ? 0 : cVO.borderType);
        }
        Utils.SetLabel(labelResult, DataStr.getString(data.result ? "common.victory" : "pve.result.defeated"));
        if (spriteResult != null)
        {
            spriteResult.spriteName = data.result ? "arena_icon_victory" : "arena_icon_defeated";
        }
    }

    private void SetLabel(UILabel label, string key, object value, bool isTmp)
    {
        // Puts the localized caption before the value, with the value wrapped in NGUI's white
        // colour tag; placeholders show "-" in its place.
        Utils.SetLabel(label, string.Format("{0}[FFFFFF]{1}[-]", DataStr.getString(key), isTmp ? "-" : value));
    }

    private void SetButton(UIImageButton button, bool isEnabled)
    {
        if (button != null)
        {
            button.isEnabled = isEnabled;
        }
    }

    private void OnBeat(object sender, SimpleEventArgs args)
    {
        // Enabled for a real boss when it has no countdown or the countdown is still running.
        // Example: with downCountInt at 600 and the timer at 0, both buttons are disabled.
        bool isEnabled = data.bossId > 0 && (data.downCountInt <= 0 || timer.timeSecs > 0);
        SetButton(buttonRelease, isEnabled);
        SetButton(buttonBattle, isEnabled);
        // The countdown shows "-" for placeholder rows and for bosses without a countdown.
        SetLabel(labelCountdown, "boss.timecolon", Utils.FormatDowncountByHour(timer.timeSecs), data.bossId <= 0 || data.downCountInt <= 0);
        if (data.downCountInt > 0 && timer.timeSecs <= 0)
        {
            // Sends the tab together with the data so the receiver can tell which tab's entry
            // expired.
            WorldBossTabItem wa = new WorldBossTabItem();
            wa.tab = tab;
            wa.item = data;
            ApplicationFacade.Instance.SendNotification("world_boss_remove", wa);
        }
    }

    private void OnClickRelease(GameObject go)
    {
        ApplicationFacade.Instance.SendNotification("world_boss_release", data);
    }

    private void OnClickBattle(GameObject go)
    {
        // A battleId of 0 or below ignores the click.
        if (data.battleId > 0)
        {
            VersusProxy vProxy = ApplicationFacade.Instance.RetrieveProxy("VersusProxy") as VersusProxy;
            vProxy.EnterVersusBoss(data.battleId, "world_boss");
            ApplicationFacade.Instance.SendNotification("world_boss_need_refresh");
        }
    }

    private void OnClickReward(GameObject go)
    {
        WorldBossProxy wbProxy = ApplicationFacade.Instance.RetrieveProxy("WorldBossProxy") as WorldBossProxy;
        wbProxy.ClaimReward(data);
    }

    private void OnClickLog(GameObject go)
    {
        // Asks the server for the log when none is stored or the boss is still counting down;
        // otherwise it shows the stored logs.
        if (data.logs == null || data.downCountInt > 0)
        {
            WorldBossProxy wbProxy = ApplicationFacade.Instance.RetrieveProxy("WorldBossProxy") as WorldBossProxy;
            wbProxy.GetLog(data.battleId);
        }
        else
        {
            ApplicationFacade.Instance.SendNotification("world_boss_log", data);
        }
    }

    /// <summary>
    /// Serializable so the tab and object groups can be set in the Inspector.
    /// </summary>
    [Serializable]
    public class ItemOptions
    {
        public WorldBossTab tab;
        public GameObject[] objs;

        public void SetActive(bool isActive)
        {
            for (var i = 0; i < objs.Length; i++)
            {
                objs[i].SetActive(isActive);
            }
        }
    }
}
