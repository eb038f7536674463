/*
 * Shows and tracks one army during a fight: its four soldier views, attack and HP numbers, combo
 * slots and a table of skill status icons. Init must run before SetContent, because Init creates
 * lastedAffectList, which the reset inside SetContent clears. PlayAniSkill turns each incoming
 * skill into animations, icons, lasted effects in lastedAffectList, and changes to the running
 * mLastATK and mLastHP. AttackClearup and lastedAffectClean advance those lasted effects each
 * round and undo an effect's attack change when it expires. SetLife reports the death to the
 * owning ArmyForce once HP reaches zero.
 */
using System.Collections.Generic;
using UnityEngine;
using PrideRo;
using System;
using System.Linq.Expressions;

public class Army : MonoBehaviour
{
    /// <summary>
    /// Army data from the last SetContent. Its status.ATK, HP and maxHP are the base values that
    /// the running attack and HP are measured against.
    /// </summary>
    public ArmyVO mArmy;
    /// <summary>
    /// Combos kept after SetContent drops entries with null cards or a single card. Only the first
    /// four reach comboTable.
    /// </summary>
    public ArmyComboVO[] comboList;
    public GameObject soldierRoot;
    public Soldier soldierPrefab;
    /// <summary>
    /// Always holds the four soldiers created in Awake. Init and Reset index it directly.
    /// </summary>
    private List<Soldier> mSoldiers = new List<Soldier>();

    public ComboTableView comboTable;
    public ComboTableView skillTable;
    public HpSlider hpStat;

    /// <summary>
    /// Zero-based position. The label shows it plus one.
    /// </summary>
    public int mIndex;
    /// <summary>
    /// Compared with dodge and avoid-magic entries in PlayAniSkill to find the ones meant for this
    /// army.
    /// </summary>
    public string squadName;
    public UILabel lb_index;
    public JumpingNumber aniAtk;
    public UILabel lb_hp;
    public GameObject go_mask;
    public GameObject go_mask_soldier;

    /// <summary>
    /// Owning force, set in Init. GetActor() == "self" picks the layout and attack animation, and
    /// SetDisable and OnArmyRevive report death and revival back to it.
    /// </summary>
    protected ArmyForce manager;
    public AniArmy aniArmyPrefab;
    private AniArmy aniArmy;
    public Animation aniAction;
    #region 技能效果相关
    /// <summary>
    /// Active lasted effects, at most one per skillSubtype, as AddLastedAffect keeps them. Their
    /// RoundATK values are the attack changes that have to be undone when an effect ends.
    /// </summary>
    public List<PKSkillLastedDetail> lastedAffectList;
    #endregion

    /// <summary>
    /// Combo slot lit by the last EnableCombo. It stays null when no slot matched, and then
    /// DisableCombo does nothing.
    /// </summary>
    private ComboItemView activeCombo;

    private void Awake()
    {
        // Builds the four soldier slots once under soldierRoot. Init later spaces them out, and
        // SetContent fills them.
        for (int i = 0;i < 4;++i)
        {
            Soldier die = Instantiate(soldierPrefab) as Soldier;
            die.transform.parent = soldierRoot.transform;
            die.transform.localPosition = Vector3.zero;
            die.transform.localScale = Vector3.one;
            mSoldiers.Add(die);
        }

        aniArmy = Instantiate(aniArmyPrefab) as AniArmy;
        aniArmy.transform.parent = gameObject.transform;
        aniArmy.transform.localPosition = Vector3.zero;
        aniArmy.transform.localScale = Vector3.one;
        // The animation helper drives this army's Animation component, whose clip speeds
        // UpdateAnimtaionSpeed sets.
        aniArmy.ani_army_action = aniAction;
    }

