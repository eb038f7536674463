/*
 * Guild-boss variant of BossForce. It loads the texture from the boss asset pool and reports each
 * HP change as a bar fraction through OnHpChanged. On defeat it fades the texture with a colour
 * tween instead of playing the death animation and smoke.
 */
using UnityEngine;
using System.Collections;
using System;

public class GuildBossForce : BossForce 
{
    public Action<float> OnHpChanged;
	public TweenColor bossTextureTween;
    
	public override void SetContent(BattleInfoVO data) 
	{
		// base.SetContent is not called, so the buff table and aniArmy.Clean are untouched and no
		// level label is set.
		this.mBattle = data;
		
		aniArmy.Reset();
		
		string boss_id = data.boss.imgID.ToString();
        int otaResVersion = GDSProxy.Instance.GetOTAResVersion(boss_id, "1");
        ota_boss.SetBossRes(boss_id, otaResVersion, AssetPoolId.BOSS);
        ota_boss.transform.localScale = new Vector3(541,761,1);
		
		string boss_name = DataStr.getString( "card.name." + data.boss.cardId );
		PrideRo.Utils.SetLabel( this.lb_bossName, boss_name );
		PrideRo.Utils.SetLabel( this.lb_bossHP, data.boss.HP );
		
		this.maxHp = data.boss.maxHP;
		this.lastHp = data.boss.HP;

		this.slider_hp.sliderValue = 1.0f * this.lastHp / this.maxHp;
		ani.transform.localScale = Vector3.one;
		
		bossTextureTween.ResetToBegin();
		this.bossTextureTween.enabled = false;
	}
	
	public override void UpdateHP( int hurtHP, bool bAni=true )
	{
		this.lastHp += hurtHP;

        this.lastHp = Mathf.Max( 0, Mathf.Min( this.lastHp, this.maxHp ));
		
		this.slider_hp.sliderValue = 1.0f * this.lastHp / this.maxHp;
        PrideRo.Utils.SetLabel(this.lb_bossHP, this.lastHp);
		
		if ( bAni && hurtHP != 0 ) {
			this.aniArmy.PlayAni_AddHP_Text( hurtHP );
		}
		if (null != OnHpChanged)
		{
			// Passes the slider's clamped target fraction; for example, 300 of 1000 gives 0.3.
			OnHpChanged(this.slider_hp.sliderValue);
		}
	}
	
	public override void OnDefeated()
	{
		StartCoroutine( PlayBossDieAni() );
	}
	
	/// <summary>
	/// This hides the base coroutine rather than overriding it. It runs because this class's
	/// OnDefeated calls it directly.
	/// </summary>
	public new IEnumerator PlayBossDieAni()
	{
		// a more smooth dissapper effect
		this.bossTextureTween.ResetToBegin();
		this.bossTextureTween.Play(true);
		yield return new WaitForSeconds( 0.625f );
		SoundHelper.PlaySFX("SFX/Boss/Death");
	}
}
