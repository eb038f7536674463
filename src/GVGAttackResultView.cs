/*
 * Shows one guild-battle attack result: both fighters' cards, names, deck ranks and class icons,
 * either the enemy player or an attacked building, the damage and guild-score figures, and an
 * animated class-level bar. SetContent fills everything in one pass, and through SetLvData and
 * CalcNewLevel it fixes both the starting state and the final state of the bar. Update then moves
 * the bar toward that final state each frame. StopClassLevelAni snaps it to the end when the gain
 * is used up, at the level cap, or on request from the mediator. Cards, the building and the top
 * bar are created once and reused on later calls.
 */
using System;
using UnityEngine;
using PrivetorLab.Core;

public class GVGAttackResultView : MonoBehaviour
{
	public IActionHandler actionHandler;
    public Card cardPrefab;
    private Card ownCard;
    private Card enemyCard;

    public Transform enemyPlayer;       // 攻打一般玩家
    public Transform enemyBuilding;     // 攻打建筑
    public Transform enemyBuildingRoot; // 加载建筑的位置
    public UILabel enemyBuildingName;    // 建筑名称
    public GvGBuilding gvGBuildingPrefab; // 建筑prefab
    private GvGBuilding gvgBuilding;

    public UILabel ownName;
    public UILabel enemyName;

    public OTA_UITexture ownClass;      //我的职业icon
    public OTA_UITexture enemyClass;    //对方职业icon
    public UILabel ownDeckRank;
    public UILabel enemyDeckRank;
    public UISprite ownDeadIcon;
    public UISprite enemyDeadIcon;
    public UILabel damageDealt;
    public UILabel damageReceive;
    public UILabel lastHit;
    public OTA_UITexture ownClassIcon;
    public UILabel ownClassName;
    public UILabel guildScore;
    public UILabel enemyGuildScore;


    public UISlider aniProgress;        //动画进度
    public UISlider finalProgress;      //最终进度
    public UILabel oldLevelLabel;       //动画进度上面的label
    public UILabel newLevelLabel;       //最终进度上面的label
    public UILabel addExpLabel;         //+经验

    public Transform topPanel;
    public UIAtlas ViewMainAtlas;

    public UILabel victoryResult; //胜利结果
    public UILabel defeatedResult;//失败结果


    //Lv动画
    private int oldLevelValue = 0;
    /// <summary>
    /// Exp within the animated level; Update moves it forward, and together with oldLevelValue it
    /// is the bar's live state.
    /// </summary>
    private float oldLevelExpValue = 0;
    private bool showLvAni = false;
    /// <summary>
    /// The total gain and the part already shown; Update animates only while curAddExp does not
    /// exceed sumAddExp.
    /// </summary>
    private int sumAddExp = 0;
    private float curAddExp = 0;

    /// <summary>
    /// One above the level reached after the gain, as CalcNewLevel sets it; StopClassLevelAni shows
    /// newLevelValue - 1 and newLevelValue.
    /// </summary>
    private int newLevelValue = 0;
 
    /// <summary>
    /// Exp left over once the gain reaches a level with no config; StopClassLevelAni subtracts it
    /// from the gain it shows.
    /// </summary>
    private int extraAddExp = 0;

    public GVGBattleTopBar topBarPrefab;
    private GVGBattleTopBar topBar;

    private bool bIsBuildingAttackResult = false;
    /// <summary>
    /// Set by SetContent for a building attack; the mediator reads it on close to send the enemy
    /// building refresh.
    /// </summary>
    public bool IsBuildingAttackResult {get { return bIsBuildingAttackResult; }}

    void Awake()
    {
        // The top bar is created once here and hidden on every SetContent.
        topBar = UnityEngine.Object.Instantiate(topBarPrefab) as GVGBattleTopBar;
        topBar.transform.parent = transform;
        topBar.transform.localPosition = new Vector3(0, 0, 8);
        topBar.transform.localScale = Vector3.one;
    }


