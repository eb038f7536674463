/*
 * Base behaviour for one side of a battle. It stores the battle data, the current round and the
 * opposing side, and offers a set of asynchronous steps: embattle, attack, defend, retreat,
 * revive, combos, skills and lasting effects. Each default step waits FPSDisplay.SetTimeout's
 * 30-unit delay, then calls its matching On...End method, which raises the matching event with
 * this as sender. Callers chain the battle by subscribing to those events. A subclass that
 * overrides a step must call the On...End method itself, or that event's subscribers are never
 * notified.
 */
using UnityEngine;
using System;



public class BaseForce : MonoBehaviour {

    /// <summary>
    /// Round data stored by Prepare. BossForce reads its attack feedback, hurt HP, combos and
    /// skills, so Prepare must run before those steps.
    /// </summary>
    public PkRound mRound;
    public BattleInfoVO mBattle;
    /// <summary>
    /// The other side of the fight. BossForce sends a skill here when the skill's target team
    /// differs from its own actor name.
    /// </summary>
    public BaseForce opponent;
    public Action showSkillinBossFightingHandler;
    public Action doDefendHandler;

    /// <summary>
    /// There is one completion event per step. Each is raised with null arguments, except
    /// showOneSkillEndHandler, which carries the skill.
    /// </summary>
    public event EventHandler<SimpleEventArgs> activeComboListEndHandler;
    public event EventHandler<SimpleEventArgs> defendEndrHandler;
    public event EventHandler<SimpleEventArgs> attackEndHandler;
    public event EventHandler<SimpleEventArgs> embattleEndHandler;
    public event EventHandler<SimpleEventArgs> retreatEndHandler;
    public event EventHandler<SimpleEventArgs> useComboListEndHandler;
    public event EventHandler<SimpleEventArgs> reviveEndHandler;
    public event EventHandler<SimpleEventArgs> lastedAffectEndHandler;
    public event EventHandler<SimpleEventArgs> prepareEndHandler;
    public event EventHandler<SimpleEventArgs> showSkillListEndHandler;
    public event EventHandler<SimpleEventArgs> showOneSkillEndHandler;
    public event EventHandler<SimpleEventArgs> useSkillEndHandler;
    
    public virtual void SetContent(BattleInfoVO vo) {
        mBattle = vo;
    }

    /// <summary>
    /// Prepare only stores the round. prepareEndHandler is raised only through OnPrepareEnd, never
    /// by this method.
    /// </summary>
    public virtual void Prepare(PkRound round) {
        mRound = round;
    }

    /// <summary>
    /// Side name that skills' target teams are compared against. Subclasses override it; for
    /// example, EnemyForce returns "rival".
    /// </summary>
    public virtual string GetActor() {
        return "boss";
    }

    public virtual void ActiveComboList() {
        FPSDisplay.SetTimeout(30, delegate() {
            this.OnActiveComboListEnd();
        });
    }

    /// <summary>
    /// Does nothing here. Subclasses add this signed value to current HP, so a negative value
    /// lowers HP.
    /// </summary>
    public virtual void UpdateHP( int hurtHP, bool bAni=true) { }

    public virtual void Embattle() {
        FPSDisplay.SetTimeout(30, delegate() {
            this.OnEmbattleEnd();
        });
    }

    public virtual void Retreat()
    {
        FPSDisplay.SetTimeout(30, delegate() {
            this.OnRetreatEnd();
        });
    }

    public virtual void Attack( BaseForce defender ) {
        FPSDisplay.SetTimeout(30, delegate() {
            this.OnAttackEnd();
        });        
    }

    public virtual void Defend() {
        FPSDisplay.SetTimeout(30, delegate() {
            this.OnDefendEnd();
        });
    }

    public virtual void Revive() {
        FPSDisplay.SetTimeout(30, delegate() {
            this.OnReviveEnd();
        });
    }