    /// <summary>
    /// Merges an effect into lastedAffectList and returns a copy whose RoundHP, RoundATK and
    /// lastRound tell the caller what actually changed. For a new subtype, the stored and returned
    /// attack are clamped by GetRealCutATK. A replaced entry yields the difference from the old
    /// one, for example an old -20 and a new -50 give -30. A rejected replacement yields zeros.
    /// </summary>
    public PKSkillLastedDetail AddLastedAffect(PKSkillLastedDetail lastedEffect, int priority = 0)
    {
        PKSkillLastedDetail countEffect = new PKSkillLastedDetail().CopyFrom(lastedEffect);

        bool find = false;
        // This writes the priority onto the caller's object before it is compared and copied, so
        // shouldReplace and the stored copy see it.
        lastedEffect.priority = priority;
        for (int i = 0; i < lastedAffectList.Count; i++)
        {
            // Stops at the first entry with the same subtype, so only one entry per subtype is
            // ever checked or replaced.
            if (lastedAffectList[i].skillSubtype == lastedEffect.skillSubtype)
            {
                //找到同类
                find = true;

                if (lastedEffect.shouldReplace(lastedAffectList[i]))
                {
                    int roundHP = lastedEffect.RoundHP - lastedAffectList[i].RoundHP;
                    int roundAtk = lastedEffect.RoundATK - lastedAffectList[i].RoundATK;
                    // Only the attack difference is clamped. With mLastATK 30 and a difference of
                    // -50, the returned change becomes -30, so attack can only fall to zero.
                    roundAtk = GetRealCutATK(roundAtk);
                    lastedAffectList[i] = new PKSkillLastedDetail().CopyFrom(lastedEffect);
                    countEffect.RoundHP = roundHP;
                    countEffect.RoundATK = roundAtk;
                }
                else
                {
                    // With lastRound 0, MarkOneSkill(type, 0) in PlayAniSkill returns early, so a
                    // rejected effect leaves its icon unchanged. Its zero ATK makes the Enrage and
                    // Curse UpdateATK calls no-ops.
                    countEffect.lastRound = 0;
                    countEffect.RoundHP = 0;
                    countEffect.RoundATK = 0;
                }
                break;
            }
        }

        if (!find)
        {
            PKSkillLastedDetail newLasted = new PKSkillLastedDetail().CopyFrom(lastedEffect);
            int realCut = GetRealCutATK(lastedEffect.RoundATK);
            newLasted.RoundATK = realCut;
            countEffect.RoundATK = realCut;
            lastedAffectList.Add(newLasted);
        }

        return countEffect;
    }

    /// <summary>
    /// Lays out the soldiers and animations for the side given by the force's actor. For "self" the
    /// soldiers sit 66 apart at scale 0.5 with z falling by 10 each, so the fourth is at x 198, z
    /// -30. Other actors get spacing 74, scale 0.57 and z -1.
    /// </summary>
    public void Init(ArmyForce force)
    {
        manager = force;
        bool self = manager.GetActor() == "self";
        float dis = self ? 66f : 74.0f;
        float scale = self ? 0.5f : 0.57f;
        for (int i = 0; i < 4; ++i)
        {
            Soldier die = mSoldiers[i];
            die.transform.localPosition = new Vector3(i * dis, 0, self ? -10 * i : -1);
            die.transform.localScale = new Vector3(scale, scale, 1);
        }
        float tmpY = self ? 100 : -120;
        aniArmy.transform.localPosition = new Vector3(0, tmpY, -150f);
        aniArmy.ani_combo.transform.localPosition = new Vector3(0, self ? 120 : -120, 0);
        // Must exist before SetContent runs Reset, which calls Clear on it.
        lastedAffectList = new List<PKSkillLastedDetail>();
    }

    /// <summary>
    /// Returns every display element to empty: index label, zero attack in white, empty HP bar,
    /// forced-cleared skill icons, empty soldiers and four empty combo slots. It also drops all
    /// lasted effects. It does not touch mLastATK or mLastHP.
    /// </summary>
    private void Reset()
    {
        aniArmy.Reset();
        Utils.SetLabel(lb_index, mIndex + 1);
        Utils.SetLabel(aniAtk.lb_number, "0");
        aniAtk.lb_number.color = Color.white;
        hpStat.sliderValue = 0;

        soldierRoot.transform.localPosition = new Vector3(0, 0, 0);

        for (int i = 0; i < skillTable.items.Count; ++i)
        {
            skillTable.items[i].ClearSkillIcon(true);
        }

        for (int i = 0;i < mSoldiers.Count;++i)
        {
            mSoldiers[i].SetContent(null, null);
        }

        for (int i = 0; i < 4; i++)
        {
            comboTable.GetItem(i).SetContent(null);
        }

        lastedAffectList.Clear();
    }

