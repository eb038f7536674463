/*
 * Plays back a recorded battle between two forces, host and guest. SetBattleData must run before
 * Play. Each round picks an attacker and a defender, then runs a fixed list of step methods by
 * name through reflection. Each force raises its end event when a step finishes, and InitForce
 * routes all of those events to OnStepEnd, which runs the next step or, 400 ms after the last one,
 * the next round. The end of the rounds, a skip or a fatal error leads to the result panel and the
 * save, replay, exit and skip events.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Collections;
using UnityEngine;

public class BaseFighting : MonoBehaviour
{
	public event EventHandler<SimpleEventArgs> pkSaveHandler;
	public event EventHandler<SimpleEventArgs> pkReplayHandler;
	public event EventHandler<SimpleEventArgs> pkEndHandler;
	public event EventHandler<SimpleEventArgs> pkSkipHandler;
	public GameObject btnSkip;

	public BaseForce host;
	public BaseForce guest;
	public bool canSave;

	public GameObject go_result;
	public ShowBattleResult resultPrefab;
	private ShowBattleResult showResult;

	public BattleInfoVO data;
	public UISprite hurtMask;
	
	#region field

	/// <summary>
	/// Index of the current step in mStepFuncs; do_prepare resets it each round.
	/// </summary>
	private int mStep;
	private int mRoundIndex;
	private PkRound mRound;
	private BaseForce attacker;
	private BaseForce defender;

	/** 战斗中跳过标识*/
	protected SkipType mSkipFlag = SkipType.None;

	/// <summary>
	/// Once set, no further round starts and OnRoundsEnd shows no result.
	/// </summary>
	private bool bFatalError = false;

	public Action<string> eventHandler;
	public string winSound;

	/// <summary>
	/// The order here is the order of steps in a round. Each name must be a public method of this
	/// type, because GetType().GetMethod finds public members only. An unmatched name logs an error
	/// and never calls OnStepEnd, so the round stalls.
	/// </summary>
	private string[] mStepFuncs = new[]{

				"do_embattle",
				"do_checkLastedAffect",
				"do_reviveRoundHP",
				"do_useCombos",
				"do_reviveCombo",
				"do_showSkills",
				"do_reviveSkill",
				"do_attack",
				"do_attackClean",
				"do_defend",
				"do_defendClean",
				"do_reviveDefend",
				"do_retreat"
			};

	#endregion

	#region methods

	public virtual void Awake()
	{
		InitFighting();
	}

	private void InitFighting()
	{
		InitForce(host);
		InitForce(guest);
		host.opponent = guest;
		guest.opponent = host;
		// Only the host's defend triggers the red hurt flash.
		host.doDefendHandler = onHostDefent;
		InitResult();
		AssetPool.Instance.Release(AssetObjectPoolId.DEFAULT);
		
		PrideRo.Utils.BindButtonClickEvent(btnSkip, "OnSkip", gameObject);
	}

	public void onHostDefent()
	{
		Vector3 scaleVale = new Vector3(UIRoot.screenWidth,UIRoot.screenHeight,1f)/5;
		if(hurtMask != null) {
			hurtMask.transform.localScale = scaleVale;
			StartCoroutine (hideHurtMask ());
		}
	}

	/// <summary>
	/// Shows the mask, blinks it off for 0.1 s, then fades alpha from 1.0 to 0 in 11 steps, 0.02 s
	/// apart.
	/// </summary>
	IEnumerator hideHurtMask(){
		hurtMask.alpha = 1;
		hurtMask.gameObject.SetActive (true);
		yield return new WaitForSeconds (0.1f);
		hurtMask.gameObject.SetActive (false);
		yield return new WaitForSeconds (0.1f);
		hurtMask.gameObject.SetActive (true);
		float step = 0.1f;
		for( int i = 10; i >= 0;i --){
			yield return new WaitForSeconds(0.02f);
			hurtMask.alpha = step * i ;
		}
	}
	
	protected void InitResult()
	{
		showResult = Instantiate(resultPrefab) as ShowBattleResult;
		showResult.transform.parent = go_result.transform;
		showResult.transform.localPosition = Vector3.zero;
		showResult.transform.localScale = Vector3.one;
		showResult.gameObject.SetActive(false);

		showResult.onSaveHandler += OnPkSave;
		showResult.onReplayHandler += OnPkReplay;
		showResult.onExitHandler += OnPkEnd;
	}

	/// <summary>
	/// Every end event of both forces advances the same step counter, so a force must raise exactly
	/// one end per step it handles, or steps are skipped or stall.
	/// </summary>
	protected void InitForce(BaseForce force)
	{
		force.embattleEndHandler += OnStepEnd;
		force.attackEndHandler += OnStepEnd;
		force.defendEndrHandler += OnStepEnd;
		force.retreatEndHandler += OnStepEnd;
		force.useComboListEndHandler += OnStepEnd;
		force.reviveEndHandler += OnStepEnd;
		force.showSkillListEndHandler += OnStepEnd;
		force.lastedAffectEndHandler += OnStepEnd;
	}

	public virtual void SetBattleData(BattleInfoVO vo)
	{
		showResult.gameObject.SetActive(false);
		data = vo;
		host.SetContent(data);
		guest.SetContent(data);

		btnSkip.gameObject.SetActive(1 != 0 && !DServerConnection.enableFTEServer);
	}

	public void Play()
	{
		bFatalError = false;
		mSkipFlag = SkipType.None;
		mRoundIndex = 0;

		// The first round starts after a 1.5 s delay.
		FPSDisplay.SetTimeout(1500, () => StartOneRound(true));
	}

	private void StartOneRound(bool isBegin = false)
	{
		mRoundIndex = isBegin ? 0 : mRoundIndex + 1;
		// A skip or a fatal error takes effect only at the next round boundary, because the
		// current round's steps keep running.
		if (mRoundIndex >= data.rounds.Length || bFatalError || mSkipFlag != SkipType.None)
		{
			
			OnRoundsEnd();
			return;
		}
		do_prepare();
		ExecStep(0);
	}

	private void OnStepEnd(object sender = null, SimpleEventArgs args = null)
	{
		if (++mStep < mStepFuncs.Length)
		{
			ExecStep(mStep);
		}
		else
		{
			FPSDisplay.SetTimeout(400, () => StartOneRound());
		}
	}

	private void ExecStep(int i)
	{
		if (i < 0 || i >= mStepFuncs.Length)
		{
			return;
		}

		string func = mStepFuncs[i];
		MethodInfo method = GetType().GetMethod(func);
		if (method != null)
		{
			method.Invoke(this, null);
		}
		else
		{
			HDebug.LogError("no such function: " + func + "\n");
		}
	}

	private void do_prepare()
	{
		mStep = 0;
		mRound = data.rounds[mRoundIndex];
		// The "self" team maps to host; the defender is whichever force is not the attacker.
		attacker = mRound.attackTeam == "self" ? host : guest;
		defender = (attacker == guest) ? host : guest;

		attacker.Prepare(mRound);
		defender.Prepare(mRound);
	}

	public void do_embattle()
	{
		attacker.Embattle();
	}

	public void do_checkLastedAffect()
	{
		attacker.checkLastedAffect();
	}

	public void do_showSkills()
	{
		attacker.ShowSkillList("card");
	}

	public void do_useCombos()
	{
		attacker.ShowSkillList("combo");
	}

	public void do_attack()
	{
		// A round without action skips both the attack and the defend step at once.
		if (mRound.action)
		{
			attacker.Attack(defender);
		}
		else
		{
			OnStepEnd();
		}
	}

	public void do_attackClean()
	{
		attacker.DoAttackClean();
		// Advances without waiting, so the cleanup coroutine overlaps the following steps.
		OnStepEnd();
	}

	public void do_defend()
	{
		if (mRound.action)
		{
			defender.Defend();
		}
		else
		{
			OnStepEnd();
		}

	}

	public void do_defendClean()
	{
		defender.DoDefendClean();
		OnStepEnd();
	}

	public void do_reviveRoundHP()
	{
		if (mRound.RoundRevives != null)
		{
			// The roundHP revives run on the attacker; the combo, skill and defend revives run on
			// the defender.
			attacker.ReviveByType("roundHP");
		}
		else
		{
			OnStepEnd();
		}
			
	}

	public void do_reviveCombo()
	{
		if (mRound.RoundRevives != null)
		{
			defender.ReviveByType("combo");
		}
		else
		{
			OnStepEnd();
		}
	}

	public void do_reviveSkill()
	{
		if (mRound.RoundRevives != null)
		{
			defender.ReviveByType("skill");
		}
		else
		{
			OnStepEnd();
		}
	}

	public void do_reviveDefend()
	{
		if (mRound.RoundRevives != null)
		{
			defender.ReviveByType("defend");
		}
		else
		{
			OnStepEnd();
		}
	}

	public void do_retreat()
	{
		attacker.Retreat();
	}

	#endregion

	#region battle

	public void OnFatalError()
	{
		bFatalError = true;
	}

	public virtual void OnSkip()
	{
		btnSkip.gameObject.SetActive(false);
		mSkipFlag = SkipType.Once;
		if (pkSkipHandler != null)
		{
			pkSkipHandler(this, null );
		}
	}

	private void OnRoundsEnd()
	{
		// An inactive object or a fatal error shows no result. An empty winner counts as a draw,
		// which _OnDrawn presents as a defeat.
		if (!gameObject.activeInHierarchy || bFatalError)
		{
			return;
		}
		if (string.IsNullOrEmpty(data.winner))
		{
			StartCoroutine(_OnDrawn());
		}
		else if (data.winner == "self")
		{
			StartCoroutine(_OnVictory());
		}
		else
		{
			StartCoroutine(_OnDefeated());
		}

		// A battle that ended through a skip is recorded through the BI proxy.
		if (mSkipFlag != SkipType.None)
		{
			var biProxy = ApplicationFacade.Instance.RetrieveProxy("BIProxy") as BIProxy;
			biProxy.recordBattleSkipEvent();
		}
	}

	public virtual IEnumerator _OnDrawn()
	{
		StartCoroutine(_OnDefeated());
		yield break;
	}

	public virtual IEnumerator _OnVictory()
	{
		SoundHelper.PauseBG();

		btnSkip.gameObject.SetActive(false);
		guest.OnDefeated();
		SendEventMessage("OnVictory");

		yield return new WaitForSeconds(0.5f);

		var fte = DServerConnection.enableFTEServer;
		// Replay is offered only when a listener exists and the FTE server is off; save also needs
		// canSave and a save listener.
		showResult.SetContent( true, pkReplayHandler != null && !fte, canSave && pkSaveHandler != null && !fte );
		SendEventMessage("OnResult");
		if (!string.IsNullOrEmpty(winSound))
		{
			SoundHelper.PlaySFX(winSound);
		}
		else
		{
			SoundHelper.PlaySFX("SFX/Combat/Victory");
		}
	}

	public virtual IEnumerator _OnDefeated()
	{
		SoundHelper.PauseBG();
		btnSkip.gameObject.SetActive(false);
		SendEventMessage("OnDefeated");
		yield return new WaitForSeconds(0.5f);

		var fte = DServerConnection.enableFTEServer;
		showResult.SetContent(false, pkReplayHandler != null && !fte , canSave && pkSaveHandler != null && !fte );
		SendEventMessage("OnResult");

		SoundHelper.PlaySFX("SFX/Combat/Defeat/Announce");
		yield return new WaitForSeconds(1f);
		SoundHelper.PlaySFX("SFX/Combat/Defeat/Effect");
	}

	public virtual void OnPkEnd(object sender, SimpleEventArgs args )
	{
		if (pkEndHandler != null)
		{
			pkEndHandler(this, null);
		}
	}

	public virtual void OnPkReplay(object sender, SimpleEventArgs args )
	{
		SoundHelper.ContineBG();
		if (pkReplayHandler != null)
		{
			pkReplayHandler(this, null);
		}
	}

	public virtual void OnPkSave(object sender, SimpleEventArgs args )
	{
		if (pkSaveHandler != null )
		{
			pkSaveHandler(this, null);
		}
	}

	public virtual string GetFightingType()
	{
		return "BASE";
	}

	#endregion

	private void SendEventMessage(string msg)
	{
		if (eventHandler != null)
		{
			eventHandler(msg);
		}
	}

	/// <summary>
	/// Any value other than None stops the rounds; this class only ever sets Once.
	/// </summary>
	public enum SkipType
	{
		None = 0,
		Once = 1,
		Muti = 2,
	}
}
