/*
 * Holds the guild-boss screens: a result row per member, a result summary, the main fight screen,
 * and a helper that animates a downloaded 3D backdrop. The views never decide anything themselves.
 * Button callbacks and countdown ends forward named actions such as roll, reEnter, BeginFight or
 * ContinueFight to an IActionHandler. In the fight view, SetContent hides every child root while
 * the background scene downloads in a coroutine, with a 5-second Invoke as fallback, and
 * SetContentDelay then lays out difficulty options. After a win, drop boxes open one by one on
 * timers, then stage stats show, and closing them plays the walk before asking to re-enter.
 */
using PrivetorLab.Core;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// List row for one member of the boss result. SetContent expects a GuildBossResultMember and
/// highlights the local player's row by matching names.
/// </summary>
public class GuildBossResultMemberView : CommonListItem
{
    public UILabel name;
    public UILabel performance;
    public UILabel[] fightsResult;
    public UILabel rollNum;
    public CountDown rewardCountDown;
    public UILabel rank;
    public UISprite rankBG;
    public UITable listTable;
    public CommonList rewardsList;
    public UISprite VIPIcon;

    /// <summary>
    /// Channels are byte values divided by 255 to fit Unity's 0–1 color range. myColor marks the
    /// local player's name and VIPColor marks other VIP members.
    /// </summary>
    public Color myColor = new Color(0x0B/255.0f, 0xD9/255.0f, 0x5A/255.0f);
    public Color VIPColor = new Color(0xC8/255.0f, 0xbe/255.0f, 0x14/255.0f);

    public void Awake()
    {
        // When the inner reward table repositions, the row asks its ancestors to reposition too,
        // so a row whose height changed is laid out again.
        listTable.onReposition = OnReposition;
    }

    public override void SetContent(object data)
    {
        GuildBossResultMember member = data as GuildBossResultMember;
        name.text = member.name;
        name.color = Color.white;
        // A row counts as mine when the member name equals the current player's name. mine later
        // decides both the name color and whether the reward countdown may show.
        bool mine = false;
        if (member.name == PlayerInfoProxy.GetPlayerInfo().name)
        {
            mine = true;
            name.color = myColor;
        }
        performance.text = member.performance.ToString();

        rank.text = member.rank.ToString();

        for (int i = 0; i < fightsResult.Length; i++)
        {
            // Fight records are read with one-based indices, so label 0 shows record 1.
            fightsResult[i].text = member.GetFightRecord(i + 1).ToString();
        }
        // A positive roll shows the number, zero shows the localized not-rolled text, and any
        // negative value shows a dash.
        rollNum.text = member.rollNum > 0 ? member.rollNum.ToString() : member.rollNum == 0 ? DataStr.getString("guild.boss.notRolled") : "-";

        rewardsList.SetContent(member.rewards, member.factor, null);

        // The waiting countdown shows only on the local row, after a roll, while time remains and
        // before any rewards exist. For example, rollNum 37, rewardCountDown 120 and empty rewards
        // show it, while one reward hides it.
        bool showRewardCountdown = mine && member.rollNum > 0 && member.rewardCountDown > 0 && (member.rewards == null || member.rewards.Length <= 0);
        if (showRewardCountdown)
        {
            rewardCountDown.prefix = DataStr.getString("guild.boss.waiting") + " ";
            rewardCountDown.CountDownSecond = member.rewardCountDown;
        }
        rewardCountDown.gameObject.SetActive(showRewardCountdown);

        if (member.VIPLV > 0)
        {
            if (VIPIcon != null)
            {
                VIPIcon.gameObject.SetActive(true);
                // Levels below 10 get a leading zero, so level 3 becomes vip_lv_03 and level 12
                // becomes vip_lv_12.
                VIPIcon.spriteName = member.VIPLV >= 10 ? ("vip_lv_" + member.VIPLV) : ("vip_lv_0" + member.VIPLV);
                Vector3 nameNow = name.transform.localPosition;
                // The name moves to x = 80 to make room for the VIP icon.
                nameNow.x = 80;
                name.transform.localPosition = nameNow;
            }
            // VIP color is applied only to other players, so the local player's own highlight is
            // kept.
            if (!mine)
            {
                name.color = VIPColor;
            }
        }
        else
        {
            if (VIPIcon != null)
            {
                VIPIcon.gameObject.SetActive(false);
            }
            // Groups 0, 1 and 2 pick the gold, silver and cuprum medal sprites. Any other group
            // leaves rankBG's sprite as it was.
            switch (member.group)
            {
                case 0:
                    rankBG.spriteName = "battle_icon_medal_gold";
                    break;
                case 1:
                    rankBG.spriteName = "battle_icon_medal_silver";
                    break;
                case 2:
                    rankBG.spriteName = "battle_icon_medal_cuprum";
                    break;
            }
        }
    }