    /// <summary>
    /// The type argument is not read here; this ends exactly like Revive.
    /// </summary>
    public virtual void ReviveByType( string type ) {
        FPSDisplay.SetTimeout(30, delegate() {
            this.OnReviveEnd();
        });
    }

    public virtual void UseComboList() {
        FPSDisplay.SetTimeout(30, delegate() {
            this.OnUseComboListEnd();
        });
    }

    /// <summary>
    /// Defaults to "combo". BossForce shows the round's combos for that value and the round's
    /// skills for any other.
    /// </summary>
    public virtual void ShowSkillList( string type="combo" ) {
        FPSDisplay.SetTimeout(30, delegate() {
            this.OnShowSkillListEnd();
        });
    }

    public virtual void UseSkill( PkSkill skill ) {
        FPSDisplay.SetTimeout(30, delegate() {
            this.OnUseSkillEnd();
        });
    }

    public virtual void checkLastedAffect()
    {
        FPSDisplay.SetTimeout(30, delegate() {
            this.OnLastedAffectEnd();
        });
    }

    /// <summary>
    /// Each On...End method does nothing when no handler is subscribed, so calling it with no
    /// listeners is a no-op.
    /// </summary>
    public virtual void OnLastedAffectEnd()
    {
        if (null != lastedAffectEndHandler)
        {
            Output("lastedAffectEndHandler called");
            lastedAffectEndHandler(this, null);
        }
    }

    public virtual void OnPrepareEnd() {
        if( null != prepareEndHandler ) {
            Output("prepareEndHandler called");
            prepareEndHandler( this, null );
        }
    }

    public virtual void OnActiveComboListEnd() {
        if (null != activeComboListEndHandler) {
            Output("activeComboListEndHandler called");
            activeComboListEndHandler(this, null);
        }
    }

    public virtual void OnUseComboListEnd() {
        if( null != useComboListEndHandler ) {
            Output("useComboListEndHandler called");
            useComboListEndHandler( this, null );
        }
    }

    public virtual void OnEmbattleEnd() {
        if( null != embattleEndHandler ) {
            Output("embattleEndHandler called");
            embattleEndHandler( this, null );
        }
    }

    public virtual void OnRetreatEnd() {
        if (null != retreatEndHandler) {
            Output("retreatEndHandler called");
            retreatEndHandler(this, null);
        }
    }

    public virtual void OnAttackEnd() {
        if( null != attackEndHandler ) {
            Output("attackEndHandler called");
            attackEndHandler( this, null );
        }
    }

    public virtual void OnDefendEnd() {
        if( null != defendEndrHandler ) {
            Output("defendEndrHandler called");
            defendEndrHandler( this, null );
        }
    }

    public virtual void OnReviveEnd() {
        if( null != reviveEndHandler ) {
            Output("reviveEndHandler called");
            reviveEndHandler( this, null );
        }
    }

    public virtual void OnUseSkillEnd() {
        if (null != useSkillEndHandler ) {
            Output("useSkillEndHandler called");
            useSkillEndHandler( this, null );
        }
    }

    public virtual void OnShowSkillListEnd() {
        if( null != showSkillListEndHandler ) {
            Output("showSkillListEndHandler called");
            showSkillListEndHandler( this, null );
        }
    }

    /// <summary>
    /// The skill is wrapped in SimpleEventArgs so listeners can tell which skill finished; it may
    /// be null.
    /// </summary>
    public virtual void OnShowOneSkillEnd(PkSkill skill = null) {
        if( null != showOneSkillEndHandler ) {
            Output("showOneSkillEndHandler called");
            showOneSkillEndHandler( this, new SimpleEventArgs(skill) );
        }
    }

    /// <summary>
    /// Defeat, attack cleanup and defend cleanup have empty defaults for subclasses to fill.
    /// </summary>
    public virtual void OnDefeated() {
    }

    public virtual void DoAttackClean()
    {
    }

    public virtual void DoDefendClean()
    {
    }

    private void Output( string log ) { }

}