    /// <summary>
    /// Loads one army's data into the view after a full Reset. When the army has no cards,
    /// everything after the reset is skipped, and the running attack and HP keep their old values.
    /// </summary>
    public void SetContent(ArmyVO armyVo, ArmyComboVO[] comboVo, PkSkill[] buffVo )
    {
        if (comboVo != null && comboVo.Length > 0)
        {
            List<ArmyComboVO> tmp = new List<ArmyComboVO>(comboVo);
            // Single-card entries are dropped, so comboList holds only multi-card combos.
            tmp.RemoveAll(e =>
            {
                return e.cards == null || e.cards.Count == 1;
            }
            );
            comboVo = tmp.ToArray();
        }

        Reset();
        UpdateAnimtaionSpeed();

        mArmy = armyVo;
        comboList = comboVo;

        if (mArmy.cards != null && mArmy.cards.Length > 0)
        {
            //防止技能处理时效果嵌套
            mLastATK = mArmy.status.ATK;
            mLastHP = mArmy.status.HP;

            aniAtk.SetInstantly(mArmy.status.ATK.ToString(), mArmy.status.ATK);
            Utils.SetLabel(lb_hp, mArmy.status.HP);
            hpStat.sliderValue = mArmy.status.HP / (float)mArmy.status.maxHP;

            // Fills soldiers only up to the smaller of four and the card count. Slots beyond the
            // cards stay empty from Reset.
            for(int i = Mathf.Min(mSoldiers.Count, mArmy.cards.Length) - 1;i >= 0;--i)
            {
                mSoldiers[i].SetContent(mArmy.cards[i], manager.GetActor());
            } 

            int count = comboList == null ? 0 : Mathf.Min(4, comboList.Length);
            for (int i = 0; i < count; ++i)
            {
                comboTable.GetItem(i).SetContent(comboList[i]);
            }

            // Each starting buff goes through PlayAniSkill with aniArmy.valid set to false for
            // that call and set back to true afterwards.
            for (int i = 0; buffVo != null && i < buffVo.Length; ++i)
            {
                //播放技能buff动画
                aniArmy.valid = false;
                PlayAniSkill(buffVo[i]);
                aniArmy.valid = true;
            }

            ShowMask(true);
        }
    }

    /// <summary>
    /// Moves and highlights every soldier whose card id is listed. Ids with no matching soldier are
    /// skipped.
    /// </summary>
    private void MoveSoldiers(List<int> arr, bool quickMove = true)
    {
        for (int i = 0; i < arr.Count; ++i)
        {
            MoveSoldier(arr[i], quickMove);
        }
    }

    public void MoveSoldier(int id, bool quickMove = true)
    {
        Soldier so = GetSoldierById(id);
        if (so != null)
        {
            so.HighLight(true);
            so.Move(manager.GetActor(), quickMove);
        }
    }

