using UnityEngine;

/** Effect layer of an army (or boss) in battle: skill effects, floating HP numbers, combo banner, and the owner's Animation. */
public class AniArmy : MonoBehaviour
{
	public Animation ani_army_action;	// the owner's animation, set by Army / BossForce
	public GameObject ani_combo;		// combo banner
	public UILabel lb_combo;
	public UILabel lb_hp;
	public AniAttack ani_attack;
	public EffectObject ani_addhp;
	public EffectObject ani_cuthp;
	public EffectObject ani_buff;
	public EffectObject ani_debuff;
	public EffectObject ani_avoidmagic;
	public EffectObject ani_stun;
	public EffectObject ani_freeze;
	public EffectObject ani_silence;
	public EffectObject ani_revive;

	/** false while the state is rebuilt (e.g. buffs at battle start): effects are skipped. */
	public bool valid = true;

	public void Reset()
	{
		valid = true;
		Clean();
	}

	/** Hides the combo banner, the HP number and stops the running effects. */
	public void Clean()
	{
		if (ani_combo != null) ani_combo.SetActive(false);
		if (lb_hp != null) lb_hp.gameObject.SetActive(false);
		EffectObject[] effects = { ani_addhp, ani_cuthp, ani_buff, ani_debuff, ani_avoidmagic, ani_stun, ani_freeze, ani_silence, ani_revive };
		for (int i = 0; i < effects.Length; ++i)
		{
			if (effects[i] != null) effects[i].Stop();
		}
	}

	private void PlayEffect(EffectObject effect)
	{
		if (valid && effect != null)
			effect.Play();
	}

	public void PlayAni_Use_AddHP() { PlayEffect(ani_addhp); }
	public void PlayAni_Use_CutHP() { PlayEffect(ani_cuthp); }
	public void PlayAni_Use_Buff() { PlayEffect(ani_buff); }
	public void PlayAni_Use_Debuff() { PlayEffect(ani_debuff); }
	public void PlayAni_Use_AvoidMagic() { PlayEffect(ani_avoidmagic); }
	public void PlayAni_Use_Stun() { PlayEffect(ani_stun); }
	public void PlayAni_Use_Freeze() { PlayEffect(ani_freeze); }
	public void PlayAni_Use_Silence() { PlayEffect(ani_silence); }
	public void PlayAni_Use_Riveve() { PlayEffect(ani_revive); }

	/** Plays the effect bundle named after a percent-attack skill type on this army. */
	public void ShowSkillEffect(string type)
	{
		if (valid && !string.IsNullOrEmpty(type))
			EffectObject.CreateEffectObj(type, gameObject).Play();
	}

	/** Sends the skill's effect from the attacker to each target (world positions). */
	public void PlayAttackAnim(string skill, Vector2 attacker, Vector2[] suffer)
	{
		if (!valid || string.IsNullOrEmpty(skill) || suffer == null)
			return;
		for (int i = 0; i < suffer.Length; ++i)
		{
			EffectObject effect = EffectObject.CreateEffectObj(skill, gameObject);
			effect.transform.position = new Vector3(attacker.x, attacker.y, effect.transform.position.z);
			Vector3 target = transform.InverseTransformPoint(new Vector3(suffer[i].x, suffer[i].y, effect.transform.position.z));
			TweenPosition.Begin(effect.gameObject, 0.8f, target);
			effect.Play();
		}
	}

	public void PlayAni_Attack()
	{
		if (valid && ani_attack != null)
			ani_attack.Play();
	}

	public void PlayAni_ArmyAction(string action)
	{
		if (ani_army_action != null)
			ani_army_action.Play(action);
	}

	/** Floating HP change: green "+n" for heals, red "-n" for damage. */
	public void PlayAni_AddHP_Text(int hp)
	{
		if (!valid || lb_hp == null || hp == 0)
			return;
		lb_hp.text = hp > 0 ? "+" + hp : hp.ToString();
		lb_hp.color = hp > 0 ? Color.green : Color.red;
		lb_hp.gameObject.SetActive(true);
	}

	/** Shows the banner with the combo's name; its side is placed by Army.Init. */
	public void PlayAni_ShowComboInfo(PkSkill combo, string actor)
	{
		if (!valid || combo == null || ani_combo == null)
			return;
		if (lb_combo != null)
			lb_combo.text = DataStr.getString("skill.name." + combo.skill);
		ani_combo.SetActive(true);
	}
}
