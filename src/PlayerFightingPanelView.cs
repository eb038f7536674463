/*
 * Runs the player-versus-player battle screen on top of BaseFighting. Each entry point
 * (SetContent, SetCastleBattleSiegeContent, SetGvGContent, SetWheelWarContent) hides part of the
 * class display, loads one BattleInfoVO through SetBattleData and calls Play. In a wheel war the
 * panel keeps an array of battles and an index. The overridden end-of-battle coroutines advance
 * through SwitchGroup until the last battle, then settle the overall result from the counted
 * winners. Group flags are refreshed on each switch and on the "OnResult" battle event. The class
 * animations read _battle.gvgBattle, so a GvG battle must be stored before they run.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 玩家战斗界面
/// </summary>
public class PlayerFightingPanelView : BaseFighting
{
    /// <summary>
    /// Arena or Castle
    /// </summary>
    public PVPMode mode;

    //固定的上方兵种信息
    public OTA_UITexture selfClass;
    public OTA_UITexture rivalClass;
    public GameObject selfClassObj;
    public GameObject rivalClassObj;
    //固定的上方装备信息
    public EquipmentTable selfEquip;
    public EquipmentTable rivalEquip;
    /// <summary>
    /// Indexed by class number minus one, so class 1 uses element 0. Both arrays need at least four
    /// entries to cover classes 1 to 4.
    /// </summary>
    public GameObject[] selfEffects;
    public GameObject[] rivalEffects;
    //固定的两方国家名字信息
    public OTA_UITexture ota_selfCountry;
    public OTA_UITexture ota_rivalContry;
    public UILabel lab_selfName;
    public UILabel lab_rivalName;
    public UISprite spr_accelerate; //英雄战media视图加速显示.

    
    private BattleInfoVO _battle;           // 圣殿争奪战战斗信息
    //英雄战分几波组数信息
    public GameObject nodeFlags;            // 轮盘战分组旗节点
    public UISprite[] selfFlags;            // 己方旗帜
    public UISprite[] rivalFlags;           // 对方旗帜
    private BattleInfoVO[] _wheelWarBattles; // 轮盘战各组战斗信息
    private int _wheelWarIndex;         // 当前战斗索引
    /// <summary>
    /// Clones of the class effect prefabs, created by SelfClassAnim and RivalClassAnim and
    /// destroyed by ClassAnimEnd.
    /// </summary>
    private GameObject m_effetSelf;
    private GameObject m_effetRival;

    // override
    public override void Awake()
    {
        base.Awake();

        // Sends battle messages to OnBattleEvent, where "OnResult" refreshes the group flags with
        // the current battle included.
        eventHandler = OnBattleEvent;
        // The accelerator must exist at this path, or Find returns null and .gameObject throws. A
        // click only calls FightingContext.AddSpeed; the sprite is resized through the
        // OnSpeedChanged subscription below.
        GameObject accelerator = transform.Find("Container/0_Skip/Accelerator").gameObject;
        UIEventListener.Get(accelerator).onClick = delegate(GameObject _go)
        {
            FightingContext.AddSpeed();
        };
        (BaseSingleton<FightingContext>.Instance as FightingContext).OnSpeedChanged += this.UpdateAccelerateSprite;
    }

    /// <summary>
    /// Unsubscribes from the singleton so it keeps no reference to this destroyed panel.
    /// </summary>
    void OnDestroy()
    {
        (BaseSingleton<FightingContext>.Instance as FightingContext).OnSpeedChanged -= this.UpdateAccelerateSprite;
    }

    /// <summary>
    /// Clears the wheel-war state each time the panel is shown. OnSkip and the end-of-battle
    /// overrides test _wheelWarBattles for null, so a reused panel acts as a single battle until
    /// SetWheelWarContent runs again.
    /// </summary>
    void OnEnable()
    {
        this.nodeFlags.SetActive(false);

        this._wheelWarIndex = 0;
        this._wheelWarBattles = null;
    }

    /// <summary>
    /// Handles a single arena battle and does nothing when vo.success is false. It hides all
    /// effects and class icons and stops their tweens before playing, then syncs the speed sprite
    /// with the current PvpSpped value.
    /// </summary>
    public void SetContent(PVPInfoVO vo)
    {
        if (vo.success)
        {
            for (int i = 0; i < selfEffects.Length; i++)
            {
                selfEffects[i].SetActive(false);
            }
            for (int i = 0; i < rivalEffects.Length; i++)
            {
                rivalEffects[i].SetActive(false);
            }
            selfClass.gameObject.SetActive(false);
            rivalClass.gameObject.SetActive(false);
            selfClassObj.GetComponent<TweenScale>().enabled = false;
            rivalClassObj.GetComponent<TweenScale>().enabled = false;

            SetBattleData(vo.battle);
            Play();

            UpdateAccelerateSprite((BaseSingleton<FightingContext>.Instance as FightingContext).PvpSpped);
        }
    }

    /// <summary>
    /// Handles a siege battle and ignores a null battle. It stores the battle before playing and
    /// keeps both class icons hidden.
    /// </summary>
    public void SetCastleBattleSiegeContent(BattleInfoVO battle)
    {
        if (battle != null)
        {
            this._battle = battle;

            this.selfClass.gameObject.SetActive(false);
            this.rivalClass.gameObject.SetActive(false);

            this.SetBattleData(battle);
            this.Play();
        }
    }

    /// <summary>
    /// Handles a GvG battle and is also used for every wheel-war round; a null battle is ignored.
    /// The class icons are shown only when battle.gvgBattle is present, with sprites picked from
    /// its selfClass and rivalClass.
    /// </summary>
    public void SetGvGContent(BattleInfoVO battle)
    {
        if (battle != null)
        {
            for (int i = 0; i < selfEffects.Length; i++)
            {
                selfEffects[i].SetActive(false);
            }
            for (int i = 0; i < rivalEffects.Length; i++)
            {
                rivalEffects[i].SetActive(false);
            }
            selfClassObj.GetComponent<TweenScale>().enabled = false;
            rivalClassObj.GetComponent<TweenScale>().enabled = false;

            SetBattleData(battle);
            Play();

            _battle = battle;

            // GvG兵种信息
            if (battle.gvgBattle != null)
            {
                // GVG中会需要显示
                selfClass.gameObject.SetActive(true);
                rivalClass.gameObject.SetActive(true);
                selfClass.SetMiscRes(ClassesMediator.GetBigClassSpriteName(battle.gvgBattle.selfClass));
                rivalClass.SetMiscRes(ClassesMediator.GetBigClassSpriteName(battle.gvgBattle.rivalClass));
            }
            else
            {
                selfClass.gameObject.SetActive(false);
                rivalClass.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// 大乱斗
    /// </summary>
    /// <param name="battles"></param>
    public void SetWheelWarContent(BattleInfoVO[] battles)
    {
        // reset
        this._wheelWarIndex = 0;
        // battles must not be null: UpdateGroupState would return early, but the Length check
        // below would throw. At index 0 with the current battle excluded, UpdateGroupState counts
        // nothing, so every flag starts lit. An empty array shows the flags but plays nothing.
        this._wheelWarBattles = battles;
        // 显示3v3分组旗帜，展示战况
        this.nodeFlags.SetActive(true);
        // 先显示状态
        this.UpdateGroupState(false);

        //play

        if (this._wheelWarBattles.Length > 0)
            this.SetGvGContent(this._wheelWarBattles[0]);
    }

    /// <summary>
    /// After the base data is set, both equipment tables are shown only when equipInfo and
    /// playerInfo are both present. Otherwise both tables are hidden and their content is left as
    /// it was.
    /// </summary>
    public override void SetBattleData(BattleInfoVO vo)
    {
        base.SetBattleData(vo);

        bool valid = vo.equipInfo != null && vo.playerInfo != null;
        this.selfEquip.gameObject.SetActive(valid);
        this.rivalEquip.gameObject.SetActive(valid);
        if (valid)
        {
            this.selfEquip.SetContent(vo.equipInfo.self, vo.equipInfo.selfHurt, vo.playerInfo.selfName, vo.playerInfo.selfFlag);
            this.rivalEquip.SetContent(vo.equipInfo.rival, vo.equipInfo.rivalHurt, vo.playerInfo.rivalName, vo.playerInfo.rivalFlag);
        }
    }


    public override string GetFightingType()
    {
        return "PVP";
    }

    public PVPMode PVPMODE
    {
        get { return mode; }
        set { mode = value; }
    }

    /// <summary>
    /// bSelf is true when opponent is not the host, so the self side animates. When the opponent is
    /// the host, the rival side animates instead. skill is not read.
    /// </summary>
    public void StarClassAnim(PkSkill skill, BaseForce opponent)
    {
        bool bSelf = opponent != host;
        if (bSelf)
        {
            this.SelfClassAnim();
        }
        else
        {
            RivalClassAnim();
        }
    }

    void SelfClassAnim()
    {
        this.selfClassObj.GetComponent<TweenScale>().enabled = true;

        // Only classes 1 to 4 match. For class 3, a clone of selfEffects[2] is parented under
        // selfClassObj at its origin and the prefab itself is activated. Any other class plays the
        // scale tween with no effect.
        for (int i = 1; i < 5; i++)
        {
            if (this._battle.gvgBattle.selfClass == i)
            {
                this.m_effetSelf = GameObject.Instantiate(this.selfEffects[this._battle.gvgBattle.selfClass - 1]) as GameObject;
                this.m_effetSelf.transform.parent = this.selfClassObj.transform;
                this.m_effetSelf.transform.localPosition = Vector3.zero;

                this.selfEffects[this._battle.gvgBattle.selfClass - 1].SetActive(true);
            }
        }
        this.selfClassObj.GetComponent<TweenScale>().Play(true);
    }

    void RivalClassAnim()
    {
        this.rivalClassObj.GetComponent<TweenScale>().enabled = true;

        // Mirrors SelfClassAnim for the rival side, using rivalEffects[rivalClass - 1].
        for (int i = 1; i < 5; i++)
        {
            if (this._battle.gvgBattle.rivalClass == i)
            {
                this.m_effetRival = GameObject.Instantiate(this.rivalEffects[this._battle.gvgBattle.rivalClass - 1]) as GameObject;
                this.m_effetRival.transform.parent = this.rivalClassObj.transform;
                this.m_effetRival.transform.localPosition = Vector3.zero;

                this.rivalEffects[this._battle.gvgBattle.rivalClass - 1].SetActive(true);
            }
        }

        this.rivalClassObj.GetComponent<TweenScale>().Play(true);
    }

    /// <summary>
    /// Destroys the effect clones and stops both tweens. When a battle is stored, it also
    /// deactivates the effect objects picked from the stored class numbers, which must again be 1
    /// to 4.
    /// </summary>
    public void ClassAnimEnd()
    {
        if (this.m_effetRival != null)
            GameObject.DestroyImmediate(this.m_effetRival);
        if (this.m_effetSelf != null)
            GameObject.DestroyImmediate(this.m_effetSelf);

        this.selfClassObj.GetComponent<TweenScale>().enabled = false;
        this.rivalClassObj.GetComponent<TweenScale>().enabled = false;

        if(this._battle != null)
        {
            this.selfEffects[this._battle.gvgBattle.selfClass - 1].SetActive(false);
            this.rivalEffects[this._battle.gvgBattle.rivalClass - 1].SetActive(false);
        }
    }

    public string GetActor()
    {
        return "self";
    }

    public override void OnSkip()
    {
        // 大卖斗直接跳到最后一场战斗
        if (this._wheelWarBattles != null)
        {
            // In a wheel war, jumps to the last battle by pointing the index and data at it before
            // the base skip runs. For example, 3 battles give index 2.
            this._wheelWarIndex = this._wheelWarBattles.Length - 1;
            this.data = this._wheelWarBattles[this._wheelWarIndex];
        }

        base.OnSkip();
    }

    /// <summary>
    /// A draw before the last wheel-war round moves both sides to the next group. At the last
    /// round, or outside a wheel war, the overall winner comes from ParseGroupResult rather than
    /// from this drawn battle.
    /// </summary>
    public override System.Collections.IEnumerator _OnDrawn()
    {
        if (this._wheelWarBattles != null && this._wheelWarIndex < this._wheelWarBattles.Length - 1)
        {
            StartCoroutine(SwitchGroup(true, true));
        }
        else
        {
            if (ParseGroupResult())
            {
                IEnumerator co = base._OnVictory();
                StartCoroutine(co);
            }
            else
            {
                StartCoroutine(base._OnDefeated());
            }
        }
        yield break;
    }

    public override System.Collections.IEnumerator _OnVictory()
    {
        // A win before the last round replaces only the rival group (opp true). The last round, or
        // a single battle, ends with the base victory.
        if (this._wheelWarBattles != null && this._wheelWarIndex < this._wheelWarBattles.Length - 1)
        {
            StartCoroutine(SwitchGroup(false, true));
        }
        else
        {
            StartCoroutine(base._OnVictory());
        }
        yield break;
    }

    public override System.Collections.IEnumerator _OnDefeated()
    {
        // A loss before the last round replaces only the player's own group. Otherwise the battle
        // ends with the base defeat.
        if (this._wheelWarBattles != null && this._wheelWarIndex < this._wheelWarBattles.Length - 1)
        {
            StartCoroutine(SwitchGroup(true, false));
        }
        else
        {
            StartCoroutine(base._OnDefeated());
        }
        yield break;
    }

    IEnumerator SwitchGroup(bool own, bool opp)
    {
        // The prefix increment advances the index before the read, so from index 0 this loads
        // battle 1. Callers start this only when a later battle exists.
        this._battle = this._wheelWarBattles[++this._wheelWarIndex];

        yield return new WaitForSeconds(0.5f);

        // set flags
        this.UpdateGroupState(false);

        // With the new index excluded, the flags count every finished battle. The host moves when
        // own is set (defeat or draw) and the guest when opp is set (victory or draw), with
        // offsets 0 then -320 or 0 then 320.
        if (own)
            (host as ArmyForce).PlayMoveAction(0.2f, 0, -320);
        if (opp)
            (guest as ArmyForce).PlayMoveAction(0.2f, 0, 320);

        yield return new WaitForSeconds(0.3f);

        // 更新下一个数据
        this.SetBattleData(this._battle);

        // The next battle's data is loaded between the two moves. The reverse moves, with the
        // offsets swapped, then run 0.3 s before Play restarts the fight.
        if (own)
            (host as ArmyForce).PlayMoveAction(0.2f, -320, 0);
        if (opp)
            (guest as ArmyForce).PlayMoveAction(0.2f, 320, 0);

        yield return new WaitForSeconds(0.3f);

        // restart
        this.Play();
    }

    /// <summary>
    /// 根据组号刷新旗帜的状态
    /// </summary>
    void UpdateGroupState(bool containCurrent)
    {
        // Greys one flag per counted battle. A "self" winner greys the next rival flag, a "rival"
        // winner greys the next self flag, and a null or empty winner greys one of each. All flags
        // past the counts are lit, and containCurrent decides whether the battle at the current
        // index counts.
        if (this._wheelWarBattles == null || this._wheelWarIndex >= this._wheelWarBattles.Length)
            return;

        // 统计当前的胜负
        int selfCount = 0;
        int rivalCount = 0;
        // Stops once either side has used all its flags. Example: winners self then rival, index
        // 2, containCurrent false. rivalFlags[0] and selfFlags[0] turn grey, battle 2 is skipped,
        // and the rest stay lit.
        for (int i = 0; i <= this._wheelWarIndex && selfCount < selfFlags.Length && rivalCount < rivalFlags.Length; ++i)
        {
            if (i == this._wheelWarIndex && !containCurrent)
                continue;

            // 己方获胜时才改变
            if (this._wheelWarBattles[i].winner == "self" || string.IsNullOrEmpty(this._wheelWarBattles[i].winner))
            {
                rivalFlags[rivalCount].spriteName = "battle_state_grey";
                ++rivalCount;
            }
            // 敌方获胜时才改变
            if (this._wheelWarBattles[i].winner == "rival" || string.IsNullOrEmpty(this._wheelWarBattles[i].winner))
            {
                selfFlags[selfCount].spriteName = "battle_state_grey";
                ++selfCount;
            }
        }

        for (int i = selfCount; i < selfFlags.Length; ++i)
        {
            selfFlags[i].spriteName = "battle_state_light";
        }
        for (int i = rivalCount; i < rivalFlags.Length; ++i)
        {
            rivalFlags[i].spriteName = "battle_state_light";
        }
    }

    /// <summary>
    /// 一方胜利时总共胜场多的获胜，回合期间的胜负不计。
    /// </summary>
    /// <returns></returns>
    bool ParseGroupResult()
    {
        // Returns false outside a wheel war. Only exact "self" and "rival" winners are counted,
        // and a tie counts as a loss. For example, one win each plus an empty winner returns
        // false, while two wins to one returns true.
        if (this._wheelWarBattles == null)
            return false;

        int self = 0;
        int rival = 0;
        for (int i = 0; i < this._wheelWarBattles.Length; ++i)
        {
            if(this._wheelWarBattles[i].winner == "self")
                ++self;
            else if (this._wheelWarBattles[i].winner == "rival")
                ++rival;
        }

        return self > rival;
    }
    private void OnBattleEvent(string msg)
    {
        switch (msg)
        {
            // 进度条结束时会调
            case "OnResult":
                // 更新最后一个旗帜
                this.UpdateGroupState(true);
                break;
        }
    }

    private void UpdateAccelerateSprite(int _newSpeed)
    {
        // Width scales with speed: speed 2 gives 70 by 60. The height and depth stay fixed.
        this.spr_accelerate.transform.localScale = new Vector3(_newSpeed * 35, 60, 1);
    }
}