    public void OnReposition()
    {
        gameObject.SendMessageUpwards("Reposition", SendMessageOptions.DontRequireReceiver);
    }

    /// <summary>
    /// Runs when the reward countdown ends and forwards reEnter to the handler when one is set.
    /// </summary>
    void OnCountdownOver()
    {
        if (handler != null)
        {
            handler.handleAction("reEnter", null, null);
        }
    }
}

/// <summary>
/// Summary screen for a finished boss raid. SetContent must run before OnRoll, because OnRoll reads
/// the stored data.
/// </summary>
public class GuildBossResultView : MonoBehaviour
{
    public IActionHandler actionHandler;
    public CommonList groupList;
    public GameObject rollPanel;
    public UILabel rollNum;
    public GameObject rollNumObj;
    public UILabel buttonTxt;
    public CountDown countdown;
    public GuildCrest crestPrefab;
    public GameObject crestRoot;
    private GuildCrest crestObject;
    public OTA_UITexture bossIcon;
    public UILabel battleResult;
    public OTA_UITexture playerIcon;
    public UILabel myPerformance;
    public UILabel myCombatRank;
    public UILabel myRewardGroup;
    public CountDown bossCountDown;
    public UILabel vipTips;
    public EXT_UITexture dice;

    GuildBossResult data;
    public void Awake()
    {
        // Setting a parent adjusts the child's local values to keep its world transform. So the
        // root is set to unit scale first, the crest keeps its prefab local scale, and it scales
        // with the root once the size is restored.
        Vector3 size = crestRoot.transform.localScale;
        crestRoot.transform.localScale = Vector3.one;
        crestObject = Instantiate(crestPrefab) as GuildCrest;
        crestObject.transform.parent = crestRoot.transform;
        crestObject.transform.localPosition = Vector3.zero;
        crestRoot.transform.localScale = size;
    }

    public void SetContent(GuildBossResult vo)
    {
        data = vo;

        // The crest fields are copied into a new CrestSetting instead of passing vo.crest itself.
        CrestSetting cs = new CrestSetting();
        cs.crestBaseColor = vo.crest.crestBaseColor;
        cs.crestEmblem = vo.crest.crestEmblem;
        cs.crestPrimaryColor = vo.crest.crestPrimaryColor;
        cs.crestStyleId = vo.crest.crestStyleId;
        crestObject.SetContent(cs);

        bossIcon.SetLatestCardRes(vo.imgID.ToString(), Card.CardSizeT.SIZE_126_126, AssetPoolId.DEFAULT, false, null);

        groupList.SetContent(vo.groups, 1f, actionHandler);

        rollNum.text = vo.rollNum + "";
        // rollNum 0 means not yet rolled: the number is hidden and the button offers rolling.
        // Otherwise it offers viewing all results, matching the branch in OnRoll.
        if (vo.rollNum == 0)
        {
            rollNumObj.SetActive(false);
            buttonTxt.text = DataStr.getString("guild.boss.list_roll");
        }
        else
        {
            rollNumObj.SetActive(true);
            buttonTxt.text = DataStr.getString("guild.boss.list_viewAll");
        }
        // The roll panel needs a ranked local entry (rank -1 means none) plus either vo.isRoll or
        // an unrolled state with time left. For example, rank 4, rollNum 0 and leftRollTime 30
        // show it, while leftRollTime 0 hides it unless isRoll is set.
        rollPanel.SetActive(vo.my != null && vo.my.rank != -1 && (vo.isRoll || (vo.rollNum == 0 && vo.leftRollTime > 0)));
        countdown.CountDownSecond = vo.leftRollTime;
        // The roll countdown is visible only before rolling. When it ends, OnCountdownOver sends
        // reEnter.
        countdown.gameObject.SetActive(vo.rollNum == 0);

        PlayerCardVO pcvo = PlayerInfoProxy.GetPlayerInfo().leaderCard;
        int cardId = pcvo.imgID;
        playerIcon.SetLatestCardRes(cardId.ToString(), Card.CardSizeT.SIZE_126_126, AssetPoolId.DEFAULT, false, null);
        if (vo.my != null && vo.my.rank != -1)
        {
            myPerformance.text = vo.my.performance + "";
            myCombatRank.text = vo.my.rank + "";
            // Reward groups are zero-based in the data but one-based in the string keys, so group
            // 0 reads guild.boss.rewardGroup_1.
            myRewardGroup.text = DataStr.getString("guild.boss.rewardGroup_" + (vo.group + 1));
        }
        else
        {
            myPerformance.text = "-";
            myCombatRank.text = "-";
            myRewardGroup.text = "-";
        }
        battleResult.text = DataStr.getString("guild.boss.result_" + vo.bossResult);

        // Zero or negative remaining time is set to 0 for the boss countdown.
        if (vo.leftDieTime > 0)
        {
            bossCountDown.CountDownSecond = vo.leftDieTime;
        }
        else
        {
            bossCountDown.CountDownSecond = 0;
        }

        // With feature 105 on, the tip gets the guild boss double-exp low level as its argument.
        // Otherwise the label is hidden, and this method never shows it again.
        if (ApplicationVO.IsFeatureOn(105))
        {
            vipTips.text = DataStr.getString("vip.guildBoss.text.tips", GDSProxy.Instance.getGuildBossDoubleExpLowLevel());
        }
        else
        {
            vipTips.gameObject.SetActive(false);
        }

        dice.setTexturePath("GuildBoss/Guild_boss_dice");
    }

