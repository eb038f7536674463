/*
 * Boss side of a battle. It shows the boss image, name, level and an animated HP bar, and plays
 * boss animations through an AniArmy child created in Awake. Attack and Defend apply the round's
 * HP change and raise their end events after one second. ShowSkillList walks the round's combos or
 * skills one at a time, about 3.5 seconds each. For each skill it runs the targeted side's
 * UseSkill, applies the skill's HP feedback to this boss, and raises the list end event after the
 * last one. lastHp stays clamped to 0..maxHp.
 */
using UnityEngine;
using System.Collections;

public class BossForce : BaseForce {
    
    public HpSlider slider_hp;
    public UILabel lb_bossName;
    public UILabel lb_bossHP;
    public OTA_UITexture ota_boss;
    /// <summary>
    /// Starts at 1 so the HP fraction has a non-zero divisor before SetContent sets the real
    /// maximum.
    /// </summary>
    public int maxHp = 1;
    public int lastHp = 0;
    public Animation ani;
    public EffectObject go_smokeRoot;
    public AniArmy aniArmyPrefab;
    protected AniArmy aniArmy = null;
    public UILabel lb_bossLv;

    public ArmySkill skillPanel;

    [SerializeField]
    private ComboTableView m_bufferTable;

    /// <summary>
    /// Index of the skill currently shown in mSkills. ShowSkillList resets it to 0.
    /// </summary>
    private int nSkill;
    private PkSkill[] mSkills;

    private void Awake() {

        if (go_smokeRoot != null)
        {
            go_smokeRoot.Stop();
        }

        // The helper is parented under this boss at a fixed offset and shares the boss Animation,
        // so its army actions play on the boss model.
        aniArmy = Instantiate(aniArmyPrefab) as AniArmy;
        aniArmy.transform.parent = gameObject.transform;
        aniArmy.transform.localPosition = new Vector3(0f, -250f, -100f);
        aniArmy.transform.localScale = Vector3.one;
        aniArmy.ani_army_action = ani;
    }

    void OnDisable() {
        if (go_smokeRoot != null)
        {
            go_smokeRoot.Stop();
        }
    }

    public override void SetContent(BattleInfoVO data) {
        base.SetContent(data);

        // Stun counters left from earlier data are cleared before new data is shown.
        CleanSkillBuff();

        aniArmy.Reset();
        aniArmy.Clean();
        // The boss texture is chosen by image id, using the OTA resource version looked up for
        // that id, and is stretched to a fixed size.
        string boss_id = data.boss.imgID.ToString();
        int otaResVersion = GDSProxy.Instance.GetOTAResVersion(boss_id, "1");
        ota_boss.SetBossRes(boss_id, otaResVersion, AssetPoolId.DEFAULT);
        ota_boss.transform.localScale = new Vector3(541, 761, 1);

        string boss_name = DataStr.getString("card.name." + data.boss.cardId);
        PrideRo.Utils.SetLabel(this.lb_bossName, boss_name);
        PrideRo.Utils.SetLabel(this.lb_bossHP, data.boss.HP);
        PrideRo.Utils.SetLabel(this.lb_bossLv, data.boss.level);

        maxHp = data.boss.maxHP;
        lastHp = data.boss.HP;

        // For example, maxHP 2000 and HP 500 give 0.25, and HpSlider animates the bar toward it.
        slider_hp.sliderValue = 1.0f * lastHp / maxHp;
        ani.transform.localScale = Vector3.one;
    }

    public override void Attack( BaseForce defender ) {
        aniArmy.PlayAni_ArmyAction("BossAttack");

        // Positive feedback plays the add-HP animation and negative plays the cut-HP one; zero
        // plays neither. The value is then added to boss HP.
        if( null != mRound.attackFeedback ) {
            if( mRound.attackFeedback.HP > 0 ) {
                aniArmy.PlayAni_Use_AddHP();
            } else if( mRound.attackFeedback.HP < 0 ) {
                aniArmy.PlayAni_Use_CutHP();
            }

            UpdateHP( mRound.attackFeedback.HP );
        }
        // The end event fires after one second, and the attack sound plays only after the event.
        StartCoroutine(WaitForAttackEnd());
    }

    public IEnumerator WaitForAttackEnd() {
        yield return new WaitForSeconds(1f);
        OnAttackEnd();

        SoundHelper.PlaySFX("SFX/Boss/Attack");
    }

    public override void Defend() {
        aniArmy.PlayAni_Attack();
        aniArmy.PlayAni_ArmyAction("BossDefend");
        // hurtHP is added as given, so a negative value lowers boss HP.
        UpdateHP( mRound.hurtHP );
        StartCoroutine(WaitForDefendEnd());
    }

    public IEnumerator WaitForDefendEnd() {
        yield return new WaitForSeconds(1);
        OnDefendEnd();
    }

    public override void UpdateHP(int hurtHP, bool bAni=true ) {

        // For example, with maxHp 1000 and lastHp 200, a hurtHP of -350 gives -150, which is
        // clamped to 0. Any result above the maximum stops at 1000.
        lastHp += hurtHP;
        lastHp = Mathf.Max( 0, Mathf.Min( lastHp, maxHp ));
        slider_hp.sliderValue = 1.0f * lastHp / maxHp;

        PrideRo.Utils.SetLabel( this.lb_bossHP, lastHp);

        // A zero change, or a call with bAni false, updates the bar and label without the floating
        // number.
        if ( bAni && hurtHP != 0) {
            aniArmy.PlayAni_AddHP_Text( hurtHP );
        }

    }

