/*
 * Runs the snowball fight screen. It builds a 7 by 12 grid of field views from the battle data and
 * lets the player fill three attack slots from five weapon previews. It sends the attack with a
 * column picked on a slider, then replays the returned rounds as timed animations. SetContent must
 * run before the other entry points, AttackHandler and UpdateHP, because it sets the data, the HP
 * scale and the timestamp they read. The coroutines update the shared data VO in place as fields,
 * HP and shield change, and block touch while a replay runs. SnowballFightUtils turns weapon ids
 * and edition config values into sprite and atlas names.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using DG.Tweening;

namespace SnowballFight{

	public class SnowballFightModule : MonoBehaviour {

		#region SERIALIZABLE PROPERTY
		[SerializeField]
		private UISlider slider_hp;

		[SerializeField]
		private UILabel lab_Hp;

		[Header("BattleField")]
		[SerializeField]
		private GameObject go_feildPrefab;

		[SerializeField]
		private GameObject go_feildContainer;

		[SerializeField]
		private UISlider slider_attackPos;

		[Header("SkillPreview")]
		[SerializeField]
		private SnowballSkillView skillPrefab;

		[SerializeField]
		private GameObject go_skillPreviewContainer;

		/// <summary>
		/// Slot icons for the attack sequence; a sprite's array index is the slot index used by
		/// atkWeapons and atkSequnceID, and clicking it clears that slot.
		/// </summary>
		[SerializeField]
		private UISprite[] spr_skills;

		[SerializeField]
		private TweenPosition tween_skillDetail;

		[Header("Mask")]
		[SerializeField]
		private GameObject go_mask;
		#endregion

		#region PRIVATE PROPERTY

		[Header("Effect")]
		[SerializeField]
		private GameObject go_health;

		[SerializeField]
		private GameObject go_shield;

        [Header("TopStatusBar")]
        [SerializeField]
        private SnowFightTopStatusBar topStatus;

		[SerializeField]
		private CountDown respwanTime;

		[SerializeField]
		private OTA_UITexture ota_sweepItem;

		[SerializeField]
		private TweenPosition tween_refreshTime;

		private AttackEffect[] go_AtkEff;

		private BaseEffect[] go_monsterAtkEff;

		private RewardEffect[] rewardEffects;

		private SnowFightHurtEffect[] hurtEffects;

		/// <summary>
		/// Weapon id per attack slot, 0 meaning empty; a weapon bought for this attack is stored as
		/// id plus SnowballFightUtils.BuyWeaponsOffset, so bought weapon 7 is stored as 1007.
		/// </summary>
		private int[] atkWeapons;

		/// <summary>
		/// Field views in row-major order, index = row * 12 + column, matching data.map and the
		/// string keys of effect dictionaries.
		/// </summary>
		private SnowballField[] arr_battleFields;

		private SnowballSkillView[] arr_skills;

		private SnowballFightVO data;

		/// <summary>
		/// Created or restarted when the buy-combo dialog's toggle is ticked; while it exists and
		/// has not timed out, weapons that need buying skip the dialog.
		/// </summary>
		private TimeWatcher timeWathcer_dontShow;

		private SnowFightEffectManager effectManager;

		/// <summary>
		/// Reward effects started during the current replay; they fly together after the enemy
		/// round and are cleared when the next replay begins.
		/// </summary>
		private List<RewardEffect> moverList;

		private readonly int BattleFiledRow = 7;

		private readonly int BattleFiledColumn = 12;

		private readonly int MaxSkillPreviewCount = 5;

		private readonly int MaxAtkSequenceCount = 3;

		/// <summary>
		/// Weapon id per slot without the purchase offset, used to find the preview occupying a
		/// slot; 0 means empty.
		/// </summary>
		private int[] atkSequnceID = new int[3];

		/// <summary>
		/// Weapon ids whose purchase the player has confirmed; AttackHandler clears the set, so the
		/// prompt comes back on the next attack.
		/// </summary>
		private HashSet<int> alreadyCofirmSkill = new HashSet<int>();

		/// <summary>
		/// Shared 0.1 s pause reused for every short step between animations.
		/// </summary>
		WaitForSeconds seconds = new WaitForSeconds(0.1f);

		/// <summary>
		/// Slider fraction per hit point, 1 / max HP; max 200 gives 0.005, so 150 HP shows as 0.75.
		/// </summary>
		private float hpPercent;

		private bool hasReward = false;

		/// <summary>
		/// Real time of the last SetContent; ShowRespwanTime subtracts the time since then from
		/// data.respawnCountDown.
		/// </summary>
		private float timeStamp;

		private bool bShowSkillDetail = false;

		private Action MaskClickEvent;

		/// <summary>
		/// Mirrors the last DisableTouch call so OnDisable can lift a touch block left by a replay
		/// that stopped midway.
		/// </summary>
		private bool disableTouch = false;

		/// <summary>
		/// Next pooled reward effect to reuse; it wraps around rewardEffects.
		/// </summary>
		private int rewardsIndex;

		/// <summary>
		/// Next pooled hurt effect to reuse; it wraps around hurtEffects.
		/// </summary>
		private int curHurtEffctIndex;
		#endregion

		#region PRIVATE PROPERTY
		private SnowballFightProxy Proxy
		{
			get{
				// Looked up from the facade on every access rather than stored.
				return ApplicationFacade.Instance.RetrieveProxy("snowball_fight_module") as SnowballFightProxy;
			}
		}
		#endregion

		#region MONOBEHAVIOUR METHODS
		// Use this for initialization
		void Start () {
			this.effectManager = new SnowFightEffectManager();
			moverList = new List<RewardEffect>();
			for(int i = 0; i < this.spr_skills.Length; i++){
				// Copied so each delegate keeps its own slot index instead of sharing the loop
				// variable.
				int tempIndex = i;
				UIEventListener.Get(this.spr_skills[i].gameObject).onClick = delegate(GameObject go){
					RemoveSelectedSkill(tempIndex);
				};
			}

			// Three slots; their indexes must line up with atkSequnceID and the slot icons.
			this.atkWeapons = new int[MaxAtkSequenceCount];

            // Effect pools come from fixed child paths and start hidden; PlayerRound,
            // ShowRewardsEffect and SetHurtEffect reuse them in rotation.
            go_AtkEff = transform.FindChild("Center/Effects/Attack").GetComponentsInChildren<AttackEffect>();
            rewardEffects = transform.FindChild("Center/Effects/RewardsEff").GetComponentsInChildren<RewardEffect>();
            hurtEffects = transform.FindChild("Center/Effects/HurtEff").GetComponentsInChildren<SnowFightHurtEffect>();

			this.go_health.SetActive(false);
			this.go_shield.SetActive(false);
			foreach (var itr in this.go_AtkEff) {
				itr.gameObject.SetActive(false);
			}
			foreach (var itr in this.hurtEffects) {
				itr.gameObject.SetActive(false);
			}
			foreach (var itr in this.rewardEffects) {
				itr.gameObject.SetActive(false);
			}

			// Empties every slot and hides its icon; arr_skills is still null here, so no preview
			// is un-marked.
			this.ClearAllAtkSequence();
			respwanTime.prefix = DataStr.getString("snowfight.information.refreshCountdown");
		}

		/// <summary>
		/// Lifts the global touch block if the screen closes during a replay, and drops the
		/// don't-show timer so the buy prompt returns.
		/// </summary>
		private void OnDisable()
		{
			if(disableTouch){
				DisableTouch(false);
			}
			timeWathcer_dontShow = null;
		}

		public void ResetAtkPos()
		{
			// 0.5 * 12 = 6, so the attack column becomes 6.
			slider_attackPos.sliderValue = 0.5f;
		}
		#endregion

		public void FocusOut()
		{
			this.OnMaskClick();
		}

		/// <summary>
		/// A null VO or map sends the go-home notification instead. Otherwise the timestamp, data
		/// and HP scale are stored before anything reads them, and the grid is rebuilt in a
		/// coroutine that ends with CheckData.
		/// </summary>
		public void SetContent(SnowballFightVO battleVO)
		{
            if (battleVO == null || battleVO.map == null)
            {
                OnHomeClick();
                return;
            }
			this.timeStamp = Time.realtimeSinceStartup;
			this.data = battleVO;
			// Must be set before SetHp, which scales the slider with it.
			this.hpPercent = 1f / battleVO.HP.max;
			this.SetHp(battleVO.HP.current, battleVO.HP.shield);

			this.ShowMask(false);
			this.ClearAllAtkSequence();
			this.StartCoroutine(this.CreateBattleFields());
			this.topStatus.SetLevel(this.data.level);
            this.topStatus.WeaponCostId = this.data.weaponItem;
            this.topStatus.SweepCostId = this.data.clearItem;
			this.RefreshTopBar();
			this.ShowRespwanTime(false);
		}

        public void RefreshTopBar()
        {
            topStatus.Refresh();
            this.ota_sweepItem.SetItemRes(data.clearItem);
        }
		/// <summary>
		/// Clears the confirmed purchases before the replay, so bought weapons prompt again on the
		/// next selection.
		/// </summary>
		public void AttackHandler(RoundsVO roundsVO)
		{
			this.alreadyCofirmSkill.Clear();
			this.StartCoroutine(IE_ActtackHandler(roundsVO));
		}

		public void UpdateHP(PlayerHpVO newHP)
		{
			// IncreaseHP adds to the current value before data.HP is replaced: from 0 HP,
			// newHP.current 100 animates to 100, and then data.HP becomes newHP.
			this.StartCoroutine(IncreaseHP(newHP.current));
			this.data.HP = newHP;
		}

		/// <summary>
		/// Returns false when HP is 0 or less, showing the respawn countdown and a buy-HP dialog.
		/// Confirming sends BoughtHpRequest only if HaveEnoughGems passes, and declining sends the
		/// go-home notification. Either answer hides the countdown. Missing data or HP counts as
		/// alive.
		/// </summary>
		public bool CheckHP(){
			if(this.data != null && this.data.HP != null && this.data.HP.current <= 0){
				this.ShowRespwanTime(true);
				ConfirmationExtension.ShowConfimView(
					ConfirmationExtension.GetConfirmationVO(null, null, 3).
					SetInnerString(DataStr.getString("snowfight.information.buyhp", this.data.HP.add, this.data.HP.addPrice)).
					SetConfrimCallBack((bool b) => {
						ShowRespwanTime(false);
						if(b == true){
							if (PlayerInfoProxy.Instance().HaveEnoughGems(data.HP.addPrice, true))
							Proxy.BoughtHpRequest();
						}else{
							ApplicationFacade.Instance.SendNotification("menu_option_go_home");
						}
					}));
				
				return false;
			}
			return true;
		}

		public void HideTime()
		{
			this.ShowRespwanTime(false);
		}
		
		#region ATTACK HANDLERS
		
		/// <summary>
		/// Has an empty body, so the replay-phase calls to it have no effect.
		/// </summary>
		private void SetState(string str, params object[] vals)
		{
		}

		/// <summary>
		/// Replay order: top bar and touch block, reset of rewards and slots, new weapon previews,
		/// player turns, one sleep tick per sleeping monster, monsters waking, enemy attacks, then
		/// rewards flying to the HP label. Touch is released only after RoundsEnd picks between the
		/// next battle and the HP check.
		/// </summary>
		IEnumerator IE_ActtackHandler(RoundsVO roundsVO)
		{
			this.RefreshTopBar();
			this.DisableTouch();
			hasReward = false;
			this.moverList.Clear();
			this.ClearAllAtkSequence();
			// Falls back to the current weapons when the result carries none.
			this.SetWeapons(roundsVO.weapons == null?this.data.weapons:roundsVO.weapons);
			if(roundsVO.rounds != null){
				yield return StartCoroutine(this.PlayerRound(roundsVO.rounds));
				yield return seconds;
			}
			this.RedurceMonsterSleepTime();
			yield return null;
			if(roundsVO.settle != null){
				
				if(roundsVO.settle.effect != null)
					yield return StartCoroutine(this.EnemyWakeup(roundsVO.settle.effect));
				
				if(roundsVO.settle.settle != null)
					yield return StartCoroutine(this.EnemyRound(roundsVO.settle.settle));
			}
			// Rewards fly over about 1 / (2 * fixedDeltaTime) frames: at the default 0.02 step,
			// range grows by 0.04 per frame and passes 1 after about 25 frames.
			if(hasReward){
				yield return new WaitForSeconds(0.5f);
				float range = 0f;
				float delta = Time.fixedDeltaTime * 2;
				while(range <= 1f){
					range += delta;
					foreach(var item in moverList){
						item.Move(range);
					}
					yield return null;
				}
				
				// Each reward carrying HP starts its own heal animation; these aren't awaited, so
				// RoundsEnd can run while they play.
				foreach(var item in moverList){
					if(item.Data.HP > 0)
						this.StartCoroutine(this.IncreaseHP(item.Data.HP));
					item.MoveFinished();
				}
			}
			this.RoundsEnd(roundsVO.IsFinished());
			DisableTouch(false);
		}

		void RoundsEnd(bool isFinished)
		{
			if(isFinished){
				this.ShowNextConfirmation();
			}
			else{
				this.CheckHP();
			}
		}

		/// <summary>
		/// For a turn with an effect map, one pooled attack effect is launched per target, 0.1 s
		/// apart. Each callback decrements effectCount, shows a hurt number on monsters and updates
		/// the field. The loop waits up to 3 s for all callbacks, then applies every target again
		/// with rewards enabled, so reward flights begin here rather than in the callbacks.
		/// </summary>
		private IEnumerator PlayerRound(PlayerTurnVO[] allRounds)
		{
			for(int i=0,len = allRounds.Length;i<len;i++)
			{
				PlayerTurnVO rounds = allRounds[i];
				if(rounds.effect != null)
				{
					this.SetState("Player Rounds -> ATTACK");
					int atkEffIndex = 0;
					int len2 = this.go_AtkEff.Length;
					int effectCount = rounds.effect.Count;
					foreach(var target in rounds.effect)
					{
						int index = int.Parse(target.Key);
						Vector3 pos = this.arr_battleFields[index].transform.position;

						this.go_AtkEff[atkEffIndex].Data = target;
						this.go_AtkEff[atkEffIndex].callback = delegate(object sender, object data) {
							effectCount -- ;
							KeyValuePair<string, FieldVO> info = (KeyValuePair<string, FieldVO>)data;
							SnowballField field = arr_battleFields[int.Parse(info.Key)];
							if(field.mapFieldVO.IsMonster()){
								this.SetHurtEffect(rounds.damage, field.transform.position);
							}
							this.UpdateFeild(info);
						};
						this.go_AtkEff[atkEffIndex].Enter(pos);
						atkEffIndex ++;
						// Wraps the pool index; with 4 pooled effects the fifth target reuses
						// effect 0.
						atkEffIndex = atkEffIndex<len2?atkEffIndex:atkEffIndex%len2;
						yield return seconds;
					}
					float maxTime = 3f;
					// The 3 s limit ends the wait even if some callbacks never arrive.
					while(effectCount > 0 && maxTime >float.Epsilon){
						maxTime -= Time.deltaTime;
						yield return null;
					}
					foreach(var target in rounds.effect)
					{
						this.UpdateFeild(target, true);
					}
					yield return seconds;
				}
				else if(rounds.damage > 0){
					int atkDirection = this.GetAttackPosition();
					Vector3 pos = this.arr_battleFields[atkDirection].transform.position;
					pos.y += 0.5f;
					go_AtkEff[go_AtkEff.Length - 1].AttackDirection(pos);
				}
				if(rounds.HP != 0)
				{
					this.SetState("Player Rounds -> HEALTH");

					yield return StartCoroutine(this.IncreaseHP(rounds.HP));
					yield return seconds;
				}
				if(rounds.shield != 0)
				{
					this.SetState("Player Rounds -> SHIELD");

					yield return StartCoroutine(this.IncreaseShield(rounds.shield));
				}
				yield return seconds;
			}
		}

		/// <summary>
		/// Shows the health effect for 1 s while IE_SetHP, started but not awaited, animates to
		/// current plus count. SetHp runs in IE_SetHP's first step, so data.HP changes before this
		/// coroutine first yields.
		/// </summary>
		private IEnumerator IncreaseHP(int count)
		{
			this.go_health.gameObject.SetActive(true);
			this.StartCoroutine(this.IE_SetHP(this.data.HP.current + count, this.data.HP.shield));

			yield return new WaitForSeconds(1f);
			this.go_health.gameObject.SetActive(false);
		}
		/// <summary>
		/// Same as IncreaseHP for shield; HP is passed unchanged, so the slider target stays where
		/// it is.
		/// </summary>
		private IEnumerator IncreaseShield(int count)
		{
			this.go_shield.gameObject.SetActive(true);
			this.StartCoroutine(this.IE_SetHP(this.data.HP.current, this.data.HP.shield + count));
			yield return new WaitForSeconds(1f);
			this.go_shield.gameObject.SetActive(false);
		}

		/// <summary>
		/// Applies each woken field with rewards enabled and plays WakeUp on it, one field per
		/// frame.
		/// </summary>
		private IEnumerator EnemyWakeup(Dictionary<string,FieldVO> enemys)
		{
			if(enemys == null)
				yield break;
			
			this.SetState("Enemy Rounds -> Wakeup");

			SnowballField curField = null;
			foreach(var single in enemys)
			{
				curField = this.UpdateFeild(single, true);
				curField.PlayerMonsterAnimation(SnowballField.MonsterAnimation.WakeUp);
				yield return null;
			}
		}
		
		/// <summary>
		/// Each enemy attack carries HP and shield deltas, turned into targets first; every source
		/// monster then plays Attack, one per frame. The screen effect scales with the attacker
		/// count: under 4 gives type 0, 4 to 8 type 1, 9 or more type 2. After 1 s and a shake, the
		/// targets are applied at once.
		/// </summary>
		private IEnumerator EnemyRound(EnmyAttackVO[] allRounds)
		{
			if(allRounds == null)
				yield break;
			
			this.SetState("Enemy Rounds -> Attack");
			EnmyAttackVO enmyAttackVO = null;

			SnowballField feild = null;
			int i = 0;
			int len = allRounds.Length;
			while(i < len)
			{
				int index = 0;
				enmyAttackVO = allRounds[i];
				int dmg = 0;
				// Deltas are added to the current values; 50 HP with HP -12 gives 38.
				int curHp = this.data.HP.current + enmyAttackVO.HP;
				int curShield = this.data.HP.shield + enmyAttackVO.shield;

				int count = enmyAttackVO.source.Length;
				int _effectType = 0;
				if(enmyAttackVO.source.Length < 4){
					_effectType = 0;
				}else if(enmyAttackVO.source.Length < 9){
					_effectType = 1;
				}else{
					_effectType = 2;
				}
				foreach(var atkIndex in enmyAttackVO.source)
				{
					feild = this.arr_battleFields[atkIndex];
					
					feild.PlayerMonsterAnimation(SnowballField.MonsterAnimation.Attack);
					int damage = feild.mapFieldVO.ATK;
					count --;
					index ++;
					dmg += damage;
					yield return null;
				}
				float maxTime = 3f;
				while(count > 0 && maxTime > float.Epsilon){
					maxTime -= Time.deltaTime;
					yield return null;
				}
				yield return new WaitForSeconds(1);
				MainContainer._instance.Shake(0.3f);
				effectManager.PlayEffect(_effectType, ()=>{
				});

				this.SetHp(curHp, curShield);
				i++;
			}
		}

		/// <summary>
		/// The shield absorbs first and only the overflow reaches HP: HP 50, shield 10, atk 15
		/// leaves shield -5, so 5 reaches HP for 45, and SetHp clamps the shield to 0. With no
		/// shield, HP takes all of atk.
		/// </summary>
		private void EnemyAttack(int atk)
		{
			int curHp = this.data.HP.current;
			int curShield = this.data.HP.shield;

			if(this.data.HP.shield > 0)
			{
				curShield-=atk;
				atk = curShield<0?-curShield:0;
			}
			curHp -= atk;

			this.SetHp(curHp, curShield);
		}
		
		#endregion

		#region CONSTRUCTORS CallBackS
		
		/// <summary>
		/// Blocks touch, then when any field is non-empty, builds or refreshes the 84 field views;
		/// an all-empty map leaves the grid unchanged. The five skill previews are created once, 90
		/// units apart, and refilled from data.weapons each call, with confirmed purchases tinted.
		/// Ends by lifting the block and running CheckData.
		/// </summary>
		private IEnumerator CreateBattleFields()
		{
			this.DisableTouch();

			yield return null;
			
			if(!this.IsAllFeildClear(this.data.map))
			{
				// Views are rebuilt only when the array is missing or the wrong size; otherwise
				// existing views just get new content.
				if(this.arr_battleFields == null || this.arr_battleFields.Length != BattleFiledRow * BattleFiledColumn)
				{
					while(this.go_feildContainer.transform.childCount > 0) {
						// DestroyImmediate removes the child at once, so childCount drops on each
						// pass.
						DestroyImmediate(this.go_feildContainer.transform.GetChild(0).gameObject);
						yield return null;
					}
					
					GameObject rowContainer = null;
					SnowballField fieldTmp = null;
					
					this.arr_battleFields = new SnowballField[this.BattleFiledRow * this.BattleFiledColumn];
					
					for(int row = 0; row < this.BattleFiledRow; row++)
					{
						rowContainer = GetPerRowContainer(row);
						for(int col = 0; col < this.BattleFiledColumn; col++)
						{
							// Row 2, column 3 gives index 27 at local position (195, -130).
							int index = row * this.BattleFiledColumn + col;
							fieldTmp = NGUITools.AddChild(rowContainer, this.go_feildPrefab).GetComponent<SnowballField>();
							fieldTmp.transform.localPosition = new Vector3(col * 65, -row * 65, 0);
							arr_battleFields[index] = fieldTmp;
							arr_battleFields[index].Index = index;
							arr_battleFields[index].SetContent(this.data.map[index]);
							yield return null;
						}
					}
				}
				else{
					for(int i = 0,len = arr_battleFields.Length;i<len;i++){
						arr_battleFields[i].Index = i;
						arr_battleFields[i].SetContent(this.data.map[i]);
					}
				}
				
				yield return null;
			}
			
			if(this.arr_skills == null)
			{
				this.arr_skills = new SnowballSkillView[this.MaxSkillPreviewCount];
				SnowballSkillView tmp = null;
				for(int i = 0; i < this.MaxSkillPreviewCount; i++)
				{
					tmp = NGUITools.AddChild(this.go_skillPreviewContainer, this.skillPrefab.gameObject).GetComponent<SnowballSkillView>();
					tmp.transform.localPosition = new Vector3(0, -90*i, -5);
					tmp.OnSkillClick += this.SkillSelectedHandler; 
					this.arr_skills[i] = tmp;
				}
			}
			// data.weapons must hold at least five entries here.
			for(int i = 0; i < this.MaxSkillPreviewCount; i++)
			{
				this.arr_skills[i].SetContent(this.data.weapons[i]);
				if (alreadyCofirmSkill != null && alreadyCofirmSkill.Contains(data.weapons[i].id))
                {
                    this.arr_skills[i].SetSkillIconColor(true);
                }
			}
			
			yield return null;
			DisableTouch(false);
			this.CheckData();
		}

		/// <summary>
		/// After a grid load: stop if every battle is finished (that check shows its own dialog),
		/// go to the next battle when all fields are empty, otherwise check HP.
		/// </summary>
		void CheckData()
		{
			if(IsAllFinished()){
				return;
			}
			if(this.IsAllFeildClear(this.data.map)){
				this.ShowNextConfirmation();
			}else{
				this.CheckHP();
			}
		}

		/// <summary>
		/// Shows a one-button dialog each time it returns true.
		/// </summary>
		bool IsAllFinished(){
			if(data.AllFinished())
			{
				ConfirmationExtension.ShowConfimView(ConfirmationExtension.GetConfirmationVOWithOneButton("snowfight.information.player"));
				return true;
			}
			return false;
		}

		#endregion
		private GameObject GetPerRowContainer(int row)
		{
			// Each call adds a new container named by the row number.
			GameObject go = NGUITools.AddChild(this.go_feildContainer);
			go.name = row.ToString();
			return go;
		}
		
		/// <summary>
		/// Fills the first slot whose atkWeapons value is 0 and shows its icon; with every slot
		/// filled nothing changes. Bought weapon 7 is stored as 1007 in atkWeapons and as 7 in
		/// atkSequnceID.
		/// </summary>
		public void SetAtkSequnce(int type, int id, bool isBuyWeapons = false)
		{
			for(int i = 0,len = spr_skills.Length;i<len;i++)
			{
				if(atkWeapons[i] == 0)
				{
					this.spr_skills[i].gameObject.SetActive(true);
					this.spr_skills[i].spriteName = SnowballFightUtils.GetWeaponSpriteName(type);
					if(isBuyWeapons){
						this.atkWeapons[i] = id+SnowballFightUtils.BuyWeaponsOffset;
					}else{
						this.atkWeapons[i] = id;
					}
					atkSequnceID[i] = id;
					break;
				}
			}
		}
		
		/// <summary>
		/// Writes the new FieldVO into both data.map and the field view; a key that fails to parse
		/// gives index 0. With showReward set, a reward field starts a flight toward the HP label
		/// and sets hasReward, so the replay moves it.
		/// </summary>
		private SnowballField UpdateFeild(KeyValuePair<string, FieldVO> pair,bool showReward = false)
		{
			int index;
			int.TryParse(pair.Key, out index);
			FieldVO vo = pair.Value;
			this.data.map[index] = vo;
			this.arr_battleFields[index].SetContent(vo);
			if(showReward && vo.IsReward()){
				this.hasReward = true;
				Vector3 oriPos = arr_battleFields[index].transform.position;
				Vector3 desPos = lab_Hp.transform.position;
				this.ShowRewardsEffect(vo, oriPos, desPos);
			}
			return arr_battleFields[index];
		}
		
		private bool CanAttack()
		{
			// Only true when all three slots hold a non-zero id.
			int count = SnowballFightUtils.CalculateWeaponsCount(this.atkWeapons);
			return count == MaxAtkSequenceCount;
		}
		
		/// <summary>
		/// Sends the slider column and slot ids, offsets included, when all three slots are full;
		/// otherwise opens the skill panel to fill them.
		/// </summary>
		private void OnAttackClick()
		{
			if(this.CanAttack())
			{
				int idx = this.GetAttackPosition();
				Proxy.Attack(idx, this.atkWeapons);
			}else{
				this.ShowSkillDetailPanel(true);
			}
		}
		
		/// <summary>
		/// Hides the slot icon, empties the slot and un-marks the preview whose weapon id was
		/// recorded there; atkSequnceID is reset only when such a preview is found.
		/// </summary>
		private void RemoveSelectedSkill(int index)
		{
			spr_skills[index].gameObject.SetActive(false);
			if(atkWeapons!=null){
				atkWeapons[index] = 0;
			}
			if(arr_skills != null){
				int id = atkSequnceID[index];
				foreach(var sking in arr_skills)
				{
					if(sking.SkillVo.id == id){
						sking.SkillAddINAtkSqeunce(false);
						atkSequnceID[index] = 0;
						break;
					}
				}
			}
		}
		
		
		/// <summary>
		/// With the skill panel closed, a click only opens it. With it open: a weapon already in a
		/// slot is removed. Otherwise, with a free slot, a legal weapon, a confirmed one, or any
		/// weapon while the don't-show timer runs goes straight in. Any other weapon first needs
		/// the buy dialog. No free slot shows an error dialog.
		/// </summary>
		private void SkillSelectedHandler(SnowballSkillView sender)
		{
			if(bShowSkillDetail){
				if(IsAllFinished()){return;}
				int skillId = sender.SkillVo.id;
				int index = FindSkillInAtkSequnce(skillId);
				if (index >= 0 && index < atkSequnceID.Length)
				{
					this.RemoveSelectedSkill(index);
					return;
				}

				if (this.HasEmptyWeapons())
				{
					WeaponVO WeaponVO = sender.SkillVo;
					if((sender.SkillLeagal || this.alreadyCofirmSkill.Contains(sender.SkillVo.id) || (timeWathcer_dontShow != null && !timeWathcer_dontShow.IsTimesUp()))){
						// The purchase offset follows SkillLeagal, so weapons let in by
						// confirmation or the timer are still stored as bought.
						this.SetAtkSequnce(WeaponVO.type, WeaponVO.id, !sender.SkillLeagal);
						sender.SkillAddINAtkSqeunce(true);
					}else{
						ConfirmationExtension.ShowConfimView(ConfirmationExtension.GetConfirmationVO("snowfight.hint.buycombo", data.weaponPrice).
							SetShowToggle().
							SetConfrimCallBack(
							(object view,bool bConfirm) =>
							{
								if(bConfirm)
								{
									alreadyCofirmSkill.Add(sender.SkillVo.id);
									this.SetAtkSequnce(WeaponVO.type, WeaponVO.id, true);
									sender.SkillAddINAtkSqeunce(true);
									ConfirmDialogView confirmView = view as ConfirmDialogView;
									// A ticked toggle starts or restarts the don't-show timer.
									if(confirmView != null && confirmView.IsToggleChecked())
									{
										UpdateDontShowTime();
									}
								}
							}));
					}
				}
				else{
					ConfirmationExtension.ShowConfimView(ConfirmationExtension.GetConfirmationVO("error.10942").SetButtonStatus(1));
				}
			}else{
				this.ShowSkillDetailPanel(!bShowSkillDetail);
			}
		}

		void UpdateDontShowTime()
		{
			// Creates the watcher on first use; later calls restart it with the same argument.
			if(timeWathcer_dontShow == null)
			{
				timeWathcer_dontShow = new TimeWatcher(1);
			}else{
				timeWathcer_dontShow.UpdateTimeWatcher(1);
			}
		}

		private int FindSkillInAtkSequnce(int skillId)
		{
			// Returns the slot holding skillId, or -1 when none does.
			if(atkSequnceID == null)
				return -1;
			int id;
			for(int i = 0;i < atkSequnceID.Length;i++)
			{
				id = atkSequnceID[i];
				if(id == skillId)
				{
					return i;
				}
			}
			return -1;
		}
		
		private void ShowSillDetailPanel()
		{
			this.ShowSkillDetailPanel(!bShowSkillDetail);
		}
		
		/// <summary>
		/// Opening shows the mask, whose click closes the panel again; closing hides the mask and
		/// clears its handler. The tween plays forward to open and backward to close.
		/// </summary>
		private void ShowSkillDetailPanel(bool show)
		{
			bShowSkillDetail = show;
			this.ShowMask(show, ()=>{
				this.ShowSkillDetailPanel(false);
			});
			this.tween_skillDetail.Play(show);
		}

		#region SLIDER CALLBACK METHOD
		
		/// <summary>
		/// Maps the 0..1 slider onto 12 columns: 0.3 gives 3.6, floored to 3; 1.0 gives 12, clamped
		/// to 11. Without a slider the column is 0.
		/// </summary>
		private int GetAttackPosition()
		{
			if(this.slider_attackPos != null)
			{
				float tmpF= this.slider_attackPos.sliderValue * (BattleFiledColumn);
				int idx = Mathf.FloorToInt(tmpF);
				idx = Mathf.Clamp(idx, 0, BattleFiledColumn-1);
				return idx;
			}
			return 0;
		}
		
		#endregion

		#region Action Methods
		
		/// <summary>
		/// Clears all atk sequence.
		/// </summary>
		private void ClearAllAtkSequence()
		{
			for(int i = 0; i < this.MaxAtkSequenceCount; i++)
			{
				this.RemoveSelectedSkill(i);
			}
		}
		
		/// <summary>
		/// Needs arr_skills to exist and at least five weapons.
		/// </summary>
		private void SetWeapons(WeaponVO[] weaponVOs)
		{
			this.data.weapons = weaponVOs;
			for(int i = 0; i < this.MaxSkillPreviewCount; i++)
			{
				this.arr_skills[i].SetContent(weaponVOs[i]);
			}
		}
		IEnumerator IE_SetHP(int newHP, int newShield)
		{
			// Read before SetHp overwrites data.HP, so the bar starts from the old value.
			float currentSliderVal = this.data.HP.current * this.hpPercent;
			this.SetHp(newHP, newShield);

			float targetSliderVal = newHP * this.hpPercent;
			float timer = 0;
			float delta = Time.fixedDeltaTime;
			// The bar lerps over about 1 / fixedDeltaTime frames, about 51 at the default 0.02,
			// while label and data already hold the new values.
			while(timer <= 1f)
			{
				this.slider_hp.sliderValue = Mathf.Lerp(currentSliderVal, targetSliderVal, timer);
				timer += delta;
				yield return null;
			}
		}
		
		/// <summary>
		/// Clamps both values to zero or more, stores them in data.HP and shows "80( 20 )" with a
		/// shield of 20, or just "80" with none.
		/// </summary>
		private void SetHp(int curHp, int shield)
		{
			curHp = Mathf.Max(0, curHp);
			shield = Mathf.Max(0, shield);
			this.slider_hp.sliderValue = curHp * this.hpPercent;
			this.data.HP.current = curHp;
			this.data.HP.shield = shield;
			this.lab_Hp.text = curHp.ToString();

			if(this.data.HP.shield != 0)
				this.lab_Hp.text += "( " + this.data.HP.shield + " )";
		}
		
		///check is all feidl empty if its not empty then return false
		private bool IsAllFeildClear(FieldVO[] allFieldVos)
		{
			// An empty array counts as clear.
			foreach(var itr in allFieldVos)
			{
				if(!itr.IsEmpty())
					return false;
			}
			return true;
		}
		
		private void ShowNextConfirmation()
		{
			Proxy.NextBattle();
		}

		private void OnHomeClick()
		{
			ApplicationFacade.Instance.SendNotification("menu_option_go_home");
		}
		private void OnMaskClick()
		{
			// Runs the handler stored by the last ShowMask(true, ...), if any.
			if(this.MaskClickEvent != null)
			{
				MaskClickEvent();
			}
		}

		private void OnClearClick()
		{
			// Stops here when every battle is finished.
			if(IsAllFinished()){return;}
			Proxy.Clear();
		}

		private void OnRankClick()
		{
			// Opens the rank view with these text keys, then asks the proxy for the list.
			RankRewardConfig config = new RankRewardConfig();
			config.descriptionText = new string[]{"snowfight.rank.desc"};
			config.rankPointText = new string[]{"snowfight.rank.cardRecived"};
			ApplicationFacade.Instance.SendNotification("show_view", config);
			Proxy.GetRankList();
		}
		#endregion
		#region PRIVATE FUNCTION
		/// <summary>
		/// A click handler is kept only while the mask is shown.
		/// </summary>
		private void ShowMask(bool bShow = true, Action clickHandler = null)
		{
			this.go_mask.SetActive(bShow);
			if(bShow){
				MaskClickEvent = clickHandler;
			}else{
				MaskClickEvent = null;
			}
		}

		private bool HasEmptyWeapons()
		{
			// Any slot at 0 or below counts as free; a null array means none is free.
			if(atkWeapons == null){
				return false;
			}
			foreach(int i in atkWeapons){
				if(i <= 0)
					return true;
			}
			return false;
		}

		private void DisableTouch(bool disable = true)
		{
			// Touch blocking is global through MainContainer; the flag lets OnDisable undo it.
			disableTouch = disable;
			MainContainer.DisableTouch(disable);
		}

		private void OnInfoBtnClick()
		{
			ApplicationFacade.Instance.SendNotification("module_feature_help", HelpPages.HELP_TYPE.SNOW_FIGHT);
			// Also shows the respawn countdown alongside the help page.
			this.ShowRespwanTime(true);
		}

		#region effect callback
		/// <summary>
		/// The Vector3 world positions passed in are narrowed to Vector2, dropping z.
		/// </summary>
		private void ShowRewardsEffect(FieldVO vo, Vector2 oriPos, Vector2 desPos)
		{
			rewardEffects[rewardsIndex].SetContent(vo, oriPos, desPos);
			// The same pooled effect can be added again when more rewards arrive than the pool
			// holds.
			moverList.Add(rewardEffects[rewardsIndex]);
			rewardsIndex ++;
			if(rewardsIndex >= rewardEffects.Length){
				rewardsIndex %= rewardEffects.Length;
			}
		}
		#endregion

		/// <summary>
		/// Takes one from the sleep counter of every sleeping monster and refreshes its view;
		/// reaching 0 plays WakeUp, so sleep 2 wakes on the second replay.
		/// </summary>
		private void RedurceMonsterSleepTime()
		{
			for(int i = 0;i < this.data.map.Length;i++)
			{
				if(this.data.map[i].IsMonster() && this.data.map[i].InSleep())
				{
					this.data.map[i].sleep--;
					if(this.data.map[i].sleep == 0)
					{
						this.arr_battleFields[i].PlayerMonsterAnimation(SnowballField.MonsterAnimation.WakeUp);
					}
					arr_battleFields[i].SetContent(this.data.map[i]);
				}
			}
		}

		/// <summary>
		/// Showing sets the countdown to respawnCountDown minus the seconds since SetContent, 60 -
		/// 15 = 45, and plays the tween forward. Hiding plays it backward and deactivates the
		/// countdown when it finishes; without a tween, hiding leaves it active.
		/// </summary>
		private void ShowRespwanTime(bool bShow = true){
			if(bShow){
				respwanTime.gameObject.SetActive(true);
				float tmpTime = Time.realtimeSinceStartup;
				this.respwanTime.CountDownSecond = this.data.respawnCountDown - (tmpTime - this.timeStamp) ;

            }      
			if(tween_refreshTime != null){
				if(bShow){
					tween_refreshTime.onFinished = null;
				}else{
					tween_refreshTime.onFinished = delegate(UITweener tweener) {
						respwanTime.gameObject.SetActive(false);
					};
				}
				tween_refreshTime.Play(bShow);
			}
		}

		/// <summary>
		/// Hurt effects rotate like the reward pool; the position is narrowed to Vector2.
		/// </summary>
		private void SetHurtEffect(int damage, Vector2 position)
		{
			SnowFightHurtEffect effect = hurtEffects[curHurtEffctIndex];
			effect.SetPosition(position);
			effect.SetDamageCount(damage);
			curHurtEffctIndex ++;
			if(curHurtEffctIndex >= hurtEffects.Length){
				curHurtEffctIndex %= hurtEffects.Length;
			}
		}
		#endregion
	}
	#region NEW CLASS DEFINITION

	public class MonsterAnimationVo
	{
		private System.Collections.Specialized.ListDictionary animationList;
	}

	public class AnimationClipVo
	{
		public string Name{get;set;}
		public int Offset{get;set;}
		public int Length{get;set;}
	}
	#endregion

	#region STATIC FUNCTION
	/// <summary>
	/// SnowFightEdtionConfig must be assigned before any name, atlas or animation helper runs,
	/// since they read it without a check.
	/// </summary>
	public static class SnowballFightUtils
	{
		public static readonly int NoWeapons = 0;

		public static readonly int BuyWeaponsOffset = 1000;

		public static SnowFightConfig.EditionConfig SnowFightEdtionConfig = null;

		public static string GetWeaponSpriteName(int type){
			return SnowFightEdtionConfig.weaponType+type.ToString();
		}

		/// <summary>
		/// Counts slots that aren't 0; null or empty input gives 0.
		/// </summary>
		public static int CalculateWeaponsCount(int[] weaponsArray)
		{
			if(weaponsArray == null || weaponsArray.Length == 0)
				return 0;
			int count = 0;
			for(int i = 0, len = weaponsArray.Length;i < len; i++)
			{
				if(weaponsArray[i]!=NoWeapons)
					count++;
			}
			return count;
		}

		/// <summary>
		/// Any id at or above 1000 is treated as bought: 1007 gives 7, while 5 stays 5.
		/// </summary>
		public static int RemoveWeaponIdOffset(int originalId)
		{
			int id = originalId;
			if(originalId>= BuyWeaponsOffset){
				id -= BuyWeaponsOffset;
			}
			return id;
		}

		public static string GetSnowFiledTexture(int level){
			return SnowFightEdtionConfig.floorType + level;
		}

		public static string GetMonsterSpriteName(int _monsterLevle){
			return SnowFightEdtionConfig.monsterType + _monsterLevle;
		}

		public static UIAtlas GetMonstetAnimationAtlas(int _level){
			return GetAtlas(SnowFightEdtionConfig.animationAtlas+_level);
		}

		/// <summary>
		/// Loads a prefab from Resources under Atlas/SnowFight; when none is found, the SnowMan1
		/// atlas is loaded instead.
		/// </summary>
		public static UIAtlas GetAtlas(string _atlasName){
			GameObject res = Resources.Load<GameObject> ("Atlas/SnowFight/" + _atlasName);
			if (res == null) {
				return GetAtlas("SnowMan1");
			}
			return res.GetComponent<UIAtlas>();
		}

		public static SnowFightConfig.AnimationState GetAnimationState(int _state){
			return SnowFightEdtionConfig.animState[_state];
		}
	}
	#endregion
}