    void OnClose()
    {
        if (actionHandler != null)
        {
            actionHandler.handleAction("close", null, null);
        }
    }

    void OnRoll()
    {
        if (actionHandler != null)
        {
            // Uses the same rollNum test as SetContent: zero sends roll with a dice sound, and
            // anything else sends reEnter for the view-all button.
            if (data.rollNum == 0)
            {
                actionHandler.handleAction("roll", null, null);
                SoundHelper.PlaySFX("SFX/GuildRaid/RollDice");
            }
            else
            {
                actionHandler.handleAction("reEnter", null, null);
            }
        }
    }

    void OnCountdownOver()
    {
        if (actionHandler != null)
        {
            actionHandler.handleAction("reEnter", null, null);
        }
    }
}

/// <summary>
/// Main fight screen built on BaseFighting. battleData is shared by SetBattle, the blood updates
/// and the drop-box sequence, and timed Invokes chain those steps together.
/// </summary>
public class GuildBossView : BaseFighting
{
    /// <summary>
    /// Seconds a background bundle download may run before the coroutine gives up and falls back to
    /// laying out content.
    /// </summary>
    private const float TimeoutForOneFile = 60f;

    public IActionHandler actionHandler;
    public GameObject[] childBoss;
    public GameObject[] childBossLock;
    public UISprite[] childBossOptionIcon;
    public GameObject childBossOption;
    /// <summary>
    /// Set once the option panel starts its exit animation. While true, difficulty clicks and
    /// quitting are ignored; SetContentDelay clears it.
    /// </summary>
    bool isLeaving = false;
    public GameObject continueObj;
    public CountDown countDown;
    public UILabel continueCost;
    public HpSlider childBlood;
    public HpSlider sumBlood;
    public UILabel childBlood_num;
    public UILabel sumBlood_num;
    public UILabel sumBlood_percents;
    public GameObject subBlood;
    public UISprite difficultIcon;
    public EXT_UITexture[] giftBox;
    /// <summary>
    /// Index into battleData.box of the next box to open during the win sequence. ShowWinResult
    /// resets it to 0.
    /// </summary>
    int giftBoxShowIndex = 0;
    public CommonList giftResultList;
    private ViewBossVO viewData;
    private GuildBossBattle battleData;
    public GuildBossForce guildBossForce;
    public UIButtonMessage maskObject;
    public EXT_UITiledSprite border;
    public GameObject dialogRoot;
    public UILabel leaderName;
    public EXT_PrintWriter leaderMsg;
    public OTA_UITexture leaderIcon;

    public GameObject MeshBackgroundRoot;
    private MeshBackground meshBackground;
    WWW www;
    AssetBundle bundle;
    float currDownloadingTime;

    public GameObject stageStat;
    public OTA_UITexture playerIcon;
    public UILabel myPerformanceSum;
    public UILabel myPerformance;
    public UILabel myCombatRank;
    public UILabel myRewardGroup;
    public CountDown leftTime;

    /// <summary>
    /// Every direct child of this object, captured in Awake so SetContent can hide the whole screen
    /// while the background loads.
    /// </summary>
    private List<GameObject> allRoots = new List<GameObject>();

    public ABP aBP;

    public override void Awake()
    {
        base.Awake();

        // Force HP changes feed the drop-box visibility check, and battle events from the base
        // class are routed to OnBattleEvent.
        guildBossForce.OnHpChanged = UpdateDropBox;
        eventHandler = OnBattleEvent;

        for (int i = 0; i < transform.childCount; i++)
        {
            allRoots.Add(transform.GetChild(i).gameObject);
        }
    }

