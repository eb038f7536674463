/*
 * Plays the local player's side of a recorded battle on three squad views. Awake builds the views,
 * SetContent fills them from the battle data, and Prepare picks the squad that acts in the current
 * round. BaseFighting then calls one phase at a time: embattle, lasted affects, combos, skills,
 * attack, defend, revive and retreat. Each phase starts tweens, timeouts or coroutines, and waits
 * are divided by the PvP speed factor. When a phase finishes it raises its matching On*End
 * callback so the driver can move on. The fields fighter and mRound must be set by Prepare before
 * any of these phases run.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class ArmyForce : BaseForce
{
	#region fields

	/// <summary>
	/// Holds exactly three views after InitSelf; list index equals Army.mIndex and maps to
	/// "squad1".."squad3" through ParseSquadName.
	/// </summary>
	protected List<Army> armyViews;
	/// <summary>
	/// Chosen by Prepare for the current round; every attack, defend, skill and lasted-affect phase
	/// acts on this view.
	/// </summary>
	protected Army fighter;

	public Army armyPrefab;
	public ArmySkill skillPanel;
	public PlayerFightingPanelView fightingView;

	/// <summary>
	/// The row is the focused squad and the column is the squad being placed. FocusOn multiplies
	/// the value by (maxScale - 1) * armyWidth to shift squads away from the enlarged one.
	/// </summary>
	private float[,] offsetTB =
		new float[,] {
		{0.5F, 0.75F, 0.25F},
		{-0.25F, 0, 0.25F},
		{-0.25F, -0.75F, -0.5F}
	}; //[阵形][位置] 偏移系数

	/// <summary>
	/// The focused squad uses this scale, and the other two get (3 - 1.35) / 2 = 0.825, so the
	/// three scales still add up to 3.
	/// </summary>
	private float maxScale = 1.35F;
	private float armyWidth = 310F;
	/// <summary>
	/// Tween durations are in seconds; Embattle and Retreat convert them to milliseconds for
	/// FPSDisplay timeouts.
	/// </summary>
	private float mFocusDuration = 0.1F;
	private float mFocusLostDuration = 0.05F;

	/// <summary>
	/// The skill chain's state: nSkill indexes mSkills, and mIsCombo picks both the coroutine used
	/// and the end callback.
	/// </summary>
	private int nSkill;
	private bool mIsCombo;
	private PkSkill[] mSkills;
	
	/// <summary>
	/// The revive barrier: nRevive counts revives started in ReviveByType, and iRevive counts
	/// completions reported through OnArmyRevive.
	/// </summary>
	private int iRevive;
	private int nRevive;

	#endregion

	#region BaseForce

	public override string GetActor()
	{
		return "self";
	}

	/// <summary>
	/// Every coroutine wait below is divided by this factor, so a value of 2 halves all delays.
	/// </summary>
	private int m_accelerator{get{return BaseSingleton<FightingContext>.Instance.PvpSpped;}}

	#endregion

	#region self functions

	public void Awake()
	{
		InitSelf();
	}

	/// <summary>
	/// Spaces the views 320 units apart (x = -320, 0, 320) with z = 0, -1, -2, starts them at 0.9
	/// scale, and links each one back to this force.
	/// </summary>
	private void InitSelf()
	{
		armyViews = new List<Army>();

		for (int i = 0; i < 3; i++)
		{
			Army army = Instantiate(armyPrefab) as Army;
			army.transform.parent = transform;
			army.transform.localPosition = new Vector3(320 * (i - 1), 0, -i);
			army.transform.localScale = new Vector3(0.9F, 0.9F, 1F);
			army.mIndex = i;
			army.squadName = ParseSquadName(i);
			army.Init(this);
			armyViews.Add(army);
		}
	}

	public virtual ArmyVO[] GetArmyList()
	{
		return mBattle.selfSquads;
	}

	public virtual ArmyComboVO[][] GetComboList()
	{
		return mBattle.selfCombos;
	}

	public virtual PkSkill[][] GetBuffList()
	{
		// Falls back to three null entries so that buffs[i] in SetContent stays in range.
		return mBattle.selfBuffs ?? new PkSkill[3][];
	}

	public override void SetContent(BattleInfoVO vo)
	{
		base.SetContent(vo);

		ArmyVO[] squads = GetArmyList();
		ArmyComboVO[][] combos = GetComboList();
		PkSkill[][] buffs = GetBuffList();

		// Only the first three squads are shown, and a squad with no cards is hidden. Views past
		// squads.Length keep their earlier content.
		int max = Mathf.Min(squads.Length, 3);
		for (int i = 0; i < max; i++)
		{
			armyViews[i].SetContent(squads[i], combos[i], buffs[i]);
			armyViews[i].gameObject.SetActive(squads[i].cards.Length > 0);
		}
	}

	public Army GetFighter()
	{
		return fighter;
	}

	/// <summary>
	/// The side this force plays in the round decides whether the attacking or the defending squad
	/// name becomes the fighter.
	/// </summary>
	public override void Prepare(PkRound round)
	{
		mRound = round;
		if (mRound.attackTeam == GetActor())
		{
			fighter = GetArmyByName(mRound.attackSquad);
		}
		else
		{
			fighter = GetArmyByName(mRound.defendSquad);
		}
	}

	public override void Embattle() 
	{
		FocusOn(fighter.mIndex);
		// The end fires 100 ms of focus tween plus 400 ms later, which is 500 ms in total and not
		// scaled by the PvP speed.
		FPSDisplay.SetTimeout((int)(mFocusDuration * 1000 + 400), () => OnArmyEmbattle());
	}

	public void OnArmyEmbattle()
	{
		OnEmbattleEnd();
	}

	public override void Attack(BaseForce defender)
	{
		fighter.Attack();
		if (mRound.attackFeedback != null)
			fighter.playAniFeedback(mRound.attackFeedback);
		// The attack end is signalled on a fixed delay, not when the animation finishes.
		StartCoroutine(WaitForAttackEnd());
	}

	public IEnumerator WaitForAttackEnd()
	{
		yield return new WaitForSeconds(0.15f / m_accelerator);
		OnAttackEnd();
		SoundHelper.PlaySFX("SFX/Attack/Slash");
	}

	public override void DoAttackClean()
	{
		StartCoroutine(WaitForAttackClean());
	}

	public IEnumerator WaitForAttackClean()
	{
		yield return new WaitForSeconds(0.25f / m_accelerator);
		fighter.AttackClearup();
	}

	public override void Defend()
	{
		fighter.Defend();
		// The HP bar animates together with the defend animation. BaseFighting assigns
		// doDefendHandler only on the host, to flash the hurt mask.
		fighter.UpdateHP(mRound.hurtHP, bAni: true);
		if (doDefendHandler != null)
		{
			doDefendHandler();
		}
		StartCoroutine(WaitForDefendEnd());
	}

	public IEnumerator WaitForDefendEnd()
	{
		yield return new WaitForSeconds(1f / m_accelerator);
		OnDefendEnd();
	}

	public override void DoDefendClean()
	{
		StartCoroutine(WaitForDefendClean());
	}

	public IEnumerator WaitForDefendClean()
	{
		yield return new WaitForSeconds(0.25f / m_accelerator);
		fighter.DefendClearup(mRound.avoidHurt);
	}

	public override void checkLastedAffect()
	{
		StartCoroutine(WaitForLastedAffectEnd());
	}

	/// <summary>
	/// Plays each per-round HP change 2 s apart (three entries at speed 1 take 6 s), then cleans
	/// up. A null roundHP goes straight to cleanup.
	/// </summary>
	public IEnumerator WaitForLastedAffectEnd()
	{
		if (mRound.roundHP != null)
		{
			for (int i = 0; i < mRound.roundHP.Length; i++)
			{
				fighter.playAniLastedAffect(mRound.roundHP[i]);
				yield return new WaitForSeconds(2f / m_accelerator);
			}
		}
		fighter.lastedAffectClean();
		OnLastedAffectEnd();
	}

	public void OnSkillsEnd()
	{
		if (mIsCombo)
		{
			OnUseComboListEnd();
		}
		else
		{
			OnShowSkillListEnd();
		}
	}

	public override void ShowSkillList(string type)
	{
		// Any type other than "combo" is treated as card skills.
		mIsCombo = (type == "combo");
		mSkills = mIsCombo ? mRound.combos : mRound.skills;

		_showNextSkill(true);
	}

	private void _showNextSkill(bool bFirst = false)
	{
		// The first call resets the index to 0, and later calls pre-increment it. Each
		// ShowCardSkill or main ShowSquadCombo calls back here when it is done, forming a chain,
		// and an empty list ends at once.
		nSkill = bFirst ? 0 : ++nSkill;
		if (nSkill >= mSkills.Length)
		{
			OnSkillsEnd();
			return;
		}

		if (mIsCombo)
		{
			StartCoroutine(ShowSquadCombo(mSkills[nSkill], fighter));
		}
		else
		{
			StartCoroutine(ShowCardSkill(mSkills[nSkill], fighter));
		}
	}

	/// <summary>
	/// At speed 1 with normal speed and no boss handler, the waits are 0.3 + 1 + 1 + 1.2 = 3.5 s
	/// before the passive skills run.
	/// </summary>
	public IEnumerator ShowCardSkill(PkSkill skill, Army fightArmy)
	{
		fightArmy.MoveSoldier(skill.card, true);

		// A boss handler replaces the 0.3 s pause with 2 s. At non-normal speed without a boss
		// handler there is no opening pause.
		if (showSkillinBossFightingHandler != null )
		{
			showSkillinBossFightingHandler();
			yield return new WaitForSeconds(2f / m_accelerator);
		}
		else if(BaseSingleton<FightingContext>.Instance.IsNormalSpeed)
		{
			yield return new WaitForSeconds(0.3f / m_accelerator);
		}

		if (mBattle.gvgBattle != null)
		{
			fightingView.StarClassAnim(skill, opponent);
		}

		yield return new WaitForSeconds(1f /m_accelerator);
		skillPanel.ShowSkill(skill, GetActor());

		yield return new WaitForSeconds(1f /m_accelerator);
		ShowSkillEffect(skill, fightArmy);

		yield return new WaitForSeconds(1.2f /m_accelerator);
		yield return StartCoroutine(ShowPassiveSkills(skill.passiveSkills));

		_showNextSkill();
	}

	/// <summary>
	/// isMain is false when this runs for a passive skill, so it does not advance the main skill
	/// chain.
	/// </summary>
	public IEnumerator ShowSquadCombo(PkSkill skill, Army fightArmy, bool isMain = true)
	{
		if (mBattle.gvgBattle != null)
		{
			fightingView.StarClassAnim(skill, opponent);
		}

		yield return new WaitForSeconds(1f /m_accelerator);
		fightArmy.EnableCombo(skill);
		yield return new WaitForSeconds(1f /m_accelerator);
		if (skill.comboShouldRemove)
		{
			fightArmy.DisableCombo();
		}
		if(skill.skillDetail != null && skill.skillDetail.percentAttack != null)
		{
			// A boss target gives one end position. Otherwise each targeted squad name is mapped
			// to that view's world position as a Vector2.
			if(skill.targetTeam == "boss")
			{
				var _target = GetSkillTarget (skill) as BossForce;
				fightArmy.PlayAttackAnim(skill.skillDetail.percentAttack, fightArmy.transform.position, _target.transform.position);
			}else
			{
				var _target = GetSkillTarget (skill) as ArmyForce;
				var _targetArmys = Array.ConvertAll(skill.targetSquad, _squad => (Vector2)_target.GetArmyByName(_squad).transform.position);
				fightArmy.PlayAttackAnim(skill.skillDetail.percentAttack, fightArmy.transform.position, _targetArmys);
			}
			yield return new WaitForSeconds(0.8f /m_accelerator);
		}
		ShowSkillEffect(skill, fightArmy);
		yield return new WaitForSeconds(1.2f /m_accelerator);
		yield return StartCoroutine(ShowPassiveSkills(skill.passiveSkills));
		if (isMain)
			_showNextSkill();
	}

	public IEnumerator ShowPassiveSkills(PkSkill[] passiveSkills)
	{
		// Each passive skill finishes before the next starts, because of yield return
		// StartCoroutine.
		for (int i = 0; passiveSkills != null && i < passiveSkills.Length; i++)
		{
			// `as` binds tighter than `?:`, so only the opponent is cast. An opponent that is not
			// an ArmyForce yields null and the skill is skipped.
			var passiveForce = passiveSkills[i].passiveTeam == GetActor() ? this : opponent as ArmyForce;
			if (passiveForce == null )
				continue;
			var passiveArmy = passiveForce.GetArmyByName(passiveSkills[i].passiveSquad);
			if (passiveArmy == null)
				continue;
			yield return StartCoroutine(passiveForce.ShowSquadCombo(passiveSkills[i], passiveArmy, false));
		}
	}

	public BaseForce GetSkillTarget(PkSkill skill)
	{
		return skill.targetTeam == GetActor() ? this : opponent;
	}

	/// <summary>
	/// The target force plays the effect on its own squads, and feedback animations play on the
	/// caster.
	/// </summary>
	public void ShowSkillEffect(PkSkill skill, Army fightArmy)
	{
		var target = GetSkillTarget(skill);
		target.UseSkill(skill);
		if (skill.skillFeedback != null)
			for (int i = 0; i < skill.skillFeedback.Length; i++)
				fightArmy.playAniFeedback(skill.skillFeedback[i] );
	}

	/// <summary>
	/// Despite the names, beAttacked is the opponent's attacking squad and plays the attack, while
	/// toAttack is this force's first targeted squad and takes the hit, using the nested round's
	/// hurtHP and feedback.
	/// </summary>
	private void ForceAttack(PkSkill skill)
	{
		if(skill.skillDetail.extraAttack.action)
		{
			Army toAttack = GetArmyByName(skill.targetSquad[0]);
			Army beAttacked = (((ArmyForce)opponent).GetArmyByName(mRound.attackSquad));

			PkRound round = skill.skillDetail.extraAttack;

			beAttacked.MarkOneSkill("atk+", 1, 0);
			beAttacked.Attack();
			//patch for extra Attack
			toAttack.Defend();
			toAttack.UpdateHP(round.hurtHP, bAni: true);
			if (round.attackFeedback != null)
				beAttacked.playAniFeedback(round.attackFeedback);
			if (doDefendHandler != null)
				doDefendHandler();
		}

	}

	/// <summary>
	/// With a showList, each entry animates its own target squads and the method returns before the
	/// extra-attack check. Otherwise every squad in targetSquad animates and the extra attack may
	/// follow.
	/// </summary>
	public override void UseSkill(PkSkill skill)
	{
		if(skill.skillDetail != null && skill.skillDetail.showList != null)
		{
			PkSkillHasTarget[] hasTargets = skill.skillDetail.showList;
			for(int i = 0, size = hasTargets.Length; i < size; i++ )
			{
				PkSkillHasTarget hasTarget = hasTargets[i];
				foreach (string squad in hasTarget.targetSquad)
				{
					var targetArmy = GetArmyByName(squad);
					targetArmy.PlayAniSkill(skill, hasTarget);
				}
			}
			return;
		}else {
			for (int i = 0; i < skill.targetSquad.Length; i++)
			{
				Army targetArmy = GetArmyByName(skill.targetSquad[i]);
				targetArmy.PlayAniSkill(skill);
			}
		}

		if( skill.skillDetail.extraAttack != null )
		{
			this.ForceAttack(skill);
		}
	}

	public override void Retreat()
	{
		LoseFocus();
		FPSDisplay.SetTimeout((int)(mFocusLostDuration * 1000), () => OnArmyRetreat());
	}

	public void OnArmyRetreat()
	{
		OnRetreatEnd();
	}

	public override void Revive()
	{
		PkSkill skill = mRound.Revive;

		// With no revive skill the phase ends here. Otherwise nothing in this method signals the
		// end.
		if(skill != null)
		{
			Army targetArmy = GetArmyByName(skill.targetSquad[0]);
			targetArmy.Revive(skill);
		}else 
		{
			OnReviveEnd();
		}
	}

	/// <summary>
	/// Starts every revive whose type matches and counts them. If none match, the phase ends at
	/// once; otherwise OnArmyRevive must be called once per revive. BaseFighting checks that
	/// RoundRevives is non-null before calling.
	/// </summary>
	public override void ReviveByType(string type)
	{
		iRevive=0;
		nRevive = 0;

		for (int i = 0; i < mRound.RoundRevives.Length; i++)
		{
			if (mRound.RoundRevives[i].skillDetail.ReviveType == type)
			{

				Army targetArmy = GetArmyByName(mRound.RoundRevives[i].targetSquad[0]);
				targetArmy.Revive(mRound.RoundRevives[i]);
				nRevive++;
			}
		}

		if (nRevive <= 0) {
			OnReviveEnd ();
		}
	}

	public void OnArmyRevive()
	{
		// With two matching revives, the second call makes 2 >= 2 and ends the phase.
		if (++iRevive >= nRevive)
		{
			OnReviveEnd();
		}
	}

	#endregion

	#region protected

	/// <summary>
	/// Null, empty or unknown names all map to index 0, so GetArmyByName always indexes inside the
	/// list.
	/// </summary>
	private int ParseSquadIndex(string str)
	{
		str = string.IsNullOrEmpty(str) ? "squad1" : str;
		Dictionary<string, int> dict = new Dictionary<string, int>()
		{
			{ "squad1", 0 },
			{ "squad2", 1 },
			{ "squad3", 2 }
		};
		return dict.ContainsKey(str) ? dict[str] : 0;
	}

	/// <summary>
	/// Indices outside 0..2 fall back to "squad1".
	/// </summary>
	private string ParseSquadName(int index)
	{
		Dictionary<int, string> dict = new Dictionary<int, string>()
		{
			{ 0, "squad1" },
			{ 1, "squad2" },
			{ 2, "squad3" }
		};
		return dict.ContainsKey(index) ? dict[index] : dict[0];
	}

	protected Army GetArmyByName(string str)
	{
		int index = ParseSquadIndex(str);
		return armyViews[index];
	}

	/// <summary>
	/// Indices outside 0..2 are ignored. For focus 0 and squad 0, x = 0.5 * 0.35 * 310 + (-1) * 320
	/// = -265.75, and only the unfocused squads are masked.
	/// </summary>
	public void FocusOn(int focusIndex)
	{
		if (focusIndex < 0 || focusIndex >= 3)
			return;

		for (int i = 0; i < 3; i++)
		{
			Army view = armyViews[i];

			float transformX = offsetTB[focusIndex, i] * (maxScale - 1)
			                   * armyWidth + (i - 1) * 320;
			float transformY = 0;
			float transformScale = (i == focusIndex) ? maxScale : ((3 - maxScale) / 2) ;

			TweenPosition.Begin(view.gameObject, mFocusDuration * 1,
			                                        new Vector3(transformX, transformY, -i)
			                                       );
			TweenScale.Begin(view.gameObject, mFocusDuration * 1, new Vector3(transformScale, transformScale, 1));

			armyViews[i].ShowMask(!(i == focusIndex));
		}

	}

	/// <summary>
	/// Returns the views to 320-unit spacing at scale 1, not the 0.9 set in InitSelf, and masks all
	/// three.
	/// </summary>
	public void LoseFocus()
	{
		for (int i = 0; i < 3; i++)
		{
			Army view = armyViews[i];
			float transformX = (i - 1) * 320;
			float transformY = 0;
			float transformScale = 1;
			TweenPosition.Begin(view.gameObject, mFocusLostDuration * 1,
			                                    new Vector3(transformX, transformY, -i)
			                                   );
			TweenScale.Begin(view.gameObject, mFocusLostDuration * 1,
			                                    new Vector3(transformScale, transformScale, 1)
			                                  );

			armyViews[i].ShowMask(true);
		}
	}

	public void SetDisable(Army view)
	{
	}

	/// <summary>
	/// Active views tween y from fromY to toY and keep their x and z. Inactive views jump straight
	/// to toY so they line up if shown later.
	/// </summary>
	public void PlayMoveAction(float duration,float fromY, float toY )
	{
		for(int i = 0; i < armyViews.Count; i++)
		{
			if(armyViews[i].gameObject.activeSelf) {
				var panelTransform = UITweener.Begin<TweenPosition>(armyViews[i].gameObject, duration);
				Vector3 from = armyViews[i].transform.localPosition;
				from.y = fromY;
				panelTransform.from = from;
				from.y = toY;
				panelTransform.to = from;
			}else{
				Vector3 v = armyViews[i].transform.localPosition;
				v.y = toY;
				armyViews[i].transform.localPosition = v;
			}
		}
	}

	#endregion
}