	public void SetContent(GVGBattleInfoVO battleInfo, bool isEnemyPlayer)
	{
        GVGAttackResultVO data = battleInfo.attackResult;
		if (data == null) { return; }

        bIsBuildingAttackResult = !isEnemyPlayer;

        topBar.gameObject.SetActive(false);
        topBar.SetContent(null);

		SetOwnData(data);
		SetEnemyData(data);
		SetCommonData(data);
        if (!isEnemyPlayer)
        {
            SetEnemyBuildingData(battleInfo.buildInfo);
        }
        enemyPlayer.gameObject.SetActive(isEnemyPlayer);
        enemyBuilding.gameObject.SetActive(!isEnemyPlayer);

        victoryResult.gameObject.SetActive(data.win);
        defeatedResult.gameObject.SetActive(!data.win);
	}

    private void SetOwnData(GVGAttackResultVO data)
    {
        if (ownCard == null)
        {
            ownCard = UnityEngine.Object.Instantiate(cardPrefab) as Card;
            ownCard.transform.parent = ownName.transform.parent;
            ownCard.transform.localScale = Vector3.one; ;
            ownCard.transform.localPosition = Vector3.zero;
        }

        ownCard.IsGrayCard = data.ownDead;
        ownCard.SetContent(GDSProxy.Instance.gds_GetCard(data.ownCardID).ToDeckItemVO());
		ownName.text = data.ownName;
        ownDeckRank.text = DeckRankUtil.GetDeckRank(data.ownDeckRank.ToLower());
        // The own dead icon shows only on a loss and the enemy's only on a win, regardless of
        // ownDead and enemyDead, which gray the cards.
        if (!data.win)
        {
            ownDeadIcon.alpha = 1;
        }
        else
        {
            ownDeadIcon.alpha = 0;
        }

        ownClass.texture.material = null;
        ownClass.SetMiscRes(ClassesMediator.GetSmallClassSpriteName(data.ownClass), true, AssetPoolId.GVG_OTHERS);
    }

    private void SetEnemyData(GVGAttackResultVO data)
    {
        if (enemyCard == null)
        {
            enemyCard = UnityEngine.Object.Instantiate(cardPrefab) as Card;
            enemyCard.transform.parent = enemyName.transform.parent;
            enemyCard.transform.localScale = Vector3.one;
            enemyCard.transform.localPosition = Vector3.zero;
        }

        enemyCard.IsGrayCard = data.enemyDead;
        enemyCard.SetContent(GDSProxy.Instance.gds_GetCard(data.enemyCardID).ToDeckItemVO());
        enemyName.text = data.enemyName;
        enemyDeckRank.text = DeckRankUtil.GetDeckRank(data.enemyDeckRank.ToLower());
        if (!data.win)
        {
            enemyDeadIcon.alpha = 0;
        }
        else
        {
            enemyDeadIcon.alpha = 1;
        }

        enemyClass.texture.material = null;
        enemyClass.SetMiscRes(ClassesMediator.GetSmallClassSpriteName(data.enemyClass), true, AssetPoolId.GVG_OTHERS);
    }

    private void SetEnemyBuildingData(GvGBuildingData data)
    {
        // The building instance is created once under enemyBuildingRoot and reused.
        if (gvgBuilding == null)
        {
            gvgBuilding = UnityEngine.Object.Instantiate(gvGBuildingPrefab) as GvGBuilding;
            gvgBuilding.gameObject.SetActive(true);
            gvgBuilding.transform.parent = enemyBuildingRoot;
            gvgBuilding.transform.localPosition = Vector3.zero;
            gvgBuilding.transform.localScale = Vector3.one;
        }

        gvgBuilding.SetContentInNoGround(data);

        GDS_GvGBuildingType gdsType = GDSProxy.Instance.GetGvGBuildingType(data.type);
        // Falls back to an empty name when no building type config exists for data.type.
        enemyBuildingName.text = gdsType != null ? DataStr.getString(gdsType.name) : string.Empty;
    }