    public void Start()
    {
        Vector3 finalDir = new Vector3(0, 0, -30);

        // Each box parent tweens to unit scale and z = -30. Indices 0 to 2 are used, so giftBox
        // needs at least three entries. UpdateDropBox and OpenDropBox later reset and replay these
        // tweens.
        TweenScale.Begin(giftBox[0].transform.parent.gameObject, 0.3f, Vector3.one);
        TweenPosition.Begin(giftBox[0].transform.parent.gameObject, 0.3f, finalDir);

        TweenScale.Begin(giftBox[1].transform.parent.gameObject, 0.3f, Vector3.one);
        TweenPosition.Begin(giftBox[1].transform.parent.gameObject, 0.3f, finalDir);

        TweenScale.Begin(giftBox[2].transform.parent.gameObject, 0.3f, Vector3.one);
        TweenPosition.Begin(giftBox[2].transform.parent.gameObject, 0.3f, finalDir);
    }

    void OnEnable()
    {
        giftBox[0].setTexturePath("UI/dropBox_01");
        giftBox[1].setTexturePath("UI/dropBox_02");
        giftBox[2].setTexturePath("UI/dropBox_03");
        // With the flag false, a successful load does not call SetContentDelay. An existing
        // background root or a failed or empty download still does.
        StartCoroutine(DownloadMeshBackground(false));
    }

    void OnDisable()
    {
        for (int i = 0; i < giftBox.Length; i++)
        {
            TextureHelper.UnloadTexture(giftBox[i]);
        }
            
        // Disabling unloads the box textures and destroys the background scene and bundle, so the
        // next OnEnable downloads them again.
        ReleaseResource();
    }

    public void SetContent(ViewBossVO vo, bool loadOTABg)
    {
        viewData = vo;
        // All roots stay hidden until SetContentDelay runs, either right away or after the
        // background loads.
        foreach (GameObject go in allRoots)
        {
            go.SetActive(false);
        }

        if (loadOTABg)
        {
            // The 5-second Invoke is a fallback. The download coroutine calls SetContentDelay when
            // it sees this Invoke still pending, and SetContentDelay cancels it, so whichever
            // comes first lays out the screen. StopAllCoroutines drops any earlier download first.
            Invoke("SetContentDelay", 5f);
            StopAllCoroutines();
            StartCoroutine(DownloadMeshBackground(true));
        }
        else
        {
            SetContentDelay();
        }
    }

    public void SetContentDelay()
    {
        // Cancelling here stops the fallback Invoke from laying out the screen a second time when
        // the download finished first.
        CancelInvoke("SetContentDelay");
        foreach (GameObject go in allRoots)
        {
            go.SetActive(true);
        }

        if (viewData == null)
        {
            return;
        }

        ViewBossVO vo = viewData;
        SetBattleData(vo.battle);

        btnSkip.gameObject.SetActive(false);
        continueObj.SetActive(false);
        subBlood.SetActive(false);
        maskObject.gameObject.SetActive(false);
        childBossOption.SetActive(true);
        stageStat.SetActive(false);
        isLeaving = false;

        // battleData is cleared so that UpdateDropBox(0) below hides every drop box until
        // SetBattle supplies a new battle.
        battleData = null;

        ChildBossVO[] child = new ChildBossVO[2];
        // Walks adjacent pairs of childs and stops at the first pair whose second entry is locked.
        // For example, A, B, C(locked), D gives B and C, and A, B, C all unlocked also gives B and
        // C. Fewer than two entries leaves both slots null.
        for (int i = 0; vo.childs != null && i < vo.childs.Length - 1; i++)
        {
            child[0] = vo.childs[i];
            child[1] = vo.childs[i + 1];
            if (child[1] != null && child[1].locked)
            {
                break;
            }
        }
        // Only slots with a child are shown. A locked slot keeps its label but loses its collider
        // and click scaling, and shows the _grey icon.
        for (int i = 0; i < childBoss.Length; i++)
        {
            if (i < child.Length && child[i] != null)
            {
                childBoss[i].SetActive(true);

                UILabel name = childBoss[i].GetComponentInChildren<UILabel>();
                name.text = DataStr.getString("guild.boss.difficulty_" + child[i].childId);

                bool islocked = child[i].locked;
                UIEventListener listener = UIEventListener.Get(childBoss[i]);
                // The ChildBossVO is stored on the listener so OnClickChildBoss can pass it as the
                // BeginFight parameter.
                listener.parameter = child[i];
                listener.onClick = OnClickChildBoss;

                childBoss[i].collider.enabled = !islocked;
                childBossLock[i].SetActive(islocked);
                childBoss[i].GetComponent<UIButtonScale>().enabled = !islocked;

                if (!islocked)
                {
                    childBossOptionIcon[i].spriteName = "GuildBossOption_" + child[i].childId;
                }
                else
                {
                    childBossOptionIcon[i].spriteName = "GuildBossOption_" + child[i].childId + "_grey";
                }
            }
            else
            {
                childBoss[i].SetActive(false);
            }
        }

        // Overall boss HP as a 0–1 fraction. The percent label truncates it but shows at least 1%:
        // 3 of 500 HP gives 0.006, truncated to 0, displayed as 1%.
        float sumHp = (float)vo.battle.boss.HP / (float)vo.battle.boss.maxHP;

        sumBlood.sliderValue = sumHp;
        sumBlood_num.text = vo.battle.boss.HP + "";
        sumBlood_percents.text = Mathf.Max(1, (int)(sumHp * 100)) + "%";

        UpdateDropBox(0);

        if (vo.battle.boss.leftTime > 0)
        {
            leftTime.gameObject.SetActive(true);
            leftTime.CountDownSecond = vo.battle.boss.leftTime;
        }else{
            leftTime.gameObject.SetActive(false);
        }

        // The options panel is hidden here and brought back by BeginOptionAnim. That happens right
        // away for the leader or when no dialog is due, or after OnCloseDialog closes the leader's
        // briefing.
        childBossOption.SetActive(false);
        if (vo.isLeader)
        {
            dialogRoot.SetActive(false);
            BeginOptionAnim();
        }
        else if (vo.openDialog)
        {
            dialogRoot.SetActive(true);
            leaderMsg.SetText(DataStr.getString("guild.boss.brief", PlayerInfoProxy.GetPlayerInfo().name, vo.guildName));
            leaderName.text = vo.leaderName;
            leaderIcon.SetLatestCardRes(vo.leaderCard.ToString(), Card.CardSizeT.SIZE_126_126, AssetPoolId.CARD_126, false, null);
        }
        else
        {
            dialogRoot.SetActive(false);
            BeginOptionAnim();
        }
    }