    public override void ShowSkillList( string type ) {
        // Any type other than "combo" selects the round's skills.
        mSkills = "combo" == type ? mRound.combos : mRound.skills;
        this._showNextSkill(true);
    }

    private void _showNextSkill (bool bFirst = false) {
        // The first call restarts at 0 and later calls advance by one. With 2 skills the indices
        // go 0, 1, then 2 ends the list; an empty list ends at once.
        nSkill = bFirst == true ? 0 : ++nSkill;
        if (nSkill >= mSkills.Length) {
            this.OnShowSkillListEnd();
        }
        else {
            StartCoroutine(ShowCardSkill(mSkills[nSkill]));
        }
    }

    /// <summary>
    /// Per skill: army animation, wait 0.8 s, skill panel, wait 1.5 s, effect, wait 1.2 s, then
    /// this coroutine starts the next skill.
    /// </summary>
    public IEnumerator ShowCardSkill (PkSkill skill) {
        aniArmy.PlayAni_ArmyAction("BossSkill");
        yield return new WaitForSeconds(0.8f);
        skillPanel.ShowSkill(skill, GetActor(),false);
        yield return new WaitForSeconds(1.5f);

        ShowSkillEffect(skill);
        yield return new WaitForSeconds(1.2f);
        _showNextSkill(false);
    }

    public void ShowSkillEffect(PkSkill skill)
    {
        // A skill whose target team is "boss" runs on this force, and any other team runs on
        // opponent. Feedback HP is then applied to this boss whichever side was targeted.
        BaseForce force = skill.targetTeam == this.GetActor() ? this : this.opponent;
        force.UseSkill(skill);
        if (null != skill.skillFeedback)
        {
            for (int i = 0; i < skill.skillFeedback.Length; ++i)
            {
                if (skill.skillFeedback[i].HP > 0)
                {
                    aniArmy.PlayAni_Use_AddHP();
                }
                else if (skill.skillFeedback[i].HP < 0)
                {
                    aniArmy.PlayAni_Use_CutHP();
                }
                UpdateHP(skill.skillFeedback[i].HP);
            }
        }
    }

    /// <summary>
    /// The main detail is handled first, then each entry of its showList. With no detail, neither
    /// runs.
    /// </summary>
    public override void UseSkill( PkSkill skill ) {
        SkillHandler( skill.skillDetail );
        AoeSkillHandler( skill.skillDetail != null ? skill.skillDetail.showList : null );
    }

    #region SkillEffect

    void SkillHandler(PkSkillDetail _skillDetail)
    {
        if (null == _skillDetail)
            return;
        PkSkillDetail detail = _skillDetail;
        // UpdateHp only plays the heal or damage animation. The later UpdateHP changes the value
        // and shows the number.
        UpdateHp(detail.HP);
        SkillBuffHandler(detail);
        // An ATK of 0 or below plays the debuff animation.
        if (detail.ATK > 0)
        {
            aniArmy.PlayAni_Use_Buff();
        }
        else
        {
            aniArmy.PlayAni_Use_Debuff();
        }

        UpdateHP(detail.HP);
    }

    #endregion



    /// <summary>
    /// Plays the death animation, and starts the smoke effect when one is assigned.
    /// </summary>
    public override void OnDefeated() {
        StartCoroutine( PlayBossDieAni() );
        
        if (go_smokeRoot != null)
        {
            go_smokeRoot.Play();
        }
    }

    public IEnumerator PlayBossDieAni() {
        ani.Rewind();
        ani.Play("BossDie");
        // The death sound is delayed 0.625 s into the animation.
        yield return new WaitForSeconds(0.625f);
        SoundHelper.PlaySFX("SFX/Boss/Death");
    }

    public void OnReborn() {
        StartCoroutine( PlayBossRebornAni() );   
    }

    public IEnumerator PlayBossRebornAni() {
        ani.Rewind();
        ani.Play("BossReborn");
        yield break;
    }

    /// <summary>
    /// Animation-only counterpart of UpdateHP: it picks heal, damage or nothing by the sign of the
    /// value.
    /// </summary>
    void UpdateHp(int _updateHp)
    {
        if (_updateHp > 0)
        {
            aniArmy.PlayAni_Use_AddHP();
        }
        else if (_updateHp < 0)
        {
            aniArmy.PlayAni_Use_CutHP();
        }
    }

    void AoeSkillHandler(PkSkillHasTarget[] showList)
    {
        if (null == showList)
            return;
        foreach (PkSkillHasTarget item in showList)
        {
            this.SkillHandler(item);
        }
    }

    void CleanSkillBuff()
    {
        m_bufferTable.Clear(false);
    }

    /// <summary>
    /// Only stun is tracked. A positive stun value sets the stun row's round count in the buff
    /// table.
    /// </summary>
    void SkillBuffHandler(PkSkillDetail skillDetail)
    {
        if (null == skillDetail)
            return;
        if (skillDetail.stun > 0)
        {
            m_bufferTable.UpdateSkillRouds("stun", skillDetail.stun);
        }
    }


}