    private void SetCommonData(GVGAttackResultVO data)
    {
        this.damageDealt.text = data.damageDealt;
        this.damageReceive.text = data.damageReceive;
        // GuildScore holds the own score at index 0 and the enemy score at 1, so it needs at least
        // two entries.
        this.guildScore.text = data.GuildScore[0].ToString();
        this.enemyGuildScore.text = data.GuildScore[1].ToString();
        lastHit.text = data.lastHit;
        ownClassName.text = DataStr.getString("classes.name" + data.ownClass);
        this.ownClassIcon.texture.material = null;
        ownClassIcon.SetMiscRes(ClassesMediator.GetBigClassSpriteName(data.ownClass), true, AssetPoolId.GVG_OTHERS);


        SetLvData(data);
    }

    /// <summary>
    /// 设置职业相关数据
    /// </summary>
    private void SetLvData(GVGAttackResultVO data)
    {
        // Resets the animation: curAddExp goes back to 0 and showLvAni turns on, so Update starts
        // on the next frame.
        sumAddExp = data.addExp;
        oldLevelValue = data.oldLevel;
        oldLevelExpValue = data.oldLevelExp;
        curAddExp = 0;

        showLvAni = true;
        // CalcNewLevel has to run here because it sets finalProgress, newLevelValue and
        // extraAddExp, which both Update and StopClassLevelAni read.
        CalcNewLevel(data.oldLevel, data.oldLevelExp, data.addExp);

        ClassLevel curConfig = GDSProxy.Instance.GetClassLevelConfig(oldLevelValue);
        // With no config for the current level the bar starts full; otherwise, for example, 40 of
        // 160 exp gives 0.25.
        if (curConfig == null)
        {
            aniProgress.sliderValue = 1;
        }
        else
        {
            aniProgress.sliderValue = data.oldLevelExp * 1.0f / curConfig.classExp;
        }
        SetLevel(oldLevelValue, oldLevelValue + 1);
    }


    /// <summary>
    /// 计算要升到几级
    /// </summary>
    private void CalcNewLevel(int oldLevel, int oldLevelExp, int addExp)
    {
        extraAddExp = 0;

        int tempLevle = oldLevel;
        // Walks up the levels with the combined exp, subtracting each level's classExp while
        // enough remains. Example: level 3 with 50 exp gains 200, and levels 3 and 4 need 100 and
        // 150. The 250 drops to 150 at level 4, then to 0 at level 5, and the loop stops.
        int tempCurExp = addExp + oldLevelExp;
        ClassLevel config;
        while (tempCurExp > 0)
        {
            config = GDSProxy.Instance.GetClassLevelConfig(tempLevle);

            //level reach max
            if (config == null)
            {
                // A level without config is treated as past the cap, and the remaining exp is kept
                // in extraAddExp.
                extraAddExp = tempCurExp;
                break;
            }
  
            if (tempCurExp < config.classExp)
            {
                break;
            }

            tempCurExp -= config.classExp;
            tempLevle++;

        }

        config = GDSProxy.Instance.GetClassLevelConfig(tempLevle);

        if (config == null)
        {
            finalProgress.sliderValue = 1;
            // Past the cap the bar is full and newLevelValue is the max + 1, which SetLevel turns
            // into the max text.
            newLevelValue = GDSProxy.Instance.GetClassMaxLevel() + 1;
        }
        else
        {
            // Continuing the example, level 5 needing 200 gives 0/200 = 0 and newLevelValue 6, so
            // the final labels read 5 and 6.
            finalProgress.sliderValue = tempCurExp * 1.0f / config.classExp;
            newLevelValue = tempLevle + 1;
        }
    }

    private bool PlaySound = false;