    /// <summary>
    /// Stores the battle and, unless continueFlag is 1, slides the options out. SetBattleDelay
    /// plays the battle 0.8 seconds later.
    /// </summary>
    public void SetBattle(GuildBossBattle vo)
    {
        battleData = vo;
        if (vo.continueFlag != 1)
        {
            LeaveOptionAnim();
        }
        
        Invoke("SetBattleDelay", 0.8f);
    }

    public void SetBattleDelay()
    {
        SetBattleData(battleData.battle);
        Play();

        dialogRoot.SetActive(false);
        continueObj.SetActive(false);
        subBlood.SetActive(true);
        maskObject.gameObject.SetActive(false);
        difficultIcon.spriteName = "GuildBossOption_" + battleData.childId;
        stageStat.SetActive(false);
        btnSkip.gameObject.SetActive(false);
        // Drop boxes are rechecked against the boss's current HP fraction before the fight plays.
        UpdateDropBox((float)battleData.battle.boss.HP / (float)battleData.battle.boss.maxHP);

        MainContainer.DisableTouch(false);
    }

    public override string GetFightingType()
    {
        return "PVE";
    }

    public void OnClickChildBoss(GameObject obj)
    {
        if (actionHandler != null && !isLeaving)
        {
            actionHandler.handleAction("BeginFight", UIEventListener.Get(obj).parameter, null);
        }
    }

    public void ShowWinResult(GuildBossBattle battle)
    {
        // Starts the drop-box sequence at the first box. OpenDropBox, ShowDropBox and
        // CollectRewards then call one another through Invoke until no box with items remains.
        giftBoxShowIndex = 0;
        OpenDropBox();
    }

    public void ShowDefeatedResult(GuildBossBattle battle)
    {
        if (actionHandler != null)
        {
            actionHandler.handleAction("LevelUpProcess", null, null);
        }
        // Defeat shows the continue panel with the battle's cooldown and gem cost, and OnContinue
        // checks that cost.
        continueObj.SetActive(true);
        countDown.CountDownSecond = battle.continueCoolDown;
        continueCost.text = battle.continueCost + "";
    }

    public void OnContinue()
    {
        // With too few gems, the payment flow opens and the continue panel stays up. Otherwise the
        // panel closes and ContinueFight is sent.
        if (PlayerInfoProxy.Instance().GetResourceByName("gems") < battleData.continueCost)
        {
            var payment = ApplicationFacade.Instance.RetrieveProxy("PaymentProxy") as PaymentProxy;
            payment.Payouts();
            return;
        }

        continueObj.SetActive(false);
        if (actionHandler != null)
        {
            actionHandler.handleAction("ContinueFight", null, null);
        }
    }

    public void OnGiveUp()
    {
        ReEnterBoss();
    }

    public void ReEnterBoss()
    {
        if (actionHandler != null)
        {
            actionHandler.handleAction("ReEnterBoss", null, null);
        }
    }