    /// <summary>
    /// Shows or refreshes a status icon. It does nothing unless one of the two round counts is at
    /// least 1, so MarkOneSkill("imprecation", 0, 3) shows an icon but a count of 0 does not. A
    /// slot already showing the same type is refreshed first. Otherwise the first empty slot is
    /// used. When every slot is taken by other types, no icon appears.
    /// </summary>
    public void MarkOneSkill(string skillType, int continueRound=1, int fixedRound=0)
    {
        if(continueRound < 1 && fixedRound < 1)
        {
            return;
        }
        bool findSame = false;
        for (int i = 0; i < skillTable.items.Count; ++i)
        {
            if (skillTable.items[i].mSkillType == skillType)
            {
                //可叠加技能处理
                findSame = true;
                skillTable.items[i].SetSkillIcon(skillType, continueRound, fixedRound);
                skillTable.items[i].PlayAni(1);
                break;
            }
        }

        if(!findSame)
        {
            for (int i = 0; i < skillTable.items.Count; ++i)
            {
                if (skillTable.items[i].mSkillType == null)
                {
                    skillTable.items[i].SetSkillIcon(skillType, continueRound, fixedRound);
                    skillTable.items[i].PlayAni(1);
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Clears every slot showing this type, not just the first. force is passed on to
    /// ClearSkillIcon.
    /// </summary>
    public void ClearSkill(string skill, bool force=false)
    {
        for (int i = 0; i < skillTable.items.Count; ++i)
        {
            if (skillTable.items[i].mSkillType == skill)
                skillTable.items[i].ClearSkillIcon(force);
        }
    }

    public void PlayAniSkill(PkSkill skill)
    {
        PlayAniSkill(skill, skill.skillDetail);
    }

    /// <summary>
    /// Applies one skill result to this army in a fixed order: the HP animation choice, attack
    /// change, immunities, control effects, trigger-chance and purge changes, lasted buffs, and
    /// finally HP. The HP change is deferred through callback so it lands after all icon and attack
    /// updates.
    /// </summary>
    public void PlayAniSkill(PkSkill skill, PkSkillDetail detail)
    {
        int normalHurtHp = detail.HP;
        PkSkill dodgeSkill;
        // Only the out value is used here. dodgeSkill being non-null later zeroes the HP change
        // and adds its AntiProtect.
        skill.IsSkillDodge(squadName, out dodgeSkill);

        Action callback = null;
        if (detail.HP > 0)
        {
            aniArmy.PlayAni_Use_AddHP();
        }
        else if (detail.HP < 0)
        {
            if (detail.avoidMagicHurtDetail != null)
            {
                bool useOut = true;
                for (int i = 0; i < detail.avoidMagicHurtDetail.Length; ++i)
                {
                    if (detail.avoidMagicHurtDetail[i].squad == squadName)
                    {
                        // The avoid value offsets the damage for this squad. For example, HP -100
                        // with avoidValue 60 leaves -40. When no entry names this squad, useOut
                        // stays true and the avoidMagic icon is cleared anyway.
                        normalHurtHp += detail.avoidMagicHurtDetail[i].avoidValue;
                        useOut = detail.avoidMagicHurtDetail[i].useOut;
                        break;
                    }
                }

                if(useOut)
                    this.ClearSkill("avoidMagic");
            }

            // Reads percentAttack from skill.skillDetail rather than detail, even in the
            // two-argument overload.
            if (skill.skillDetail.percentAttack != null)
            {
                string _type = skill.skillDetail.percentAttack;
                callback = () => {
                    aniArmy.ShowSkillEffect(_type);
                };
            }
            else
            {
                callback = aniArmy.PlayAni_Use_CutHP;
            }
        }

        //技能防住弱化
        int ATK = skill.IsSkillDodge(squadName) ? 0 : detail.ATK;
        if (ATK > 0 )
        {
            MarkOneSkill("atk+");
            PKSkillLastedDetail atkRound = new PKSkillLastedDetail();
            atkRound.skillSubtype = skill.skill.ToString();
            atkRound.lastRound = 1;
            atkRound.RoundATK = ATK;
            // AddLastedAffect's return value is ignored here, so UpdateATK applies the full ATK
            // even when an existing entry of the same subtype was kept.
            AddLastedAffect(atkRound);
            UpdateATK(ATK);
            aniArmy.PlayAni_Use_Buff();
        }
        else if(ATK < 0 )
        {
            MarkOneSkill("atk-");
            // Clamped before storing and applying. With mLastATK 30 and ATK -50, realCut is -30
            // and attack ends at 0.
            int realCut = GetRealCutATK(ATK);
            PKSkillLastedDetail atkRound = new PKSkillLastedDetail();
            atkRound.skillSubtype = skill.skill.ToString();
            atkRound.RoundATK = realCut;
            atkRound.lastRound = 1;
            AddLastedAffect(atkRound);
            UpdateATK(realCut);
            aniArmy.PlayAni_Use_Debuff();
        }

        //伤害免疫 瘫痪 冰冻 禁锢  立即作用的技能BUFF 需要在这里处理
        if (detail.AvoidHurt > 0)
        {
            aniArmy.PlayAni_Use_AvoidMagic();
            MarkOneSkill("avoidHurt");
        }

        //技能效果 防反也能防住弱化啊
        PKSkillLastedDetail avoidSkillBuff = null;
        // The first valid AvoidSkillHurt effect absorbs stun, freeze and silence below. Each one
        // it blocks adds one to its chanceCounter instead of showing the icon.
        for (int i = 0; i < lastedAffectList.Count; i++)
        {
            if (lastedAffectList[i].skillSubtype == "AvoidSkillHurt"
                && lastedAffectList[i].isValid)
            {
                avoidSkillBuff = lastedAffectList[i];
                break;
            }
        }

        // Control effects come from the resisted detail for this squad, not from detail.
        PkSkillDetail skillDef = skill.ParseResistSkillDetail(squadName);
        if (skillDef.stun > 0)
        {
            //防住技能
            if (avoidSkillBuff == null)
            {
                MarkOneSkill("stun");
                // With a percentAttack effect pending, the stun icon is still set but the stun
                // animation is skipped. Silence below works the same way.
                if (String.IsNullOrEmpty(skillDef.percentAttack))
                {
                    aniArmy.PlayAni_Use_Stun();
                }
            }
            else
            {
                avoidSkillBuff.chanceCounter++;
            }
            
        }
        if ( skillDef.freeze > 0)
        {
            if (avoidSkillBuff == null)
            {
                MarkOneSkill("freeze");
                aniArmy.PlayAni_Use_Freeze();
            }
            else
            {
                avoidSkillBuff.chanceCounter++;
            }
            
        }
        if (skillDef.silence > 0)
        {
            if (avoidSkillBuff == null)
            {
                MarkOneSkill("silence");
                if(String.IsNullOrEmpty(skillDef.percentAttack))
                {
                    aniArmy.PlayAni_Use_Silence();
                }
            }
            else
            {
                avoidSkillBuff.chanceCounter++;
            }
        }

        // Once blocking has used the buff up so that isValid is false, its icon is force-cleared.
        // The list entry stays until lastedAffectClean or CleanupBuff removes it.
        if (avoidSkillBuff != null && !avoidSkillBuff.isValid)
        {
            ClearSkill("avoidSkillHurt",true);
        }

        if (detail.AvoidMagicHurt > 0)
        {
            aniArmy.PlayAni_Use_AvoidMagic();
            MarkOneSkill("avoidMagic");
        }

        if (detail.TriggerPossibleAdd < 0)
        {
            MarkOneSkill("skillDown");
            aniArmy.PlayAni_Use_Debuff();
        }
        else if (detail.TriggerPossibleAdd > 0)
        {
            MarkOneSkill("skillUp");
            aniArmy.PlayAni_Use_Buff();
        }

        int debuffPurify = detail.AntiProtect;
        // A dodge still passes on its own AntiProtect, so a dodged skill can still mark
        // AntiProtect.
        if (dodgeSkill != null)
            debuffPurify += dodgeSkill.skillDetail.AntiProtect;

        if (debuffPurify > 0)
        {
            MarkOneSkill("AntiProtect");
            aniArmy.PlayAni_Use_Silence();
        }

        if (detail.Purify > 0)
        {
            CleanupDebuff();
            aniArmy.PlayAni_Use_CutHP();
        }

        if (detail.Dispel > 0)
        {
            CleanupBuff();
            aniArmy.PlayAni_Use_CutHP();
        }

        // A positive value is used as fixedRound, so the icon shows even though continueRound is
        // 0. A negative value force-clears it.
        if (detail.Imprecation > 0)
        {
            MarkOneSkill("imprecation", 0, detail.Imprecation);
        }
        else if (detail.Imprecation < 0)
        {
            ClearSkill("imprecation", true);
        }

        // The round count here goes in as continueRound.
        if (detail.AntiRevive > 0)
        {
            MarkOneSkill("AntiRevive", detail.AntiRevive);
        }
        else if (detail.AntiRevive < 0)
        {
            ClearSkill("AntiRevive", true);
        }

        // Writes skill.subType onto the skill's own lastSkillDetail object before merging it, and
        // the merge keys on that subtype. The icon's round count comes from the merged result, so
        // a rejected replacement (lastRound 0) shows no icon.
        PKSkillLastedDetail skillBuff = skill.IsSkillDodge(squadName) ? null : skill.lastSkillDetail;
        if (skillBuff != null)
        {
            skillBuff.skillSubtype = skill.subType;
            PKSkillLastedDetail lastedEffect = AddLastedAffect(skillBuff, skill.priority);
            int round = lastedEffect.lastRound;

            if (skill.subType == "Rejuvenation")
            {
                MarkOneSkill("rejuvenation", round);
            }
            else if (skill.subType == "Bleeding")
            {
                MarkOneSkill("bleeding", round);
            }
            else if (skill.subType == "Poison")
            {
                MarkOneSkill("poisoned", round);
            }
            else if (skill.subType == "Enrage")
            {
                MarkOneSkill("enrage", round);
                UpdateATK(lastedEffect.RoundATK);
            }
            else if (skill.subType == "Curse")
            {
                MarkOneSkill("curse", round);
                UpdateATK(lastedEffect.RoundATK);
            }
            else if (skill.subType == "AvoidSkillHurt")
            {
                MarkOneSkill("avoidSkillHurt", round);
            }
            else if (skill.subType == "Divine")
            {
                MarkOneSkill("divine", round);
            }
        }

        // The chosen HP animation still plays when a dodge zeroes the HP change just below.
        if (callback != null)
            callback();

        //技能防住伤害
        if(dodgeSkill != null)
            normalHurtHp = 0;

        // A zero change still updates the bar and SetLife but shows no number animation.
        this.UpdateHP(normalHurtHp);
    }

    /// <summary>
    /// Applies one round's HP tick from a lasted effect, with the matching up or down animation. A
    /// zero tick plays no animation.
    /// </summary>
    public void playAniLastedAffect(int roundHP)
    {
        if (roundHP > 0)
        {
            aniArmy.PlayAni_Use_AddHP();
        }
        else if (roundHP < 0)
        {
            aniArmy.PlayAni_Use_CutHP();
        }
        this.UpdateHP(roundHP);
    }

    public void playAniFeedback(PKFeedback skillFeedback)
    {
        if (skillFeedback.HP > 0)
        {
            aniArmy.PlayAni_Use_AddHP();
        }
        else if (skillFeedback.HP < 0)
        {
            aniArmy.PlayAni_Use_CutHP();
        }
        this.UpdateHP(skillFeedback.HP);
    }

    /// <summary>
    /// Shows the revive combo, then after a 2000 delay passed to FPSDisplay.SetTimeout restores HP,
    /// shows the mask again and notifies the force. The HP change goes through SetLife, so mIsDead
    /// becomes false when Revive is positive.
    /// </summary>
    public void Revive(PkSkill combo)
    {
        ShowMask(false);
        this.EnableCombo(combo);
        aniArmy.PlayAni_Use_Riveve();

        FPSDisplay.SetTimeout((int)(2000), ()=>{
            if(combo.comboShouldRemove)
            {
                DisableCombo();
            }

            UpdateHP(combo.skillDetail.Revive);
            ShowMask();
            manager.OnArmyRevive();
        });
        
    }

    public void EnableCombo(PkSkill combo)
    {
        // Cleared first so that a combo with no matching slot leaves nothing for DisableCombo to
        // clear.
        activeCombo = null;
        aniArmy.PlayAni_ShowComboInfo(combo, manager.GetActor());
        for (int i = 0; i < 4; ++i)
        {
            ComboItemView view = comboTable.GetItem(i);
            if (view.data != null && view.data.skill == combo.skill)
            {
                activeCombo = view;
                view.PlayAni(2);
                break;
            }
        }
    }

    public void DisableCombo()
    {
        if (activeCombo != null)
        {
            
            ArmyComboVO comboVo = activeCombo.data as ArmyComboVO;
            // Combos whose skill types include HPEffect, ATKEffect, HPMax or ATKMax keep their
            // slot. Any other active combo slot is emptied.
            if(comboVo != null && comboVo.skillType.Length > 0 )
            {
                for(int i=0;i< comboVo.skillType.Length ; ++i)
                {
                    string skill = comboVo.skillType[i];
                    if(skill == "HPEffect" 
                        || skill == "ATKEffect"
                        || skill == "HPMax" 
                        || skill == "ATKMax"  )
                    {
                        return;
                    }
                }
            }

            activeCombo.SetContent(null);
        }
    }

    /// <summary>
    /// Advances the round-based effects (Rejuvenation, Bleeding, Poison, Divine, AvoidSkillHurt) by
    /// one round and drops those that are no longer valid. The loop runs backwards so RemoveAt does
    /// not skip the next entry. Their icons are then cleared through the parameterless
    /// ClearSkillIcon.
    /// </summary>
    public void lastedAffectClean()
    {
        for (int i = lastedAffectList.Count - 1;i >= 0;--i)
        {
            if (lastedAffectList[i].skillSubtype == "Rejuvenation"
                || lastedAffectList[i].skillSubtype == "Bleeding"
                || lastedAffectList[i].skillSubtype == "Poison"
                || lastedAffectList[i].skillSubtype == "Divine"
                ||lastedAffectList[i].skillSubtype == "AvoidSkillHurt" )
            {
                lastedAffectList[i].roundCounter ++;
                if (!lastedAffectList[i].isValid)
                {
                    lastedAffectList.RemoveAt(i);
                }
            }
        }

        for (int i = 0;i < skillTable.items.Count;++i)
        {
            ComboItemView view = skillTable.items[i];
            if(view.mSkillType == "rejuvenation" 
                ||view.mSkillType == "bleeding"
                ||view.mSkillType == "poisoned"
                ||view.mSkillType == "avoidSkillHurt"
                ||view.mSkillType == "divine")
                view.ClearSkillIcon();
        }
    }

    public void Attack()
    {
        string action = manager.GetActor() == "self" ? "ArmyAttack" : "EnemyAttack";
        aniArmy.PlayAni_ArmyAction(action);
    }

    /// <summary>
    /// Ends an attack turn. Icons other than the lasting ones are cleared. Every lasted effect with
    /// a non-zero RoundATK advances one round, and an expired one gives its attack change back. For
    /// example, attack 80 on a base of 100 with an expiring -20 effect returns to 100.
    /// </summary>
    public void AttackClearup()
    {
        aniArmy.Clean();

        for (int i = 0; i < skillTable.items.Count;++i)
        {
            ComboItemView view = skillTable.items[i];
            if(view.mSkillType != "avoidHurt" 
                    && view.mSkillType != "avoidMagic"
                    && view.mSkillType != "rejuvenation"
                    && view.mSkillType != "bleeding"
                    && view.mSkillType != "poisoned"
                    && view.mSkillType != "avoidSkillHurt"
                    && view.mSkillType != "divine")
                view.ClearSkillIcon();
        }

        // Stays true only when no lasted effect changes attack. Attack then snaps back to the base
        // value, which drops any change that was not tracked in the list.
        bool buffAll = true;

        for(int i = lastedAffectList.Count - 1;i > -1;--i)
        {
            if(lastedAffectList[i].RoundATK != 0)
            {
                buffAll = false;
                lastedAffectList[i].roundCounter++;
                if (!lastedAffectList[i].isValid)
                {
                    UpdateATK(-lastedAffectList[i].RoundATK);
                    lastedAffectList.RemoveAt(i);
                }
            }
        }

        if(buffAll)
            RestoreATK();
    }
    
    public void Defend()
    {
        ShowMask(false);
        aniArmy.PlayAni_Attack();
        aniArmy.PlayAni_ArmyAction("ArmyDefend");
    }

    /// <summary>
    /// The avoidHurt icon survives the defence only when the caller passes true.
    /// </summary>
    public void DefendClearup(bool bAvoidHurt)
    {
        ShowMask();
        aniArmy.Clean();
        if (!bAvoidHurt)
        {
            ClearSkill("avoidHurt");
        }
        
    }

    /// <summary>
    /// Dispel: every effect with positive RoundATK is removed and its gain undone, whatever its
    /// subtype. Rejuvenation and AvoidSkillHurt are removed as well. Matching buff icons are
    /// force-cleared.
    /// </summary>
    private void CleanupBuff()
    {
        for (int i = lastedAffectList.Count - 1; i >= 0; --i)
        {
            if (lastedAffectList[i].RoundATK > 0)
            {
                UpdateATK(-lastedAffectList[i].RoundATK);
                lastedAffectList.RemoveAt(i);
            } 
            else if(lastedAffectList[i].skillSubtype == "Rejuvenation"
                  || lastedAffectList[i].skillSubtype == "AvoidSkillHurt" )
            {
                lastedAffectList.RemoveAt(i);
            }
        }

        for (int i = 0; i < skillTable.items.Count; ++i)
        {
            ComboItemView view = skillTable.items[i];
            if (view.mSkillType == "atk+"
                || view.mSkillType == "avoidHurt"
                || view.mSkillType == "avoidMagic"
                || view.mSkillType == "enrage"
                || view.mSkillType == "rejuvenation" 
                || view.mSkillType == "avoidSkillHurt")
                view.ClearSkillIcon(true);
        }
    }

    /// <summary>
    /// Purify mirrors CleanupBuff for negative attack effects and for Bleeding, Poison and Divine,
    /// undoing each attack loss. The curse icon is force-cleared, and Curse list entries with
    /// negative RoundATK go through the attack branch.
    /// </summary>
    private void CleanupDebuff()
    {
        for (int i = lastedAffectList.Count - 1; i >= 0; --i)
        {
            if(lastedAffectList[i].RoundATK < 0)
            {
                UpdateATK(-lastedAffectList[i].RoundATK);
                lastedAffectList.RemoveAt(i);
            }
            else if (lastedAffectList[i].skillSubtype == "Bleeding"
                  || lastedAffectList[i].skillSubtype == "Poison"
                  || lastedAffectList[i].skillSubtype == "Divine")
            {
                lastedAffectList.RemoveAt(i);
            }
        }

        for (int i = 0; i < skillTable.items.Count; ++i)
        {
            ComboItemView view = skillTable.items[i];
            if (view.mSkillType == "atk-"
                || view.mSkillType == "stun"
                || view.mSkillType == "freeze"
                || view.mSkillType == "silence"
                || view.mSkillType == "AntiProtect"
                || view.mSkillType == "bleeding" 
                || view.mSkillType == "poisoned" 
                || view.mSkillType == "curse"
                || view.mSkillType == "imprecation" 
                || view.mSkillType == "divine" )
                view.ClearSkillIcon(true);
        }
    }

    /// <summary>
    /// Only exactly zero counts as dead, which UpdateHP's clamp makes reachable. Every call with 0
    /// disables the army in its force and plays the death sound again.
    /// </summary>
    private void SetLife(int hp)
    {
        mIsDead = hp == 0;
        Utils.SetLabel(lb_hp, hp);
        if (mIsDead)
        {
            manager.SetDisable(this);
            SoundHelper.PlaySFX("SFX/TeamDeath", 1);
        }
    }

    /// <summary>
    /// Running HP and attack, seeded from status in SetContent and changed only by UpdateHP,
    /// UpdateATK and RestoreATK.
    /// </summary>
    private int mLastHP;
    private int mLastATK;

    public bool mIsDead;

    /// <summary>
    /// 受伤害血量动态变化
    /// </summary>
    /// <param name="hurtHP"></param>
    public void UpdateHP(int hurtHP, bool bAni = true)
    {
        // Clamped to the range 0 to maxHP. With maxHP 500, 450 plus 100 gives 500, but the
        // floating text still shows the raw +100.
        mLastHP += hurtHP;
        mLastHP = Mathf.Max(0, Mathf.Min(mLastHP, mArmy.status.maxHP));
        hpStat.sliderValue = mLastHP / (float)mArmy.status.maxHP;
        SetLife(mLastHP);
        if (bAni && hurtHP != 0)
        {
            aniArmy.PlayAni_AddHP_Text(hurtHP);
        }
    }

    /// <summary>
    /// Limits a cut so attack cannot go below zero. With mLastATK 30, -50 becomes -30 and -10 stays
    /// -10. Positive values pass through unchanged.
    /// </summary>
    public int GetRealCutATK(int hurtAtk)
    {
        int realHurtAtk = hurtAtk;

        if (mLastATK + hurtAtk < 0)
        {
            realHurtAtk = -mLastATK;
        }
        return realHurtAtk;
    }

    /// <summary>
    /// 攻击力改变
    /// </summary>
    public void UpdateATK(int hurtAtk)
    {
        // The running attack is floored at zero. Its colour compares it with the base: green
        // above, red below, white when equal.
        mLastATK += hurtAtk;
        mLastATK = Mathf.Max(0, mLastATK);
        aniAtk.number = mLastATK;
        int diff = mLastATK - mArmy.status.ATK;
        aniAtk.lb_number.color = diff == 0 ? Color.white : 
            diff > 0 ? Color.green : Color.red;
    }

    /// <summary>
    /// 攻击力变化作废
    /// </summary>
    public void RestoreATK(){
        // Resets attack and colour to the base without touching lastedAffectList.
        mLastATK = mArmy.status.ATK;
        aniAtk.number = mLastATK;
        aniAtk.lb_number.color = Color.white;
    }

    private Soldier GetSoldierById(int id)
    {
        // Returns the first soldier whose card id matches, or null for empty soldiers and unknown
        // ids.
        return mSoldiers.Find(s =>
        {
            return s.data != null && s.data.id == id;
        });
    }

    public GameObject Copy()
    {
        // Clones the soldier root with no parent, so whoever calls this owns the new object.
        return Instantiate(soldierRoot) as GameObject;
    }

    public void ShowMask(bool flag = true)
    {
        go_mask.SetActive(flag);
        go_mask_soldier.SetActive(flag);

        // The soldier mask is sized even when it is being hidden. Its x scale becomes the
        // soldiers' combined width plus one, with y kept and z set to 1.
        Bounds bounds=NGUIMath.CalculateRelativeWidgetBounds(soldierRoot.transform);
        float w=bounds.size.x;
        Vector3 scale = go_mask_soldier.transform.localScale;
        go_mask_soldier.transform.localScale = new Vector3(w+1, scale.y,1);
    }

    #region 技能相关动画

    public void PlayAttackAnim(string _skill, Vector2 _attacker, Vector2 _suffer)
    {
        // Wraps the single target in an array so both overloads share one path.
        PlayAttackAnim(_skill, _attacker, new Vector2[] { _suffer });
    }

    /// <summary>
    /// 播放攻击动画
    /// </summary>
    public void PlayAttackAnim(string _skill, Vector2 _attacker, Vector2[] _suffer)
    {
        aniArmy.PlayAttackAnim(_skill, _attacker, _suffer);
    }

    private void UpdateAnimtaionSpeed()
    {
        if (aniAction == null)
            return;

        // Every clip on aniAction gets the shared FightingContext speed. Without the Animation
        // component, nothing changes.
        foreach (AnimationState state in aniAction)
        {
            state.speed = (float)BaseSingleton<FightingContext>.Instance.PvpSpped;
        }
    }

    #endregion
}