    void Update()
    {
        if (showLvAni && curAddExp <= sumAddExp)
        {
            // The counter grows by sumAddExp per second of frame time, so a gain without level-ups
            // takes about one second; for example, 300 exp at 60 fps adds 5 per frame.
            float offset = sumAddExp * Time.deltaTime;
            //这个等级所能获取的经验
            ClassLevel curConfig = GDSProxy.Instance.GetClassLevelConfig(oldLevelValue);
            if (curConfig != null)
            {
                // The step stays inside the current level: it advances the counter, the bar and
                // the exp, or it stops the animation once another step would overshoot the total
                // gain.
                if (oldLevelExpValue + offset < curConfig.classExp)
                {
                    if (curAddExp + offset <= sumAddExp)
                    {
                        curAddExp += offset;
                        addExpLabel.text = " + " + (int)curAddExp;

                        if (!PlaySound)
                        {
                            SoundHelper.PlaySFX("SFX/GvG/Reward/LvBar");
                            PlaySound = true;
                        }

                        aniProgress.sliderValue = (oldLevelExpValue + offset) / curConfig.classExp;
                        oldLevelExpValue += offset;
                    }
                    else
                    {
                        StopClassLevelAni();
                        PlaySound = false;
                        SoundHelper.PlaySFX("SFX/GvG/Reward/LvBar");
                        PlaySound = true;
                    }
                }
                else
                {
                    // The step would fill the level. Below the cap, the counter takes only the exp
                    // missing to finish the level, and the bar restarts at 0 on the next one. At
                    // the cap the animation ends.
                    if (oldLevelValue < GetMaxLevel())
                    {
                        curAddExp += curConfig.classExp - oldLevelExpValue;

                        addExpLabel.text = " + " + Math.Max(0,(int)curAddExp);
                        aniProgress.sliderValue = 0;
                        oldLevelExpValue = 0;
                        oldLevelValue++;
                    }
                    else
                    {
                        StopClassLevelAni();
                        PlaySound = false;
                        SoundHelper.StopSFX("SFX/GvG/Reward/LvBar");
                    }
                    SetLevel(oldLevelValue, oldLevelValue + 1);
                }
            }

            if(PlaySound)
            {
                PlaySound = false;
                SoundHelper.StopSFX("SFX/GvG/Reward/LvBar");
            }

        }
    }

    public void StopClassLevelAni()
    {
        // Shows the gain actually applied, sumAddExp minus extraAddExp, or nothing when that is 0;
        // for example, 200 gained with 30 past the cap shows + 170.
        addExpLabel.text = (sumAddExp - extraAddExp) == 0 ? string.Empty : " + " + (sumAddExp - extraAddExp).ToString();
        // Jumps to the final fraction from CalcNewLevel; with showLvAni false, Update no longer
        // touches the bar.
        aniProgress.sliderValue = finalProgress.sliderValue;
        showLvAni = false;
        SetLevel(newLevelValue - 1, newLevelValue);
    }

    /// <summary>
    /// Close and StopAni forward to the mediator through actionHandler and do nothing while it is
    /// unset.
    /// </summary>
    private void Close(GameObject obj)
    {
        if (actionHandler != null)
        {
            actionHandler.handleAction("action_close", null, this);
        }
    }

    private void StopAni(GameObject obj)
    {
        if(actionHandler != null)
        {
            actionHandler.handleAction(GVGAttackResultMediator.ACTION_STOP_ANI, null, this);
        }
    }

    private int GetMaxLevel()
    {
        return GDSProxy.Instance.GetClassMaxLevel();
    }

    private void SetLevel(int oldLevel, int newLevel)
    {
        // Both labels are clamped to the max level, and a new level above the max shows the max
        // text; with max 20, SetLevel(20, 21) gives 20 and the max text.
        oldLevel = Mathf.Min(oldLevel, GetMaxLevel());
        oldLevelLabel.text = DataStr.getString("vip.chrome.level", oldLevel);
        if (newLevel >= GetMaxLevel() + 1)
        {
            newLevelLabel.text = DataStr.getString("gvg.buildingConstruct.btn.max");
        }
        else
        {
            newLevel = Mathf.Min(newLevel, GetMaxLevel());
            newLevelLabel.text = DataStr.getString("vip.chrome.level", newLevel);
        }
    }

    public void InitResources()
    {
        // ReleaseResources reverts this; the mediator calls the two on module switch-in and
        // switch-out.
        ViewMainAtlas.SetOTATexture("OTABossTower_1", "4");
    }

    public void ReleaseResources()
    {
        ViewMainAtlas.RevertOTATexture();
    }
}