    public void OnQuitBoss()
    {
        if (actionHandler != null && !isLeaving)
        {
            actionHandler.handleAction("QuitBoss", null, null);
        }
    }

    /// <summary>
    /// scale is a 0–1 HP fraction. Box i shows only while scale*100 is at most its progress and it
    /// has items: scale 0.42 shows boxes with progress 50 or 80 but hides one with progress 30.
    /// </summary>
    public void UpdateDropBox(float scale)
    {
        if (battleData == null || battleData.box == null)
        {
            for (int i = 0; i < giftBox.Length; i++)
            {
                giftBox[i].transform.parent.gameObject.SetActive(false);
            }
            return;
        }

        // Boxes are right-aligned into the slots. With 3 slots and 2 boxes, startIndex is 1, so
        // boxes 0 and 1 use slots 1 and 2. Boxes beyond the slot count are skipped.
        int startIndex = Mathf.Max(0, giftBox.Length - (battleData.box == null ? 0 : battleData.box.Length));

        if (battleData.box != null)
        {
            for (int i = 0; i < battleData.box.Length && i + startIndex < giftBox.Length; i++)
            {
                TweenScale ts = giftBox[i + startIndex].transform.parent.GetComponent<TweenScale>();
                TweenPosition tp = giftBox[i + startIndex].transform.parent.GetComponent<TweenPosition>();
                ts.gameObject.SetActive(scale * 100 <= battleData.box[i].progress && battleData.box[i].hasItems());
                // Tweens are reset to their start so that a later OpenDropBox plays them from the
                // beginning.
                ts.ResetToBegin();
                tp.ResetToBegin();
            }
        }
    }

    public void OpenDropBox()
    {
        int startIndex = Mathf.Max(0, giftBox.Length - (battleData.box == null ? 0 : battleData.box.Length));

        // Skips empty boxes. The first box with items plays its tweens, turns on the mask as a tap
        // target, schedules ShowDropBox in 3 seconds, and returns. When no box remains, the mask
        // and sub health bar close and stage stats open.
        while (battleData != null && battleData.box != null && giftBoxShowIndex < battleData.box.Length && giftBoxShowIndex + startIndex < giftBox.Length)
        {
            if (!battleData.box[giftBoxShowIndex].hasItems())
            {
                giftBoxShowIndex++;               
                continue;
            }

            TweenScale ts = giftBox[startIndex + giftBoxShowIndex].transform.parent.GetComponent<TweenScale>();
            TweenPosition tp = giftBox[startIndex + giftBoxShowIndex].transform.parent.GetComponent<TweenPosition>();
            ts.ResetToBegin();
            tp.ResetToBegin();
            ts.Play(true);
            tp.Play(true);
            maskObject.gameObject.SetActive(true);
            // Tapping the mask calls the same method the Invoke would, and that method cancels the
            // pending Invoke, so each step runs once either way.
            maskObject.functionName = "ShowDropBox";
            Invoke("ShowDropBox", 3f);
            SoundHelper.PlaySFX("SFX/GuildRaid/Results");
            return;
        }

        maskObject.gameObject.SetActive(false);
        subBlood.SetActive(false);
        OpenStageStat();
    }

    public void ShowDropBox()
    {
        CancelInvoke("ShowDropBox");
        giftResultList.gameObject.SetActive(true);
        // Uses giftBoxShowIndex before incrementing it, so the list shows the items of the box
        // just opened, and that box's slot is hidden.
        giftResultList.SetContent(battleData.box[giftBoxShowIndex].items, 1f, null);

        int startIndex = Mathf.Max(0, giftBox.Length - battleData.box.Length);
        giftBox[startIndex + giftBoxShowIndex].transform.parent.gameObject.SetActive(false);
        giftBoxShowIndex++;
         
        maskObject.functionName = "CollectRewards";
        Invoke("CollectRewards", 3f);
    }

    public void CollectRewards()
    {
        CancelInvoke("CollectRewards");
        giftResultList.gameObject.SetActive(false);
        // Going back to OpenDropBox continues with the next index, so the chain ends once every
        // box has been visited.
        OpenDropBox();
    }

    /// <summary>
    /// Without a loaded background there is no walk to play, so this goes straight to EndOfWalk.
    /// Otherwise MeshBackground reports OnEndWalk 2 seconds later through OnBattleEvent.
    /// </summary>
    public void Walk()
    {
        if (meshBackground != null)
        {
            meshBackground.StartAnimation();
            SoundHelper.PlaySFX("SFX/GuildRaid/Advance");
        }
        else
        {
            EndOfWalk();
        }
    }

    public void EndOfWalk()
    {
        ReEnterBoss();
    }

    public void OnBattleEvent(string msg)
    {
        switch (msg)
        {
            // Victory and defeat both refresh the health bars from battleData.
            case "OnVictory":
                UpdateBlood();
                break;
            case "OnDefeated":
                UpdateBlood();
                break;
            case "OnEndWalk":
                EndOfWalk();
                break;
            default:
                break;
        }
    }

    public void OnCloseDialog()
    {
        dialogRoot.SetActive(false);
        BeginOptionAnim();
    }

    public void BeginOptionAnim()
    {
        childBossOption.SetActive(true);
        // Forward playback from the start shows the options; LeaveOptionAnim plays the same clip
        // backwards.
        animation["GuildBossOptions"].speed = 1;
        animation.Rewind();
        animation.Play();
    }

    public void LeaveOptionAnim()
    {
        animation["GuildBossOptions"].speed = -1;
        // Reverse playback starts at the clip's full length so it runs back to the beginning.
        animation["GuildBossOptions"].time = animation["GuildBossOptions"].length;
        animation.Play();
        isLeaving = true;
    }

    private IEnumerator DownloadMeshBackground(bool callDelaySetContent = true)
    {
        yield return null;

        // An already loaded background is reused, and the content is laid out at once without
        // downloading.
        if (MeshBackgroundRoot != null)
        {
            SetContentDelay();
            yield break;
        }

        if (viewData == null)
        {
            yield break;
        }

        string sceneName = viewData.bossScene;

        // LoadFromCacheOrDownload needs the cache system ready, so the coroutine waits frame by
        // frame until Caching.ready.
        while (!Caching.ready)
        {
            yield return null;
        }

        string BundleURL = OTA_UITexture.GetSceneResURL(sceneName);
        // A different version number for the same URL makes LoadFromCacheOrDownload fetch again
        // instead of using the cached copy.
        int version = GDSProxy.Instance.GetOTAResVersion(sceneName, "5");

        currDownloadingTime = TimeoutForOneFile;
        www = WWW.LoadFromCacheOrDownload(BundleURL, version);

        // The budget counts down by frame time. After 60 seconds the loop exits even if the
        // request is still running, and the check below treats that as a failure.
        while (!www.isDone)
        {
            currDownloadingTime -= Time.deltaTime;
            if (currDownloadingTime > 0)
            {
                yield return null; // 繼續判斷逾時讀取下載是否完成
                continue;
            }
            break;
        }

        if (www.error != null || currDownloadingTime <= 0)
        {
            Debug.LogError("Error on load scene " + BundleURL);
            Debug.LogError(www.error);
            www.Dispose();
            www = null;

            // When called from SetContent (flag true), the layout runs here only if the 5-second
            // fallback is still pending, since otherwise it already ran. When called from
            // OnEnable, it always runs.
            if (!callDelaySetContent || IsInvoking("SetContentDelay"))
            {
                SetContentDelay();
            }
            yield break;
        }

        bundle = www.assetBundle;

        if (bundle == null)
        {
            if (!callDelaySetContent || IsInvoking("SetContentDelay"))
            {
                SetContentDelay();
            }
            yield break;
        }

        // The scene is added additively, and its objects become findable one frame later, which is
        // why the coroutine yields before GameObject.Find.
        Application.LoadLevelAdditive(sceneName);

        yield return null;

        MeshBackgroundRoot = GameObject.Find("MeshBackgroundRoot");
        if (MeshBackgroundRoot != null)
        {
            Camera cam = MeshBackgroundRoot.GetComponentInChildren<Camera>();
            if (cam != null)
            {
                // The MeshBackground goes on the scene camera's object and reports the end of its
                // walk back to OnBattleEvent.
                meshBackground = cam.gameObject.AddComponent<MeshBackground>();
                meshBackground.eventHandler = OnBattleEvent;
            }
        }

        if (www != null)
        {
            www.Dispose();
            www = null;
        }

        if (callDelaySetContent && IsInvoking("SetContentDelay"))
        {
            SetContentDelay();
        }
    }

    private void ReleaseResource()
    {
        if (MeshBackgroundRoot != null)
        {
            Destroy(MeshBackgroundRoot);
            MeshBackgroundRoot = null;
            meshBackground = null;
        }

        if (www != null)
        {
            www.Dispose();
            www = null;
        }

        if (bundle != null)
        {
            // Unload(true) also destroys the objects loaded from the bundle.
            bundle.Unload(true);
            bundle = null;
        }
    }

    public void UpdateBlood()
    {
        // The child bar is childHP over the boss's maxHP, and the total bar is HP over maxHP. Any
        // positive total shows at least 1%, and only zero HP shows 0%. The child fraction then
        // decides which drop boxes stay visible.
        childBlood.sliderValue = (float)battleData.childHP/ (float)battleData.battle.boss.maxHP;
        sumBlood.sliderValue = (float)battleData.HP / (float)battleData.maxHP;
        childBlood_num.text = battleData.childHP + "";
        sumBlood_num.text = battleData.HP + "";

        if (battleData.HP > 0)
        {
            sumBlood_percents.text = Mathf.Max(1, (int)(sumBlood.sliderValue * 100)) + "%";
        }
        else
        {
            sumBlood_percents.text = "0%";
        }

        UpdateDropBox(childBlood.sliderValue);
    }

    public void OpenStageStat()
    {
        if (actionHandler != null)
        {
            actionHandler.handleAction("LevelUpProcess", null, null);
        }
        stageStat.SetActive(true);
        PlayerCardVO pcvo = PlayerInfoProxy.GetPlayerInfo().leaderCard;
        int cardId = pcvo.imgID;
        border.spriteName = BorderSpriteName.getSpriteByBorderType2(PlayerInfoProxy.GetPlayerInfo().leaderCard.borderType);
        playerIcon.SetLatestCardRes(cardId.ToString(), Card.CardSizeT.SIZE_126_126, AssetPoolId.CARD_126, false, null);
        myPerformanceSum.text = battleData.my.performance + "";
        myPerformance.text = battleData.my.curPerformance + "";
        myCombatRank.text = battleData.my.rank + "";
        // Reward groups are one-based in string keys, so group 2 reads guild.boss.rewardGroup_3.
        myRewardGroup.text = DataStr.getString("guild.boss.rewardGroup_" + (battleData.my.group + 1));
    }

    /// <summary>
    /// Closing the stats starts the walk, which ends with ReEnterBoss.
    /// </summary>
    public void CloseStageStat()
    {
        stageStat.SetActive(false);
        Walk();
    }

    public void OnGuildChat()
    {
        // Touch is blocked for half a second while the chat popup opens. After a timeout of 10, a
        // notification disables global chat again.
        MainContainer.DisableTouch(false, 0.5f);
        ApplicationFacade.Instance.SendNotification("show_chat_popup", true);
        FPSDisplay.SetTimeout(10, () => {
            ApplicationFacade.Instance.SendNotification("action_disable_global_chat");
        });
    }

    public void OnRaidStatus()
    {
        if (actionHandler != null)
        {
            actionHandler.handleAction("ViewStatus", null, null);
        }
    }

    public void OnClickParty()
    {
        ApplicationFacade.Instance.SendNotification("sideBarClick", "module_deck_manager");
    }
}

/// <summary>
/// Attached to the background scene's camera. It turns on linear black fog from 1 to 50 units and
/// layers the UI camera over the 3D scene.
/// </summary>
public class MeshBackground : MonoBehaviour
{
    Animation walkAnim;
    public System.Action<string> eventHandler;

    private void Awake()
    {
        Camera cam = GetComponentInChildren<Camera>();
        if (cam != null)
        {
            walkAnim = cam.animation;
            // The walk clip is stopped and kept from autoplaying, so it runs only when
            // StartAnimation is called.
            walkAnim.playAutomatically = false;
            walkAnim.Stop();
            cam.depth = 0;
        }

        RenderSettings.fog = true;
        RenderSettings.fogColor = Color.black;
        RenderSettings.fogMode = FogMode.Linear;
        RenderSettings.fogDensity = 0.01f;
        RenderSettings.fogStartDistance = 1f;
        RenderSettings.fogEndDistance = 50f;
    }

    private void Update()
    {
    }

    private void OnEnable()
    {
        UICamera uic = UnityEngine.Object.FindObjectOfType<UICamera>();
        if (uic != null)
        {
            // While enabled, the UI camera stops clearing and renders at depth 1 above the scene
            // camera at depth 0, so the 3D scene shows behind the UI. Disabling restores
            // solid-color clearing but leaves depth at 1.
            uic.cachedCamera.clearFlags = CameraClearFlags.Nothing;
            uic.cachedCamera.depth = 1f;
        }
    }

    private void OnDisable()
    {
        UICamera uic = UnityEngine.Object.FindObjectOfType<UICamera>();
        if (uic != null)
        {
            uic.cachedCamera.clearFlags = CameraClearFlags.SolidColor;
        }
    }

    public void StartAnimation()
    {
        if (walkAnim != null)
        {
            walkAnim.Play();
        }

        // The end callback is timed at a fixed 2 seconds rather than read from the clip, and it
        // fires even when there is no walk animation.
        Invoke("OnAnimationEnd", 2f);
    }

    public void OnAnimationEnd()
    {
        if (eventHandler != null)
        {
            eventHandler("OnEndWalk");
        }
    }
}
